/*
 * Holds a fixed table of enemy statistics as one shared instance. The constructor fills Rows with
 * one EnemyStatsRow per rowIds value, in enum order, and both GetRow overloads turn an enum value
 * or its name into a list position. Lookup is purely positional, with no dictionary behind it, so
 * the enum values, the rowNames entries and the order of the Rows.Add calls must stay aligned.
 * Lookups that raise one of the caught exception types are logged to the Unity console and yield
 * null instead of throwing.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace GoogleFu
{
	/// <summary>
	/// Auto generated
	/// </summary>
	public sealed class EnemyStats
	{
		/// <summary>
		/// Values run from 0 to 78 without gaps, and each value is the index of its row in Rows, so
		/// Boss_Queen_Level2 = 76 reads the seventy-seventh row added. Inserting a member anywhere
		/// but the end, or renumbering one, silently points GetRow at another enemy's data unless
		/// the Rows.Add calls move with it.
		/// </summary>
		public enum rowIds {
			Queen_RightArm = 0,
			Queen_LeftArm = 1,
			Queen_Head = 2,
			Boss_Snake_Tailpart = 3,
			Boss_Snake_Level0 = 4,
			Boss_HiveBoss_Level0 = 5,
			Bug_Builder_Level0 = 6,
			Boss_Tower_Level1 = 7,
			Bomber_Level0 = 8,
			Bomber_Level1 = 9,
			Bomber_Level2 = 10,
			Bomber_turtle_shielded_Level0 = 11,
			Bomber_turtle_shielded_Level1 = 12,
			Bomber_turtle_shielded_Level2 = 13,
			Bomber_turtle_shielded_nohead_Level0 = 14,
			Bomber_turtle_shielded_nohead_Level1 = 15,
			Bomber_turtle_shielded_nohead_Level2 = 16,
			Bomber_turtle_shielded_turrets_Level0 = 17,
			Bomber_turtle_shielded_turrets_Level1 = 18,
			Bomber_turtle_shielded_turrets_Level2 = 19,
			Bomber_turtle_shielded_turrets_nohead_Level0 = 20,
			Bomber_turtle_shielded_turrets_nohead_Level1 = 21,
			Bomber_turtle_shielded_turrets_nohead_Level2 = 22,
			Bomber_turtle_turrets_Level0 = 23,
			Bomber_turtle_turrets_Level1 = 24,
			Bomber_turtle_turrets_Level2 = 25,
			Bomber_turtle_turrets_nohead_Level0 = 26,
			Bomber_turtle_turrets_nohead_Level1 = 27,
			Bomber_turtle_turrets_nohead_Level2 = 28,
			Fregate_Ringular_Level0 = 29,
			Fregate_Ringular_Level1 = 30,
			Fregate_Ringular_Level2 = 31,
			Fregate_Modular_Level0 = 32,
			Fregate_Modular_Level1 = 33,
			Fregate_Modular_Level2 = 34,
			Fregate_Modular_tail_Level0 = 35,
			Fregate_Modular_tail_Level1 = 36,
			Fregate_Modular_tail_Level2 = 37,
			Fregate_Ant_Level0 = 38,
			Fregate_Ant_Level1 = 39,
			Fregate_Ant_Level2 = 40,
			Bug_Mantis_Lord_Level0 = 41,
			Bug_Mantis_Lord_Level1 = 42,
			Bug_Mantis_Lord_Level2 = 43,
			Bug_mantis_Level0 = 44,
			Bug_mantis_Level1 = 45,
			Bug_mantis_Level2 = 46,
			Bug_mantis_larva_Level0 = 47,
			Bug_mantis_larva_Level1 = 48,
			Bug_mantis_larva_Level2 = 49,
			Defender_Shielded_Level0 = 50,
			Defender_Shielded_Level1 = 51,
			Defender_Shielded_Level2 = 52,
			Defender_Basic_Level0 = 53,
			Defender_Basic_Level1 = 54,
			Defender_Basic_Level2 = 55,
			Hunter_BigDaddy_Level0 = 56,
			Hunter_BigDaddy_Level1 = 57,
			Hunter_BigDaddy_Level2 = 58,
			Hunter_Diver_Level0 = 59,
			Hunter_Diver_Level1 = 60,
			Hunter_Diver_Level2 = 61,
			Hunter_Diver_Shielded_Level0 = 62,
			Hunter_Diver_Shielded_Level1 = 63,
			Hunter_Diver_Shielded_Level2 = 64,
			Hunter_Fighter_Level0 = 65,
			Hunter_Fighter_Level1 = 66,
			Hunter_Fighter_Level2 = 67,
			Kamikaze_Level0 = 68,
			Kamikaze_Level1 = 69,
			Kamikaze_Level2 = 70,
			Navy_Bomber_Level0 = 71,
			Bug_Builder_Level1 = 72,
			Bug_Builder_Level2 = 73,
			Boss_Tower_Level0 = 74,
			Bug_Turret = 75,
			Boss_Queen_Level2 = 76,
			Hunter_Diver_Special_Level0 = 77,
			Hunter_Diver_Boost_Level0 = 78,
		}
		/// <summary>
		/// Names are in the same order as rowIds, so rowNames[i] is the enum name whose value is i;
		/// for example, rowNames[9] is "Bomber_Level1". The array is public and per instance, so
		/// callers can overwrite entries.
		/// </summary>
		public string[] rowNames = new string[] {"Queen_RightArm","Queen_LeftArm","Queen_Head","Boss_Snake_Tailpart","Boss_Snake_Level0","Boss_HiveBoss_Level0","Bug_Builder_Level0","Boss_Tower_Level1","Bomber_Level0","Bomber_Level1","Bomber_Level2","Bomber_turtle_shielded_Level0","Bomber_turtle_shielded_Level1","Bomber_turtle_shielded_Level2","Bomber_turtle_shielded_nohead_Level0","Bomber_turtle_shielded_nohead_Level1","Bomber_turtle_shielded_nohead_Level2","Bomber_turtle_shielded_turrets_Level0","Bomber_turtle_shielded_turrets_Level1","Bomber_turtle_shielded_turrets_Level2","Bomber_turtle_shielded_turrets_nohead_Level0","Bomber_turtle_shielded_turrets_nohead_Level1","Bomber_turtle_shielded_turrets_nohead_Level2","Bomber_turtle_turrets_Level0","Bomber_turtle_turrets_Level1","Bomber_turtle_turrets_Level2","Bomber_turtle_turrets_nohead_Level0","Bomber_turtle_turrets_nohead_Level1","Bomber_turtle_turrets_nohead_Level2","Fregate_Ringular_Level0","Fregate_Ringular_Level1","Fregate_Ringular_Level2","Fregate_Modular_Level0","Fregate_Modular_Level1","Fregate_Modular_Level2","Fregate_Modular_tail_Level0","Fregate_Modular_tail_Level1","Fregate_Modular_tail_Level2","Fregate_Ant_Level0","Fregate_Ant_Level1","Fregate_Ant_Level2","Bug_Mantis_Lord_Level0","Bug_Mantis_Lord_Level1","Bug_Mantis_Lord_Level2","Bug_mantis_Level0","Bug_mantis_Level1","Bug_mantis_Level2","Bug_mantis_larva_Level0","Bug_mantis_larva_Level1","Bug_mantis_larva_Level2","Defender_Shielded_Level0","Defender_Shielded_Level1","Defender_Shielded_Level2","Defender_Basic_Level0","Defender_Basic_Level1","Defender_Basic_Level2","Hunter_BigDaddy_Level0","Hunter_BigDaddy_Level1","Hunter_BigDaddy_Level2","Hunter_Diver_Level0","Hunter_Diver_Level1","Hunter_Diver_Level2","Hunter_Diver_Shielded_Level0","Hunter_Diver_Shielded_Level1","Hunter_Diver_Shielded_Level2","Hunter_Fighter_Level0","Hunter_Fighter_Level1","Hunter_Fighter_Level2","Kamikaze_Level0","Kamikaze_Level1","Kamikaze_Level2","Navy_Bomber_Level0","Bug_Builder_Level1","Bug_Builder_Level2","Boss_Tower_Level0","Bug_Turret","Boss_Queen_Level2","Hunter_Diver_Special_Level0","Hunter_Diver_Boost_Level0"};
		/// <summary>
		/// Indexed by rowIds value: every constructor call appends, so position equals enum value.
		/// The list is public and mutable, and inserting or removing entries after construction
		/// shifts every later row away from its enum id.
		/// </summary>
		public List<EnemyStatsRow> Rows = new List<EnemyStatsRow>();
		
		/// <summary>
		/// Private constructor, called by the nested holder class. Each Add builds a row from
		/// fourteen string columns in one fixed order, and the order of the Add calls, not any key,
		/// decides which enemy a row belongs to. Rows with identical contents, such as those for
		/// Bug_Builder_Level0, Bug_Builder_Level1 and Bug_Builder_Level2, still each need their own
		/// Add to keep later indexes aligned.
		/// </summary>
		EnemyStats()
		{
			// Index 0, Queen_RightArm; each following Add takes the next enum value.
			Rows.Add( new EnemyStatsRow("800","15","10","35","40","30","10","45","5","0","3","5","3","15000"));
			Rows.Add( new EnemyStatsRow("800","15","10","35","40","30","10","45","5","0","3","5","3","15"));
			Rows.Add( new EnemyStatsRow("1200","15","10","35","40","30","10","45","5","0","3","5","3","15"));
			Rows.Add( new EnemyStatsRow("300","12","10","35","40","30","10","45","5","0","3","5","3","15000"));
			Rows.Add( new EnemyStatsRow("500","12","10","35","40","30","10","8","5","0","3","5","3","100000"));
			Rows.Add( new EnemyStatsRow("200","6","6","35","40","30","10","8","5","0","3","5","3","4000"));
			Rows.Add( new EnemyStatsRow("150","5","8","15","15","15","6","5","5","6","2","1","0","2000"));
			Rows.Add( new EnemyStatsRow("900","3","25","15","10","25","15","10","5","6","4","3","2","6000"));
			Rows.Add( new EnemyStatsRow("100","3","4","15","30","0","5","3","5","2","1","0","0","1000"));
			Rows.Add( new EnemyStatsRow("120","3","4","15","30","0","6","4","5","1","2","0","0","1100"));
			Rows.Add( new EnemyStatsRow("150","4","4","15","30","0","6","4","5","1","3","0","0","1200"));
			Rows.Add( new EnemyStatsRow("150","3","4","15","30","8","5","3","5","4","1","0","0","1200"));
			Rows.Add( new EnemyStatsRow("175","3","4","15","30","12","6","4","5","3","2","0","0","1250"));
			Rows.Add( new EnemyStatsRow("220","4","4","15","30","12","6","4","5","3","3","0","0","1300"));
			Rows.Add( new EnemyStatsRow("100","3","4","15","30","8","5","3","5","0","0","0","0","1200"));
			Rows.Add( new EnemyStatsRow("120","3","4","15","30","12","6","4","5","0","0","0","0","1250"));
			Rows.Add( new EnemyStatsRow("120","3","4","15","30","12","6","4","5","0","0","0","0","1250"));
			Rows.Add( new EnemyStatsRow("150","3","4","15","30","8","5","3","5","2","2","1","0","1500"));
			Rows.Add( new EnemyStatsRow("175","3","4","20","30","12","6","4","5","1","2","2","0","1600"));
			Rows.Add( new EnemyStatsRow("220","4","4","30","30","24","6","4","5","1","4","2","0","1700"));
			Rows.Add( new EnemyStatsRow("100","3","4","15","30","0","5","3","5","0","0","0","0","1500"));
			Rows.Add( new EnemyStatsRow("120","3","4","15","30","0","6","4","5","0","0","0","0","1550"));
			Rows.Add( new EnemyStatsRow("125","3","4","15","30","0","6","4","5","0","0","0","0","1560"));
			Rows.Add( new EnemyStatsRow("100","3","4","15","30","0","5","3","5","1","3","0","0","1300"));
			Rows.Add( new EnemyStatsRow("120","3","4","20","30","0","6","4","5","2","2","1","0","1350"));
			Rows.Add( new EnemyStatsRow("150","4","4","25","30","0","6","4","5","0","5","1","0","1350"));
			Rows.Add( new EnemyStatsRow("100","3","4","15","30","0","5","3","5","0","0","0","0","1300"));
			Rows.Add( new EnemyStatsRow("120","3","4","15","30","0","6","4","5","0","0","0","0","1350"));
			Rows.Add( new EnemyStatsRow("125","3","4","15","30","0","6","4","5","0","0","0","0","1350"));
			Rows.Add( new EnemyStatsRow("260","5","10","25","60","0","12","10","5","2","1","1","1","1500"));
			Rows.Add( new EnemyStatsRow("270","6","11","25","60","0","13","11","5","1","0","0","2","1550"));
			Rows.Add( new EnemyStatsRow("320","7","12","25","60","0","13","11","5","1","0","1","2","1550"));
			Rows.Add( new EnemyStatsRow("130","5","6","15","50","10","10","5","5","3","1","0","0","800"));
			Rows.Add( new EnemyStatsRow("150","5","6","15","50","12","11","6","5","2","1","1","0","890"));
			Rows.Add( new EnemyStatsRow("160","5","6","15","50","12","11","6","5","2","2","1","0","890"));
			Rows.Add( new EnemyStatsRow("130","7","8","25","30","0","8","4","5","0","0","3","0","800"));
			Rows.Add( new EnemyStatsRow("150","8","8","25","30","0","9","5","5","0","0","1","1","890"));
			Rows.Add( new EnemyStatsRow("160","8","8","25","30","0","9","5","5","0","0","2","1","890"));
			Rows.Add( new EnemyStatsRow("220","4","12","27","37","5","12","6","5","0","2","2","1","1000"));
			Rows.Add( new EnemyStatsRow("250","5","13","27","37","8","13","7","5","0","3","3","1","1100"));
			Rows.Add( new EnemyStatsRow("270","6","14","27","37","8","13","7","5","0","3","3","2","1200"));
			Rows.Add( new EnemyStatsRow("95","10","10","15","30","5","4","3","5","0","2","2","0","1200"));
			Rows.Add( new EnemyStatsRow("100","11","10","15","30","8","6","4","5","0","2","3","0","1250"));
			Rows.Add( new EnemyStatsRow("120","12","10","15","30","8","6","4","5","0","4","3","0","1270"));
			Rows.Add( new EnemyStatsRow("75","9","9","15","30","0","6","4","5","1","2","1","0","700"));
			Rows.Add( new EnemyStatsRow("80","10","9","15","30","0","7","5","5","0","1","2","0","750"));
			Rows.Add( new EnemyStatsRow("90","10","9","15","30","0","7","5","5","0","2","2","0","770"));
			Rows.Add( new EnemyStatsRow("60","8","8","15","30","0","6","4","5","1","2","0","0","500"));
			Rows.Add( new EnemyStatsRow("70","9","8","15","30","0","7","5","5","2","2","0","0","550"));
			Rows.Add( new EnemyStatsRow("80","9","8","15","30","0","7","5","5","2","3","0","0","570"));
			Rows.Add( new EnemyStatsRow("35","8","10","25","40","20","6","2","5","3","1","0","0","700"));
			Rows.Add( new EnemyStatsRow("40","8","10","25","40","25","7","3","5","3","2","0","0","730"));
			Rows.Add( new EnemyStatsRow("50","9","11","25","40","25","7","3","5","1","1","1","0","730"));
			Rows.Add( new EnemyStatsRow("30","8","8","20","40","0","3","1","5","0","1","0","0","500"));
			Rows.Add( new EnemyStatsRow("33","8","8","20","40","0","4","2","5","0","2","0","0","530"));
			Rows.Add( new EnemyStatsRow("40","9","9","20","40","0","4","2","5","1","2","0","0","530"));
			Rows.Add( new EnemyStatsRow("50","10","6","30","30","10","5","2","5","2","1","0","0","1000"));
			Rows.Add( new EnemyStatsRow("50","10","6","30","30","10","5","2","5","2","2","0","0","1000"));
			Rows.Add( new EnemyStatsRow("50","10","6","30","30","10","5","2","5","2","3","0","0","1200"));
			Rows.Add( new EnemyStatsRow("20","10","13","15","30","0","10","4","5","3","0","0","0","500"));
			Rows.Add( new EnemyStatsRow("25","10","14","15","30","0","10","5","5","4","0","0","0","510"));
			Rows.Add( new EnemyStatsRow("30","10","15","15","30","0","10","5","4","5","0","0","0","510"));
			Rows.Add( new EnemyStatsRow("20","10","13","15","30","20","10","4","5","3","1","0","0","600"));
			Rows.Add( new EnemyStatsRow("23","10","14","15","30","25","10","5","5","3","2","0","0","620"));
			Rows.Add( new EnemyStatsRow("28","10","15","15","30","29","10","5","5","2","3","0","0","640"));
			Rows.Add( new EnemyStatsRow("8","6","7","15","50","0","8","5","5","2","0","0","0","200"));
			Rows.Add( new EnemyStatsRow("14","7","8","15","30","0","8","0","5","1","1","0","0","210"));
			Rows.Add( new EnemyStatsRow("22","8","8","15","30","0","8","0","5","1","2","0","0","220"));
			Rows.Add( new EnemyStatsRow("25","9","15","20","30","10","0","0","5","0","3","2","0","500"));
			Rows.Add( new EnemyStatsRow("28","9","15","20","30","15","2","1","5","0","2","3","0","530"));
			Rows.Add( new EnemyStatsRow("35","9","15","20","30","15","2","1","5","0","2","2","1","560"));
			Rows.Add( new EnemyStatsRow("160","3","4","15","30","0","5","3","5","3","1","0","0","1000"));
			Rows.Add( new EnemyStatsRow("150","5","8","15","15","15","6","5","5","6","2","1","0","2000"));
			Rows.Add( new EnemyStatsRow("150","5","8","15","15","15","6","5","5","6","2","1","0","2000"));
			Rows.Add( new EnemyStatsRow("600","3","25","15","10","25","15","10","5","6","4","3","2","6000"));
			Rows.Add( new EnemyStatsRow("80","3","15","15","10","25","15","10","5","6","4","3","2","6000"));
			Rows.Add( new EnemyStatsRow("1200","15","10","35","40","30","10","45","5","0","3","5","3","15"));
			Rows.Add( new EnemyStatsRow("20","10","13","15","30","0","10","4","5","3","0","0","0","500"));
			// Index 78, Hunter_Diver_Boost_Level0, the highest rowIds value; a new enum member
			// must have its row appended after this one.
			Rows.Add( new EnemyStatsRow("20","10","13","15","30","0","10","4","5","3","0","0","0","500"));
			
		}
		
		/// <summary>
		/// Returns the instance held by NestedEnemyStats. It is built by that class's static field
		/// initializer, which the runtime runs once, so every caller shares the same Rows list and
		/// sees any change made to it.
		/// </summary>
		public static EnemyStats Instance {
			get {
				return NestedEnemyStats.instance;
			}
		}
		
		/// <summary>
		/// Holder whose static readonly field creates the one EnemyStats; because the field is
		/// readonly, the reference cannot be replaced after initialization.
		/// </summary>
		class NestedEnemyStats {
			static internal readonly EnemyStats instance = new EnemyStats();
		}
		
		/// <summary>
		/// Casts the enum to int and indexes Rows directly, so the result is only as correct as the
		/// alignment of rowIds with the Add order. Example: rowIds.Bomber_Level1 is 9, giving
		/// Rows[9], the row whose first value is "120" and last is "1100".
		/// </summary>
		public EnemyStatsRow GetRow(rowIds rowID)
		{
			EnemyStatsRow returnRow = null;
			try
			{
				returnRow = Rows[(int)rowID];		
			}
			catch(KeyNotFoundException ex)
			{
				// On a caught KeyNotFoundException the id is logged and returnRow stays null, so
				// callers must be ready for a null result.
				Debug.LogError(rowID + " not found: " + ex.Message);
			}
			
			return returnRow;
		}
		
		/// <summary>
		/// Resolves a name with Enum.Parse, which is case-sensitive here, so "Bug_mantis_Level0"
		/// matches but "bug_mantis_level0" does not. Enum.Parse also accepts numeric text, so "9"
		/// yields value 9 and returns the Bomber_Level1 row, the same as the enum overload.
		/// </summary>
		public EnemyStatsRow GetRow(string rowString)
		{
			EnemyStatsRow returnRow = null;
			try
			{
				// Enum.Parse returns a boxed rowIds; unboxing it straight to int works because int
				// is the enum's underlying type.
				returnRow = Rows[(int)Enum.Parse(typeof(rowIds), rowString)];	
			}
			catch(ArgumentException)
			{
				// This catch also covers ArgumentNullException for a null name and
				// ArgumentOutOfRangeException when numeric text such as "200" parses but lies past
				// the last row. All of these log the same message and return null.
				Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			
			return returnRow;
		}
	}
}
