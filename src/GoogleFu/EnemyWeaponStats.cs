/*
 * Holds two table-row types built from string data. EnemyWeaponStats is a single shared table: its
 * private constructor fills Rows in a fixed order, and both GetRow overloads turn a rowIds value
 * or its name into an integer that is used directly as the list position, so the enum numbering,
 * rowNames and the order of Rows.Add calls must stay aligned. INAPPSRow is a standalone row that
 * stores text cells as strings and parses four cells into bool and int fields, logging through
 * Unity's Debug.LogError instead of throwing when a cell cannot be parsed. Its GetStringData and
 * ToString read those fields back as text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu {
	/// <summary>
	/// Sealed, with a private constructor, so the Instance property is the only way to reach the
	/// table. Rows is public and mutable, though, so any code holding Instance can add, remove or
	/// reorder rows and shift every later GetRow lookup.
	/// </summary>
	public sealed class EnemyWeaponStats {

		/// <summary>
		/// Lists the same 121 names in the same order as the rowIds values, so rowNames[i] is the
		/// name of the enum member whose value is i. Adding or moving an entry here without
		/// matching the enum and the constructor breaks that correspondence.
		/// </summary>
		public string[] rowNames = new string[]{"Defender_Mini_Weapon_Level0", "Boss_Snake_FrontGun_Level0", "Boss_Snake_SideTurret_Level0", "Boss_Snake_Missile_Launcher_Level0", "Boss_HiveBoss_MainWeapon_Level0", "Boss_HiveBoss_Laser_turret_Level0", "Boss_Tower_Weapon1_Level0", "Boss_Tower_Weapon2_Level1", "Boss_Tower_Weapon3_Level0", "Boss_Tower_Weapon4_Level1", "Boss_Tower_Laser_Level1", "Boss_Tower_Laser_Level0", "Boss_Tower_MainWeapon_Level1", "Bomber_MainWeapon_Level0", "Bomber_MainWeapon_Level1", "Bomber_MainWeapon_Level2", "Bomber_turtle_shielded_MainWeapon_Level0", "Bomber_turtle_shielded_MainWeapon_Level1", "Bomber_turtle_shielded_MainWeapon_Level2", "Bomber_turtle_turrets_MainWeapon_Level0", "Bomber_turtle_turrets_MainWeapon_Level1", "Bomber_turtle_turrets_MainWeapon_Level2", "Bomber_turtle_turrets_Turret_Level0", "Bomber_turtle_turrets_Turret_Level1", "Bomber_turtle_turrets_Turret_Level2", "Bomber_turtle_shielded_turrets_MainWeapon_Level0", "Bomber_turtle_shielded_turrets_MainWeapon_Level1", "Bomber_turtle_shielded_turrets_MainWeapon_Level2", "Bomber_turtle_shielded_turrets_Turret_1_Level0", "Bomber_turtle_shielded_turrets_Turret_1_Level1", "Bomber_turtle_shielded_turrets_Turret_1_Level2", "Bomber_turtle_shielded_turrets_Turret_2_Level0", "Bomber_turtle_shielded_turrets_Turret_2_Level1", "Bomber_turtle_shielded_turrets_Turret_2_Level2", "Bomber_turtle_shielded_turrets_Turret_3_Level0", "Bomber_turtle_shielded_turrets_Turret_3_Level1", "Bomber_turtle_shielded_turrets_Turret_3_Level2", "Bomber_turtle_shielded_turrets_Turret_4_Level0", "Bomber_turtle_shielded_turrets_Turret_4_Level1", "Bomber_turtle_shielded_turrets_Turret_4_Level2", "Fregate_Ant_TurretLeft1_Level0", "Fregate_Ant_TurretLeft1_Level1", "Fregate_Ant_TurretLeft1_Level2", "Fregate_Ant_TurretLeft2_Level0", "Fregate_Ant_TurretLeft2_Level1", "Fregate_Ant_TurretLeft2_Level2", "Fregate_Ant_TurretRight1_Level0", "Fregate_Ant_TurretRight1_Level1", "Fregate_Ant_TurretRight1_Level2", "Fregate_Ant_TurretRight2_Level0", "Fregate_Ant_TurretRight2_Level1", "Fregate_Ant_TurretRight2_Level2", "Fregate_Ant_Head_Level0", "Fregate_Ant_Head_Level1", "Fregate_Ant_Head_Level2", "Fregate_Ringular_Cannon_left1_Level0", "Fregate_Ringular_Cannon_left1_Level1", "Fregate_Ringular_Cannon_left1_Level2", "Fregate_Ringular_Cannon_left2_Level0", "Fregate_Ringular_Cannon_left2_Level1", "Fregate_Ringular_Cannon_left2_Level2", "Fregate_Ringular_Cannon_left3_Level0", "Fregate_Ringular_Cannon_left3_Level1", "Fregate_Ringular_Cannon_left3_Level2", "Fregate_Ringular_Cannon_right1_Level0", "Fregate_Ringular_Cannon_right1_Level1", "Fregate_Ringular_Cannon_right1_Level2", "Fregate_Ringular_Cannon_right2_Level0", "Fregate_Ringular_Cannon_right2_Level1", "Fregate_Ringular_Cannon_right2_Level2", "Fregate_Ringular_Cannon_right3_Level0", "Fregate_Ringular_Cannon_right3_Level1", "Fregate_Ringular_Cannon_right3_Level2", "Fregate_Modular_laser_Level0", "Fregate_Modular_laser_Level1", "Fregate_Modular_laser_Level2", "Fregate_Modular_tail_Turret_Level0", "Fregate_Modular_tail_Turret_Level1", "Fregate_Modular_tail_Turret_Level2", "Bug_mantis_larva_Weapon_Level0", "Bug_mantis_larva_Weapon_Level1", "Bug_mantis_larva_Weapon_Level2", "Bug_Mantis_Lord_MainWeapon_Level0", "Bug_Mantis_Lord_MainWeapon_Level1", "Bug_Mantis_Lord_MainWeapon_Level2", "Bug_Mantis_Lord_Weapon_1_Level0", "Bug_Mantis_Lord_Weapon_1_Level1", "Bug_Mantis_Lord_Weapon_1_Level2", "Bug_Mantis_Lord_Weapon_2_Level0", "Bug_Mantis_Lord_Weapon_2_Level1", "Bug_Mantis_Lord_Weapon_2_Level2", "Bug_mantis_Weapon_1_Level0", "Bug_mantis_Weapon_1_Level1", "Bug_mantis_Weapon_1_Level2", "Bug_mantis_Weapon_2_Level0", "Bug_mantis_Weapon_2_Level1", "Bug_mantis_Weapon_2_Level2", "Defender_Basic_Weapon_Level0", "Defender_Basic_Weapon_Level1", "Defender_Basic_Weapon_Level2", "Defender_Shielded_Weapon_Level0", "Defender_Shielded_Weapon_Level1", "Defender_Shielded_Weapon_Level2", "Hunter_Diver_Weapon_Level0", "Hunter_Diver_Weapon_Level1", "Hunter_Diver_Weapon_Level2", "Hunter_Diver_Shielded_Weapon_Level0", "Hunter_Diver_Shielded_Weapon_Level1", "Hunter_Diver_Shielded_Weapon_Level2", "Hunter_Fighter_Weapon_Level0", "Hunter_Fighter_Weapon_Level1", "Hunter_Fighter_Weapon_Level2", "Kamikaze_Weapon_Level0", "Kamikaze_Weapon_Level1", "Kamikaze_Weapon_Level2", "Navy_Bomber_Turret_Level0", "Navy_Bomber_Beam_Level0", "Queen_Righthand_weapon", "Boss_Queen_Missilelauncher_Turret", "Queen_Lefthand_swing", "Bug_Turret_weapon"};
		/// <summary>
		/// This is our enum of row ids.
		///
		/// Use the <see cref="GetRow(rowIds)"/> method to access a row.
		/// </summary>
	    public enum rowIds {
			/// <summary>
			/// Values run consecutively from 0 to 120 and are cast straight to list indexes, so a
			/// new member must take the next free number and get a Rows.Add at the matching
			/// position. Renumbering an existing member silently points it at another row.
			/// </summary>
			Defender_Mini_Weapon_Level0 = 0,
			Boss_Snake_FrontGun_Level0 = 1,
			Boss_Snake_SideTurret_Level0 = 2,
			Boss_Snake_Missile_Launcher_Level0 = 3,
			Boss_HiveBoss_MainWeapon_Level0 = 4,
			Boss_HiveBoss_Laser_turret_Level0 = 5,
			Boss_Tower_Weapon1_Level0 = 6,
			Boss_Tower_Weapon2_Level1 = 7,
			Boss_Tower_Weapon3_Level0 = 8,
			Boss_Tower_Weapon4_Level1 = 9,
			/// <summary>
			/// Level1 is numbered 10 and comes before Level0 at 11, and the row positions follow
			/// these numbers rather than the suffix, so the eleventh Add belongs to Level1.
			/// </summary>
			Boss_Tower_Laser_Level1 = 10,
			Boss_Tower_Laser_Level0 = 11,
			Boss_Tower_MainWeapon_Level1 = 12,
			Bomber_MainWeapon_Level0 = 13,
			Bomber_MainWeapon_Level1 = 14,
			Bomber_MainWeapon_Level2 = 15,
			Bomber_turtle_shielded_MainWeapon_Level0 = 16,
			Bomber_turtle_shielded_MainWeapon_Level1 = 17,
			Bomber_turtle_shielded_MainWeapon_Level2 = 18,
			Bomber_turtle_turrets_MainWeapon_Level0 = 19,
			Bomber_turtle_turrets_MainWeapon_Level1 = 20,
			Bomber_turtle_turrets_MainWeapon_Level2 = 21,
			Bomber_turtle_turrets_Turret_Level0 = 22,
			Bomber_turtle_turrets_Turret_Level1 = 23,
			Bomber_turtle_turrets_Turret_Level2 = 24,
			Bomber_turtle_shielded_turrets_MainWeapon_Level0 = 25,
			Bomber_turtle_shielded_turrets_MainWeapon_Level1 = 26,
			Bomber_turtle_shielded_turrets_MainWeapon_Level2 = 27,
			Bomber_turtle_shielded_turrets_Turret_1_Level0 = 28,
			Bomber_turtle_shielded_turrets_Turret_1_Level1 = 29,
			Bomber_turtle_shielded_turrets_Turret_1_Level2 = 30,
			Bomber_turtle_shielded_turrets_Turret_2_Level0 = 31,
			Bomber_turtle_shielded_turrets_Turret_2_Level1 = 32,
			Bomber_turtle_shielded_turrets_Turret_2_Level2 = 33,
			Bomber_turtle_shielded_turrets_Turret_3_Level0 = 34,
			Bomber_turtle_shielded_turrets_Turret_3_Level1 = 35,
			Bomber_turtle_shielded_turrets_Turret_3_Level2 = 36,
			Bomber_turtle_shielded_turrets_Turret_4_Level0 = 37,
			Bomber_turtle_shielded_turrets_Turret_4_Level1 = 38,
			Bomber_turtle_shielded_turrets_Turret_4_Level2 = 39,
			Fregate_Ant_TurretLeft1_Level0 = 40,
			Fregate_Ant_TurretLeft1_Level1 = 41,
			Fregate_Ant_TurretLeft1_Level2 = 42,
			Fregate_Ant_TurretLeft2_Level0 = 43,
			Fregate_Ant_TurretLeft2_Level1 = 44,
			Fregate_Ant_TurretLeft2_Level2 = 45,
			Fregate_Ant_TurretRight1_Level0 = 46,
			Fregate_Ant_TurretRight1_Level1 = 47,
			Fregate_Ant_TurretRight1_Level2 = 48,
			Fregate_Ant_TurretRight2_Level0 = 49,
			Fregate_Ant_TurretRight2_Level1 = 50,
			Fregate_Ant_TurretRight2_Level2 = 51,
			Fregate_Ant_Head_Level0 = 52,
			Fregate_Ant_Head_Level1 = 53,
			Fregate_Ant_Head_Level2 = 54,
			Fregate_Ringular_Cannon_left1_Level0 = 55,
			Fregate_Ringular_Cannon_left1_Level1 = 56,
			Fregate_Ringular_Cannon_left1_Level2 = 57,
			Fregate_Ringular_Cannon_left2_Level0 = 58,
			Fregate_Ringular_Cannon_left2_Level1 = 59,
			Fregate_Ringular_Cannon_left2_Level2 = 60,
			Fregate_Ringular_Cannon_left3_Level0 = 61,
			Fregate_Ringular_Cannon_left3_Level1 = 62,
			Fregate_Ringular_Cannon_left3_Level2 = 63,
			Fregate_Ringular_Cannon_right1_Level0 = 64,
			Fregate_Ringular_Cannon_right1_Level1 = 65,
			Fregate_Ringular_Cannon_right1_Level2 = 66,
			Fregate_Ringular_Cannon_right2_Level0 = 67,
			Fregate_Ringular_Cannon_right2_Level1 = 68,
			Fregate_Ringular_Cannon_right2_Level2 = 69,
			Fregate_Ringular_Cannon_right3_Level0 = 70,
			Fregate_Ringular_Cannon_right3_Level1 = 71,
			Fregate_Ringular_Cannon_right3_Level2 = 72,
			Fregate_Modular_laser_Level0 = 73,
			Fregate_Modular_laser_Level1 = 74,
			Fregate_Modular_laser_Level2 = 75,
			Fregate_Modular_tail_Turret_Level0 = 76,
			Fregate_Modular_tail_Turret_Level1 = 77,
			Fregate_Modular_tail_Turret_Level2 = 78,
			Bug_mantis_larva_Weapon_Level0 = 79,
			Bug_mantis_larva_Weapon_Level1 = 80,
			Bug_mantis_larva_Weapon_Level2 = 81,
			Bug_Mantis_Lord_MainWeapon_Level0 = 82,
			Bug_Mantis_Lord_MainWeapon_Level1 = 83,
			Bug_Mantis_Lord_MainWeapon_Level2 = 84,
			Bug_Mantis_Lord_Weapon_1_Level0 = 85,
			Bug_Mantis_Lord_Weapon_1_Level1 = 86,
			Bug_Mantis_Lord_Weapon_1_Level2 = 87,
			Bug_Mantis_Lord_Weapon_2_Level0 = 88,
			Bug_Mantis_Lord_Weapon_2_Level1 = 89,
			Bug_Mantis_Lord_Weapon_2_Level2 = 90,
			Bug_mantis_Weapon_1_Level0 = 91,
			Bug_mantis_Weapon_1_Level1 = 92,
			Bug_mantis_Weapon_1_Level2 = 93,
			Bug_mantis_Weapon_2_Level0 = 94,
			Bug_mantis_Weapon_2_Level1 = 95,
			Bug_mantis_Weapon_2_Level2 = 96,
			Defender_Basic_Weapon_Level0 = 97,
			Defender_Basic_Weapon_Level1 = 98,
			Defender_Basic_Weapon_Level2 = 99,
			Defender_Shielded_Weapon_Level0 = 100,
			Defender_Shielded_Weapon_Level1 = 101,
			Defender_Shielded_Weapon_Level2 = 102,
			Hunter_Diver_Weapon_Level0 = 103,
			Hunter_Diver_Weapon_Level1 = 104,
			Hunter_Diver_Weapon_Level2 = 105,
			Hunter_Diver_Shielded_Weapon_Level0 = 106,
			Hunter_Diver_Shielded_Weapon_Level1 = 107,
			Hunter_Diver_Shielded_Weapon_Level2 = 108,
			Hunter_Fighter_Weapon_Level0 = 109,
			Hunter_Fighter_Weapon_Level1 = 110,
			Hunter_Fighter_Weapon_Level2 = 111,
			Kamikaze_Weapon_Level0 = 112,
			Kamikaze_Weapon_Level1 = 113,
			Kamikaze_Weapon_Level2 = 114,
			Navy_Bomber_Turret_Level0 = 115,
			Navy_Bomber_Beam_Level0 = 116,
			/// <summary>
			/// These last four names carry no level suffix but are indexed exactly like the rest,
			/// by their numeric values 117 to 120.
			/// </summary>
			Queen_Righthand_weapon = 117,
			Boss_Queen_Missilelauncher_Turret = 118,
			Queen_Lefthand_swing = 119,
			Bug_Turret_weapon = 120,
	    }




	    //------------------------------------
	    // PUBLIC CLASS DATA
		public List<EnemyWeaponStatsRow> Rows = new List<EnemyWeaponStatsRow>();



		#region Singleton
		/// <summary>
		/// Holder class for the single instance. Its static readonly field is set by the runtime's
		/// type initializer, which runs once and is thread-safe, so concurrent first calls to
		/// Instance still share one table.
		/// </summary>
		class NestedEnemyWeaponStats { 
			internal static readonly EnemyWeaponStats instance = new EnemyWeaponStats(); 
		} 
		/// <summary>
		/// Every caller gets the same object, so a change made to Rows through one reference is
		/// seen by all others.
		/// </summary>
		public static EnemyWeaponStats Instance { 
			get { return NestedEnemyWeaponStats.instance; }
		}
		#endregion

		/// <summary>
	    /// Constructor
	    /// </summary>
		private EnemyWeaponStats() {
			// Each Add lands at the next list position, starting here at index 0
			// (Defender_Mini_Weapon_Level0). There are 121 calls for indexes 0 through 120, and
			// inserting or removing one shifts every row after it relative to its enum value.
			Rows.Add ( new EnemyWeaponStatsRow("3","60"));
			Rows.Add ( new EnemyWeaponStatsRow("10","180"));
			Rows.Add ( new EnemyWeaponStatsRow("7","140"));
			Rows.Add ( new EnemyWeaponStatsRow("20","60"));
			Rows.Add ( new EnemyWeaponStatsRow("25","60"));
			Rows.Add ( new EnemyWeaponStatsRow("4","450"));
			Rows.Add ( new EnemyWeaponStatsRow("5","600"));
			// Rows 6 through 9 are built from identical arguments, yet each Add creates its own
			// object, so they keep their own slots and indexes.
			Rows.Add ( new EnemyWeaponStatsRow("5","600"));
			Rows.Add ( new EnemyWeaponStatsRow("5","600"));
			Rows.Add ( new EnemyWeaponStatsRow("5","600"));
			Rows.Add ( new EnemyWeaponStatsRow("2","55"));
			// Index 11, the twelfth Add, is the row GetRow returns for Boss_Tower_Laser_Level0;
			// the line before it, index 10, belongs to Boss_Tower_Laser_Level1.
			Rows.Add ( new EnemyWeaponStatsRow("2","55"));
			Rows.Add ( new EnemyWeaponStatsRow("20","55"));
			Rows.Add ( new EnemyWeaponStatsRow("30","55"));
			Rows.Add ( new EnemyWeaponStatsRow("35","55"));
			Rows.Add ( new EnemyWeaponStatsRow("40","60"));
			Rows.Add ( new EnemyWeaponStatsRow("30","55"));
			Rows.Add ( new EnemyWeaponStatsRow("35","55"));
			Rows.Add ( new EnemyWeaponStatsRow("40","60"));
			Rows.Add ( new EnemyWeaponStatsRow("30","55"));
			Rows.Add ( new EnemyWeaponStatsRow("35","55"));
			Rows.Add ( new EnemyWeaponStatsRow("40","60"));
			Rows.Add ( new EnemyWeaponStatsRow("5","70"));
			Rows.Add ( new EnemyWeaponStatsRow("6","70"));
			Rows.Add ( new EnemyWeaponStatsRow("9","75"));
			Rows.Add ( new EnemyWeaponStatsRow("30","55"));
			Rows.Add ( new EnemyWeaponStatsRow("35","55"));
			Rows.Add ( new EnemyWeaponStatsRow("40","60"));
			Rows.Add ( new EnemyWeaponStatsRow("5","70"));
			Rows.Add ( new EnemyWeaponStatsRow("6","70"));
			Rows.Add ( new EnemyWeaponStatsRow("9","80"));
			Rows.Add ( new EnemyWeaponStatsRow("5","70"));
			Rows.Add ( new EnemyWeaponStatsRow("6","70"));
			Rows.Add ( new EnemyWeaponStatsRow("9","80"));
			Rows.Add ( new EnemyWeaponStatsRow("5","70"));
			Rows.Add ( new EnemyWeaponStatsRow("6","70"));
			Rows.Add ( new EnemyWeaponStatsRow("9","80"));
			Rows.Add ( new EnemyWeaponStatsRow("5","70"));
			Rows.Add ( new EnemyWeaponStatsRow("6","70"));
			Rows.Add ( new EnemyWeaponStatsRow("9","80"));
			Rows.Add ( new EnemyWeaponStatsRow("6","220"));
			Rows.Add ( new EnemyWeaponStatsRow("8","220"));
			Rows.Add ( new EnemyWeaponStatsRow("12","220"));
			Rows.Add ( new EnemyWeaponStatsRow("6","220"));
			Rows.Add ( new EnemyWeaponStatsRow("8","220"));
			Rows.Add ( new EnemyWeaponStatsRow("12","220"));
			Rows.Add ( new EnemyWeaponStatsRow("6","220"));
			Rows.Add ( new EnemyWeaponStatsRow("8","220"));
			Rows.Add ( new EnemyWeaponStatsRow("12","220"));
			Rows.Add ( new EnemyWeaponStatsRow("6","220"));
			Rows.Add ( new EnemyWeaponStatsRow("8","220"));
			Rows.Add ( new EnemyWeaponStatsRow("12","220"));
			Rows.Add ( new EnemyWeaponStatsRow("12","160"));
			Rows.Add ( new EnemyWeaponStatsRow("14","165"));
			Rows.Add ( new EnemyWeaponStatsRow("20","170"));
			Rows.Add ( new EnemyWeaponStatsRow("8","100"));
			Rows.Add ( new EnemyWeaponStatsRow("9","125"));
			Rows.Add ( new EnemyWeaponStatsRow("12","130"));
			Rows.Add ( new EnemyWeaponStatsRow("8","100"));
			Rows.Add ( new EnemyWeaponStatsRow("9","125"));
			Rows.Add ( new EnemyWeaponStatsRow("12","130"));
			Rows.Add ( new EnemyWeaponStatsRow("8","100"));
			Rows.Add ( new EnemyWeaponStatsRow("9","125"));
			Rows.Add ( new EnemyWeaponStatsRow("12","130"));
			Rows.Add ( new EnemyWeaponStatsRow("8","100"));
			Rows.Add ( new EnemyWeaponStatsRow("9","125"));
			Rows.Add ( new EnemyWeaponStatsRow("12","130"));
			Rows.Add ( new EnemyWeaponStatsRow("8","100"));
			Rows.Add ( new EnemyWeaponStatsRow("9","125"));
			Rows.Add ( new EnemyWeaponStatsRow("12","130"));
			Rows.Add ( new EnemyWeaponStatsRow("8","100"));
			Rows.Add ( new EnemyWeaponStatsRow("9","125"));
			Rows.Add ( new EnemyWeaponStatsRow("12","130"));
			// Indexes 73 to 75 begin here and correspond to the three Fregate_Modular_laser
			// levels.
			Rows.Add ( new EnemyWeaponStatsRow("1","400"));
			Rows.Add ( new EnemyWeaponStatsRow("2","400"));
			Rows.Add ( new EnemyWeaponStatsRow("3","400"));
			Rows.Add ( new EnemyWeaponStatsRow("5","170"));
			Rows.Add ( new EnemyWeaponStatsRow("6","175"));
			Rows.Add ( new EnemyWeaponStatsRow("10","180"));
			Rows.Add ( new EnemyWeaponStatsRow("10","100"));
			Rows.Add ( new EnemyWeaponStatsRow("14","110"));
			Rows.Add ( new EnemyWeaponStatsRow("18","125"));
			Rows.Add ( new EnemyWeaponStatsRow("8","150"));
			Rows.Add ( new EnemyWeaponStatsRow("9","150"));
			Rows.Add ( new EnemyWeaponStatsRow("12","160"));
			Rows.Add ( new EnemyWeaponStatsRow("5","180"));
			Rows.Add ( new EnemyWeaponStatsRow("7","180"));
			Rows.Add ( new EnemyWeaponStatsRow("9","180"));
			Rows.Add ( new EnemyWeaponStatsRow("5","180"));
			Rows.Add ( new EnemyWeaponStatsRow("7","180"));
			Rows.Add ( new EnemyWeaponStatsRow("9","180"));
			Rows.Add ( new EnemyWeaponStatsRow("5","180"));
			Rows.Add ( new EnemyWeaponStatsRow("6","180"));
			Rows.Add ( new EnemyWeaponStatsRow("9","180"));
			Rows.Add ( new EnemyWeaponStatsRow("5","180"));
			Rows.Add ( new EnemyWeaponStatsRow("6","180"));
			Rows.Add ( new EnemyWeaponStatsRow("9","180"));
			Rows.Add ( new EnemyWeaponStatsRow("2","50"));
			Rows.Add ( new EnemyWeaponStatsRow("3","55"));
			Rows.Add ( new EnemyWeaponStatsRow("5","60"));
			Rows.Add ( new EnemyWeaponStatsRow("4","90"));
			Rows.Add ( new EnemyWeaponStatsRow("5","100"));
			Rows.Add ( new EnemyWeaponStatsRow("7","110"));
			Rows.Add ( new EnemyWeaponStatsRow("4","140"));
			Rows.Add ( new EnemyWeaponStatsRow("5","145"));
			Rows.Add ( new EnemyWeaponStatsRow("7","150"));
			Rows.Add ( new EnemyWeaponStatsRow("5","265"));
			Rows.Add ( new EnemyWeaponStatsRow("6","270"));
			Rows.Add ( new EnemyWeaponStatsRow("9","275"));
			Rows.Add ( new EnemyWeaponStatsRow("2","70"));
			Rows.Add ( new EnemyWeaponStatsRow("4","80"));
			Rows.Add ( new EnemyWeaponStatsRow("7","85"));
			// Indexes 112 to 114 match the three Kamikaze_Weapon levels. Like every row, they are
			// passed as strings and converted only inside EnemyWeaponStatsRow.
			Rows.Add ( new EnemyWeaponStatsRow("25","0"));
			Rows.Add ( new EnemyWeaponStatsRow("30","0"));
			Rows.Add ( new EnemyWeaponStatsRow("33","0"));
			Rows.Add ( new EnemyWeaponStatsRow("8","150"));
			Rows.Add ( new EnemyWeaponStatsRow("30","55"));
			Rows.Add ( new EnemyWeaponStatsRow("30","0"));
			Rows.Add ( new EnemyWeaponStatsRow("50","0"));
			Rows.Add ( new EnemyWeaponStatsRow("30","0"));
			// The last Add, index 120, pairs with Bug_Turret_weapon. A new enum member numbered
			// 121 needs its Add after this line.
			Rows.Add ( new EnemyWeaponStatsRow("9","275"));
		}

		#region Methods
		/// <summary>
		/// Gets the row.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowID">Row I.</param>
		public EnemyWeaponStatsRow GetRow ( rowIds rowID ) {
			// Starts as null, so if the lookup below throws the caught exception type, the method
			// logs and returns null rather than a row.
			EnemyWeaponStatsRow returnValue = null;
			try {
				// Casts the enum to its integer and indexes the list by position, for example
				// Boss_Tower_Laser_Level0 is 11 and returns Rows[11]. The enum's name is never
				// compared with anything.
				returnValue = Rows[(int)rowID];
			}catch(KeyNotFoundException e) {
				Debug.LogError(rowID + " not found: " + e.Message);
			}
			// Callers must be ready for a null result when the catch branch has run.
			return returnValue;
		}

		/// <summary>
		/// Gets the row.
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowString">Row label.</param>
		public EnemyWeaponStatsRow GetRow ( string rowString ) {
			// Null is returned whenever the catch below runs, so callers need a null check here as
			// well.
			EnemyWeaponStatsRow returnValue = null;
			try {
				// Enum.Parse without an ignoreCase argument is case-sensitive, so
				// "kamikaze_Weapon_Level1" fails while "Kamikaze_Weapon_Level1" gives 113 and
				// Rows[113]. It also accepts numeric text such as "5" (Rows[5]) and
				// comma-separated names, whose values are ORed together:
				// "Boss_Snake_FrontGun_Level0, Boss_Snake_SideTurret_Level0" gives 1|2 = 3.
				returnValue = Rows[(int)Enum.Parse(typeof(rowIds),rowString)];
			} catch( ArgumentException ) {
				// ArgumentNullException, which Enum.Parse throws for null, and
				// ArgumentOutOfRangeException, which the list indexer throws for a numeric string
				// such as "500" that lies beyond the list, both derive from ArgumentException.
				// Both are caught here and logged with this message, and the method then returns
				// null.
				Debug.LogError( rowString + " is not a member of the rowIds enumeration.");
			}
			return returnValue;
		}
		#endregion
	}

    /// <summary>
    /// Marked Serializable so Unity can serialize its public fields. Each instance is filled
    /// entirely by the constructor from fourteen strings given in declaration order.
    /// </summary>
    [Serializable]
	public class INAPPSRow {
        //------------------------------------	
	    // IMPLEMENTATION DATA
        static Dictionary<string, System.Int32> cachedValues;


	    //------------------------------------
	    // PUBLIC CLASS DATA
		public System.String _APPLEID;
		/// <summary>
		/// The text fields below hold their constructor arguments exactly as given; nothing trims
		/// them or checks them for null.
		/// </summary>
		public System.String _BBID;
		public System.String _WP8ID;
		public System.String _GOOGLEPLAYID;
		public System.String _MYGAMEZ;
		/// <summary>
		/// Set by bool.TryParse in the constructor, so it is false when the source text could not
		/// be parsed.
		/// </summary>
		public System.Boolean _ACTIVE;
		public System.Boolean _CONSUMAMBLE;
		/// <summary>
		/// Set by int.TryParse, so it is 0 when the source text is not a plain integer, for example
		/// "12abc".
		/// </summary>
		public System.Int32 _VALUE;
		public System.Int32 _CHINAVALUE;
		public System.String _INAPPTYPE;
		public System.String _TITLE;
		public System.String _DESCRIPTION;
		public System.String _PRICE;
		public System.String _DISCOUNT;

	    /// <summary>
	    /// Constructor
	    /// </summary>
        public INAPPSRow(string __APPLEID,string __BBID,string __WP8ID,string __GOOGLEPLAYID,string __MYGAMEZ,string __ACTIVE,string __CONSUMAMBLE,string __VALUE,string __CHINAVALUE,string __INAPPTYPE,string __TITLE,string __DESCRIPTION,string __PRICE,string __DISCOUNT){
            // Arguments are taken strictly by position, so swapping two string arguments at the
            // call site stores them in the wrong fields without any error.
            _APPLEID = __APPLEID;
            _BBID = __BBID;
            _WP8ID = __WP8ID;
            _GOOGLEPLAYID = __GOOGLEPLAYID;
            _MYGAMEZ = __MYGAMEZ;
            // bool.TryParse accepts "True" or "false" in any letter case, with surrounding spaces,
            // but rejects "1" or "yes". On failure it leaves _ACTIVE false and the else branch
            // logs the bad text, and construction carries on.
            if (bool.TryParse(__ACTIVE, out _ACTIVE))
            {
            }
            else
                Debug.LogError("Failed To Convert ACTIVE string: " + __ACTIVE + " to bool");
            // Same rule as ACTIVE: text such as "TRUE" parses to true, while "Y" leaves
            // _CONSUMAMBLE false and logs an error.
            if (bool.TryParse(__CONSUMAMBLE, out _CONSUMAMBLE))
            {
            }
            else
                Debug.LogError("Failed To Convert CONSUMAMBLE string: " + __CONSUMAMBLE + " to bool");
            // int.TryParse reads an optionally signed whole number in the current culture. Text
            // such as "100" gives 100, while "1.5" or an empty string gives 0 and logs the bad
            // input.
            if (int.TryParse(__VALUE, out _VALUE))
            {
            }
            else
                Debug.LogError("Failed To Convert VALUE string: " + __VALUE + " to int");
            // Parsed on its own, so a bad CHINAVALUE does not affect the VALUE field above; it
            // falls back to 0 and logs separately.
            if (int.TryParse(__CHINAVALUE, out _CHINAVALUE))
            {
            }
            else
                Debug.LogError("Failed To Convert CHINAVALUE string: " + __CHINAVALUE + " to int");
            // The remaining five arguments are stored unparsed, so PRICE and DISCOUNT stay text
            // even when they hold numbers.
            _INAPPTYPE = __INAPPTYPE;
            _TITLE = __TITLE;
            _DESCRIPTION = __DESCRIPTION;
            _PRICE = __PRICE;
            _DISCOUNT = __DISCOUNT;
        }

		/// <summary>
		/// Gets the string data.
		/// </summary>
		/// <returns>The string data.</returns>
		/// <param name="colID">Col I.</param>
		public string GetStringData ( string colID ) {
			// An unknown column name falls through every case and returns this empty string, so an
			// empty result can mean either a missing column or a field that is itself empty.
			string returnValue = string.Empty;
			// ToUpper makes the lookup ignore letter case, so "title", "Title" and "TITLE" all
			// match. colID must not be null, since ToUpper is called on it directly.
			switch ( colID.ToUpper() ) {
			case "APPLEID":
				// String fields are returned through ToString, which requires them to be non-null;
				// a row built with a null APPLEID makes this case throw instead of returning.
				returnValue = _APPLEID.ToString();
				break;
			case "BBID":
				returnValue = _BBID.ToString();
				break;
			case "WP8ID":
				returnValue = _WP8ID.ToString();
				break;
			case "GOOGLEPLAYID":
				returnValue = _GOOGLEPLAYID.ToString();
				break;
			case "MYGAMEZ":
				returnValue = _MYGAMEZ.ToString();
				break;
			// Bool fields come back as "True" or "False", the form bool.ToString produces, which
			// bool.TryParse in the constructor also accepts.
			case "ACTIVE":
				returnValue = _ACTIVE.ToString();
				break;
			case "CONSUMAMBLE":
				returnValue = _CONSUMAMBLE.ToString();
				break;
			// Int fields come back in decimal, so a row whose VALUE text failed to parse returns
			// "0" here rather than the original text.
			case "VALUE":
				returnValue = _VALUE.ToString();
				break;
			case "CHINAVALUE":
				returnValue = _CHINAVALUE.ToString();
				break;
			case "INAPPTYPE":
				returnValue = _INAPPTYPE.ToString();
				break;
			case "TITLE":
				returnValue = _TITLE.ToString();
				break;
			case "DESCRIPTION":
				returnValue = _DESCRIPTION.ToString();
				break;
			case "PRICE":
				returnValue = _PRICE.ToString();
				break;
			case "DISCOUNT":
				returnValue = _DISCOUNT.ToString();
				break;
			}
			// Only one case can match, so the result is a single field's text.
			return returnValue;
		}
		
		/// <summary>
		/// Produces one brace-wrapped "NAME : value" pair per field, each followed by a space, in
		/// the constructor's order, for example "{APPLEID : abc} {BBID : } ...". Like
		/// GetStringData, it needs every string field to be non-null.
		/// </summary>
		public override string ToString(){
			string returnString = string.Empty;
				// Builds the result by repeated string concatenation, creating a new string for
				// each of the fourteen fields.
				returnString += "{APPLEID : "+ _APPLEID.ToString() + "} ";
				returnString += "{BBID : "+ _BBID.ToString() + "} ";
				returnString += "{WP8ID : "+ _WP8ID.ToString() + "} ";
				returnString += "{GOOGLEPLAYID : "+ _GOOGLEPLAYID.ToString() + "} ";
				returnString += "{MYGAMEZ : "+ _MYGAMEZ.ToString() + "} ";
				returnString += "{ACTIVE : "+ _ACTIVE.ToString() + "} ";
				returnString += "{CONSUMAMBLE : "+ _CONSUMAMBLE.ToString() + "} ";
				returnString += "{VALUE : "+ _VALUE.ToString() + "} ";
				returnString += "{CHINAVALUE : "+ _CHINAVALUE.ToString() + "} ";
				returnString += "{INAPPTYPE : "+ _INAPPTYPE.ToString() + "} ";
				returnString += "{TITLE : "+ _TITLE.ToString() + "} ";
				returnString += "{DESCRIPTION : "+ _DESCRIPTION.ToString() + "} ";
				returnString += "{PRICE : "+ _PRICE.ToString() + "} ";
				returnString += "{DISCOUNT : "+ _DISCOUNT.ToString() + "} ";
			// The returned text ends with a trailing space after the last closing brace.
			return returnString;
		}
	}
}
