using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	/// <summary>
	/// One row of the campaign mission table. It has the same columns as a bonus row plus
	/// MISSIONID. Every string field is read with ToString(), so it must be non-null; use
	/// string.Empty for an unused cell.
	/// </summary>
	[Serializable]
	public class CampaignMissionsRow
	{
		public string _FACTION;

		public string _MISSIONTYPE;

		public string _TITLE;

		public string _DESC;

		public string _MAINOBJECTIVES;

		public string _SECONDARYOBJECTIVES;

		public string _STAR1TYPE;

		public string _STAR1VALUE;

		public string _STAR2TYPE;

		public string _STAR2VALUE;

		public string _STAR3TYPE;

		public string _STAR3VALUE;

		/// <summary>
		/// If the text does not parse, this field stays 0, which is also the real unlock value of
		/// the first mission.
		/// </summary>
		public int _UNLOCK;

		public string _SCENE;

		/// <summary>
		/// In every row shown, this equals the row's position plus one: PG_MISSION_7 sits at index
		/// 6 and has MISSIONID 7.
		/// </summary>
		public int _MISSIONID;

		private static Dictionary<String, int> columnIndex;

		/// <summary>
		/// Arguments come in the sheet's column order, and every cell arrives as text. UNLOCK and
		/// MISSIONID are parsed into ints, and the rest are stored as given.
		/// </summary>
		public CampaignMissionsRow(string __FACTION, string __MISSIONTYPE, string __TITLE, string __DESC, string __MAINOBJECTIVES, string __SECONDARYOBJECTIVES, string __STAR1TYPE, string __STAR1VALUE, string __STAR2TYPE, string __STAR2VALUE, string __STAR3TYPE, string __STAR3VALUE, string __UNLOCK, string __SCENE, string __MISSIONID)
		{
			_FACTION = __FACTION;
			_MISSIONTYPE = __MISSIONTYPE;
			_TITLE = __TITLE;
			_DESC = __DESC;
			_MAINOBJECTIVES = __MAINOBJECTIVES;
			_SECONDARYOBJECTIVES = __SECONDARYOBJECTIVES;
			_STAR1TYPE = __STAR1TYPE;
			_STAR1VALUE = __STAR1VALUE;
			_STAR2TYPE = __STAR2TYPE;
			_STAR2VALUE = __STAR2VALUE;
			_STAR3TYPE = __STAR3TYPE;
			_STAR3VALUE = __STAR3VALUE;
			// The same local is reused for both parses. Each successful TryParse overwrites it
			// before it is read, so UNLOCK never leaks into MISSIONID.
			int parsedInt;
			// A failed parse logs an error and leaves UNLOCK at 0, and construction goes on.
			if (Int32.TryParse(__UNLOCK, out parsedInt))
			{
				_UNLOCK = parsedInt;
			}
			else
			{
				Debug.LogError("Failed To Convert UNLOCK string: " + __UNLOCK + " to int");
			}
			_SCENE = __SCENE;
			// If MISSIONID fails to parse, it is left at 0. No shown row holds that value, so it
			// stands out from every real id.
			if (Int32.TryParse(__MISSIONID, out parsedInt))
			{
				_MISSIONID = parsedInt;
			}
			else
			{
				Debug.LogError("Failed To Convert MISSIONID string: " + __MISSIONID + " to int");
			}
		}


		/// <summary>
		/// Column names are matched without regard to case. An unknown name returns string.Empty,
		/// and a null name throws from ToUpper. UNLOCK and MISSIONID come back as their parsed
		/// numbers, not the original text.
		/// </summary>
		public string GetStringData(string colID)
		{
			string retVal = string.Empty;
			switch (colID.ToUpper())
			{
				case ("FACTION"):
					retVal = _FACTION.ToString();
					break;
				case ("MISSIONTYPE"):
					retVal = _MISSIONTYPE.ToString();
					break;
				case ("TITLE"):
					retVal = _TITLE.ToString();
					break;
				case ("DESC"):
					retVal = _DESC.ToString();
					break;
				case ("MAINOBJECTIVES"):
					retVal = _MAINOBJECTIVES.ToString();
					break;
				case ("SECONDARYOBJECTIVES"):
					retVal = _SECONDARYOBJECTIVES.ToString();
					break;
				case ("STAR1TYPE"):
					retVal = _STAR1TYPE.ToString();
					break;
				case ("STAR1VALUE"):
					retVal = _STAR1VALUE.ToString();
					break;
				case ("STAR2TYPE"):
					retVal = _STAR2TYPE.ToString();
					break;
				case ("STAR2VALUE"):
					retVal = _STAR2VALUE.ToString();
					break;
				case ("STAR3TYPE"):
					retVal = _STAR3TYPE.ToString();
					break;
				case ("STAR3VALUE"):
					retVal = _STAR3VALUE.ToString();
					break;
				case ("UNLOCK"):
					retVal = _UNLOCK.ToString();
					break;
				case ("SCENE"):
					retVal = _SCENE.ToString();
					break;
				case ("MISSIONID"):
					retVal = _MISSIONID.ToString();
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Builds one "{NAME : value} " pair per column, MISSIONID last, with a trailing space. It
		/// throws if any string field is null.
		/// </summary>
		public override string ToString()
		{
			string retVal = string.Empty;
			retVal = retVal + "{FACTION : " + _FACTION.ToString() + "} ";
			retVal = retVal + "{MISSIONTYPE : " + _MISSIONTYPE.ToString() + "} ";
			retVal = retVal + "{TITLE : " + _TITLE.ToString() + "} ";
			retVal = retVal + "{DESC : " + _DESC.ToString() + "} ";
			retVal = retVal + "{MAINOBJECTIVES : " + _MAINOBJECTIVES.ToString() + "} ";
			retVal = retVal + "{SECONDARYOBJECTIVES : " + _SECONDARYOBJECTIVES.ToString() + "} ";
			retVal = retVal + "{STAR1TYPE : " + _STAR1TYPE.ToString() + "} ";
			retVal = retVal + "{STAR1VALUE : " + _STAR1VALUE.ToString() + "} ";
			retVal = retVal + "{STAR2TYPE : " + _STAR2TYPE.ToString() + "} ";
			retVal = retVal + "{STAR2VALUE : " + _STAR2VALUE.ToString() + "} ";
			retVal = retVal + "{STAR3TYPE : " + _STAR3TYPE.ToString() + "} ";
			retVal = retVal + "{STAR3VALUE : " + _STAR3VALUE.ToString() + "} ";
			retVal = retVal + "{UNLOCK : " + _UNLOCK.ToString() + "} ";
			retVal = retVal + "{SCENE : " + _SCENE.ToString() + "} ";
			retVal = retVal + "{MISSIONID : " + _MISSIONID.ToString() + "} ";
			return retVal;
		}
	}

	/// <summary>

	/// The Spreadsheet name you are using is CampaignMissions

	/// </summary>

	public sealed class CampaignMissions
	{
		/// <summary>
		/// These names must match the rowIds members one for one and in the same order.
		/// </summary>
		public string[] rowNames  = { "PG_MISSION_1","PG_MISSION_2","PG_MISSION_3","PG_MISSION_4","PG_MISSION_5","PG_MISSION_6","PG_MISSION_7","PG_MISSION_8","PG_MISSION_9","PG_MISSION_10","PG_MISSION_11","PG_MISSION_12","PG_MISSION_13","PG_MISSION_14","PG_MISSION_15","PG_MISSION_16","PG_MISSION_17","PG_MISSION_18","PG_MISSION_19","PG_MISSION_20","PG_MISSION_21","PG_MISSION_22","PG_MISSION_23","PG_MISSION_24","PG_MISSION_25","PG_MISSION_26","PG_MISSION_27","PG_MISSION_28","PG_MISSION_29","PG_MISSION_30" };

		/// <summary>
		/// Each member's ordinal is the index into Rows. PG_MISSION_n is index n-1, and the row
		/// there has MISSIONID n. Reordering either this enum or the Rows.Add calls breaks that
		/// match.
		/// </summary>
		public enum rowIds { PG_MISSION_1,PG_MISSION_2,PG_MISSION_3,PG_MISSION_4,PG_MISSION_5,PG_MISSION_6,PG_MISSION_7,PG_MISSION_8,PG_MISSION_9,PG_MISSION_10,PG_MISSION_11,PG_MISSION_12,PG_MISSION_13,PG_MISSION_14,PG_MISSION_15,PG_MISSION_16,PG_MISSION_17,PG_MISSION_18,PG_MISSION_19,PG_MISSION_20,PG_MISSION_21,PG_MISSION_22,PG_MISSION_23,PG_MISSION_24,PG_MISSION_25,PG_MISSION_26,PG_MISSION_27,PG_MISSION_28,PG_MISSION_29,PG_MISSION_30 };

		/// <summary>
		/// The instance lives in a nested class so the 30 rows are built on first access to
		/// Instance. The runtime runs that initializer once.
		/// </summary>
		private class NestedCampaignMissions
		{
			internal static readonly CampaignMissions instance = new CampaignMissions();
		}

		/// <summary>
		/// This list is public and can be changed. Anything that alters its order breaks lookups by
		/// rowIds and the MISSIONID rule of position plus one.
		/// </summary>
		public List<CampaignMissionsRow> Rows = new List<CampaignMissionsRow>();

		public static CampaignMissions Instance
		{
			get
			{
				return NestedCampaignMissions.instance;
			}
		}

		/// <summary>
		/// Rows are added in MISSIONID order, 1 to 30. Unlock levels never go down from one row to
		/// the next: 0, 1, 2, 3, 4, then 8 up to 12, 23 up to 27, 35 up to 39, 52 up to 56, and 65
		/// up to 69.
		/// </summary>
		private CampaignMissions()
		{
			// This is the only row with UNLOCK 0. PASS_LEVEL and DONT_DIE take no value, so their
			// cells are string.Empty.
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_1_TITLE", 				//TITLE
			    "ID_MISSION_1_DESC", 				//DESC
			    "ID_OBJECTIVE_DESTROY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DONT_DESTROY", 				//SECONDARYOBJECTIVES
			    "PASS_LEVEL", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "SCORE_AT_LEAST", 				//STAR2TYPE
			    "15000", 				//STAR2VALUE
			    "DONT_DIE", 				//STAR3TYPE
			    string.Empty, 			//STAR3VALUE
			    "0", 				//UNLOCK
			    "mission_1", 				//SCENE
			    "1" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_2_TITLE", 				//TITLE
			    "ID_MISSION_2_DESC", 				//DESC
			    "ID_OBJECTIVE_DESTROY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DONT_DESTROY", 				//SECONDARYOBJECTIVES
			    "PASS_LEVEL", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "SCORE_AT_LEAST", 				//STAR2TYPE
			    "17000", 				//STAR2VALUE
			    "DONT_DIE", 				//STAR3TYPE
			    string.Empty, 			//STAR3VALUE
			    "1", 				//UNLOCK
			    "mission_2", 				//SCENE
			    "2" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_3_TITLE", 				//TITLE
			    "ID_MISSION_3_DESC", 				//DESC
			    "ID_OBJECTIVE_DESTROY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DONT_DESTROY", 				//SECONDARYOBJECTIVES
			    "PASS_LEVEL", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "SCORE_AT_LEAST", 				//STAR2TYPE
			    "20000", 				//STAR2VALUE
			    "DONT_DIE", 				//STAR3TYPE
			    string.Empty, 			//STAR3VALUE
			    "2", 				//UNLOCK
			    "mission_3", 				//SCENE
			    "3" 				//MISSIONID
			    ));
			// PASS_LEVEL_X_TIME is the first star type here that needs a value, and 130 is its
			// value for this row.
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_4_TITLE", 				//TITLE
			    "ID_MISSION_4_DESC", 				//DESC
			    "ID_OBJECTIVE_DESTROY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DONT_DESTROY", 				//SECONDARYOBJECTIVES
			    "PASS_LEVEL", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "SCORE_AT_LEAST", 				//STAR2TYPE
			    "30000", 				//STAR2VALUE
			    "PASS_LEVEL_X_TIME", 				//STAR3TYPE
			    "130", 				//STAR3VALUE
			    "3", 				//UNLOCK
			    "mission_4", 				//SCENE
			    "4" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_5_TITLE", 				//TITLE
			    "ID_MISSION_5_DESC", 				//DESC
			    "ID_OBJECTIVE_DESTROY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DONT_DESTROY", 				//SECONDARYOBJECTIVES
			    "PASS_LEVEL", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "SCORE_AT_LEAST", 				//STAR2TYPE
			    "70000", 				//STAR2VALUE
			    "PASS_LEVEL_X_TIME", 				//STAR3TYPE
			    "130", 				//STAR3VALUE
			    "4", 				//UNLOCK
			    "mission_5", 				//SCENE
			    "5" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_6_TITLE", 				//TITLE
			    "ID_MISSION_6_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_COLONY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "DONT_DIE", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "SCORE_AT_LEAST", 				//STAR2TYPE
			    "90000", 				//STAR2VALUE
			    "PASS_LEVEL_X_TIME", 				//STAR3TYPE
			    "130", 				//STAR3VALUE
			    "8", 				//UNLOCK
			    "mission_6", 				//SCENE
			    "6" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_7_TITLE", 				//TITLE
			    "ID_MISSION_7_DESC", 				//DESC
			    "ID_OBJECTIVE_DESTROY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DONT_DESTROY", 				//SECONDARYOBJECTIVES
			    "DONT_DIE", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "SCORE_AT_LEAST", 				//STAR2TYPE
			    "110000", 				//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "180000", 				//STAR3VALUE
			    "9", 				//UNLOCK
			    "mission_7", 				//SCENE
			    "7" 				//MISSIONID
			    ));
			// This row has a value in all three star types except DONT_DIE. NO_DAMAGE_TO_COLONY
			// carries 50 wherever it appears in these rows.
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_8_TITLE", 				//TITLE
			    "ID_MISSION_8_DESC", 				//DESC				
			    "ID_OBJECTIVE_PROTECT_COLONY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "PASS_LEVEL_X_TIME", 				//STAR1TYPE
			    "150", 				//STAR1VALUE
			    "NO_DAMAGE_TO_COLONY", 				//STAR2TYPE
			    "50", 				//STAR2VALUE
			    "DONT_DIE", 				//STAR3TYPE
			    string.Empty, 			//STAR3VALUE
			    "10", 				//UNLOCK
			    "mission_8", 				//SCENE
			    "8" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_9_TITLE", 				//TITLE
			    "ID_MISSION_9_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_COLONY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "DONT_DIE", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "NO_DAMAGE_TO_COLONY", 				//STAR2TYPE
			    "50", 				//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "400000", 				//STAR3VALUE
			    "11", 				//UNLOCK
			    "mission_9", 				//SCENE
			    "9" 				//MISSIONID
			    ));
			// NO_TOWERS takes no value, so its cell is string.Empty.
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_10_TITLE", 				//TITLE
			    "ID_MISSION_10_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_COLONY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "DONT_DIE", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "NO_TOWERS", 				//STAR2TYPE
			    string.Empty, 			//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "250000", 				//STAR3VALUE
			    "12", 				//UNLOCK
			    "mission_10", 				//SCENE
			    "10" 				//MISSIONID
			    ));
			// UNLOCK jumps from 12 to 23 here. Later rows make similar jumps, to 35, 52 and 65.
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_11_TITLE", 				//TITLE
			    "ID_MISSION_11_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_COLONY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "PASS_LEVEL_X_TIME", 				//STAR1TYPE
			    "140", 				//STAR1VALUE
			    "NO_DAMAGE_TO_SHIELD", 				//STAR2TYPE
			    "50", 				//STAR2VALUE
			    "DONT_DIE", 				//STAR3TYPE
			    string.Empty, 			//STAR3VALUE
			    "23", 				//UNLOCK
			    "mission_11", 				//SCENE
			    "11" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_12_TITLE", 				//TITLE
			    "ID_MISSION_12_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_COLONY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "NO_DAMAGE_TO_SHIELD", 				//STAR1TYPE
			    "50", 				//STAR1VALUE
			    "NO_DAMAGE_TO_COLONY", 				//STAR2TYPE
			    "50", 				//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "200000", 				//STAR3VALUE
			    "24", 				//UNLOCK
			    "mission_12", 				//SCENE
			    "12" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_13_TITLE", 				//TITLE
			    "ID_MISSION_13_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_COLONY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "NO_DAMAGE_TO_COLONY", 				//STAR1TYPE
			    "50", 				//STAR1VALUE
			    "NO_TOWERS", 				//STAR2TYPE
			    string.Empty, 			//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "350000", 				//STAR3VALUE
			    "25", 				//UNLOCK
			    "mission_13", 				//SCENE
			    "13" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_14_TITLE", 				//TITLE
			    "ID_MISSION_14_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_COLONY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "NO_TOWERS", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "DONT_DIE", 				//STAR2TYPE
			    string.Empty, 			//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "420000", 				//STAR3VALUE
			    "26", 				//UNLOCK
			    "mission_14", 				//SCENE
			    "14" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_15_TITLE", 				//TITLE
			    "ID_MISSION_15_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_COLONY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "NO_TOWERS", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "NO_DAMAGE_TO_COLONY", 				//STAR2TYPE
			    "50", 				//STAR2VALUE
			    "PASS_LEVEL_X_TIME", 				//STAR3TYPE
			    "140", 				//STAR3VALUE
			    "27", 				//UNLOCK
			    "mission_15", 				//SCENE
			    "15" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_16_TITLE", 				//TITLE
			    "ID_MISSION_16_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_FREGATE", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "DONT_DIE", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "NO_TOWERS", 				//STAR2TYPE
			    string.Empty, 			//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "350000", 				//STAR3VALUE
			    "35", 				//UNLOCK
			    "mission_16", 				//SCENE
			    "16" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_17_TITLE", 				//TITLE
			    "ID_MISSION_17_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_COLONY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "DONT_DIE", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "NO_DAMAGE_TO_COLONY", 				//STAR2TYPE
			    "50", 				//STAR2VALUE
			    "PASS_LEVEL_X_TIME", 				//STAR3TYPE
			    "140", 				//STAR3VALUE
			    "36", 				//UNLOCK
			    "mission_17", 				//SCENE
			    "17" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_18_TITLE", 				//TITLE
			    "ID_MISSION_18_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_COLONY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "NO_TOWERS", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "NO_DAMAGE_TO_SHIELD", 				//STAR2TYPE
			    "50", 				//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "420000", 				//STAR3VALUE
			    "37", 				//UNLOCK
			    "mission_18", 				//SCENE
			    "18" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_19_TITLE", 				//TITLE
			    "ID_MISSION_19_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_COLONY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "PASS_LEVEL_X_TIME", 				//STAR1TYPE
			    "140", 				//STAR1VALUE
			    "DONT_DIE", 				//STAR2TYPE
			    string.Empty, 			//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "470000", 				//STAR3VALUE
			    "38", 				//UNLOCK
			    "mission_19", 				//SCENE
			    "19" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_20_TITLE", 				//TITLE
			    "ID_MISSION_20_DESC", 				//DESC
			    "ID_OBJECTIVE_DESTROY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DONT_DESTROY", 				//SECONDARYOBJECTIVES
			    "DONT_DIE", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "NO_TOWERS", 				//STAR2TYPE
			    string.Empty, 			//STAR2VALUE
			    "PASS_LEVEL_X_TIME", 				//STAR3TYPE
			    "200", 				//STAR3VALUE
			    "39", 				//UNLOCK
			    "mission_20", 				//SCENE
			    "20" 				//MISSIONID
			    ));
			// PASS_LEVEL is used as the second star here, not the first as in the earlier rows.
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_21_TITLE", 				//TITLE
			    "ID_MISSION_21_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_FREGATE", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "DONT_DIE", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "PASS_LEVEL", 				//STAR2TYPE
			    string.Empty, 			//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "400000", 				//STAR3VALUE
			    "52", 				//UNLOCK
			    "mission_21", 				//SCENE
			    "21" 				//MISSIONID
			    ));
			// This row has the lowest time value in the table, 90.
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_22_TITLE", 				//TITLE
			    "ID_MISSION_22_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_SATELLITE", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "PASS_LEVEL", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "PASS_LEVEL_X_TIME", 				//STAR2TYPE
			    "90", 				//STAR2VALUE
			    "DONT_DIE", 				//STAR3TYPE
			    string.Empty, 			//STAR3VALUE
			    "53", 				//UNLOCK
			    "mission_22", 				//SCENE
			    "22" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_23_TITLE", 				//TITLE
			    "ID_MISSION_23_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_COLONY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "PASS_LEVEL", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "NO_TOWERS", 				//STAR2TYPE
			    string.Empty, 			//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "500000", 				//STAR3VALUE
			    "54", 				//UNLOCK
			    "mission_23", 				//SCENE
			    "23" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_24_TITLE", 				//TITLE
			    "ID_MISSION_24_DESC", 				//DESC
			    "ID_OBJECTIVE_DESTROY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DONT_DESTROY", 				//SECONDARYOBJECTIVES
			    "NO_TOWERS", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "DONT_DIE", 				//STAR2TYPE
			    string.Empty, 			//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "500000", 				//STAR3VALUE
			    "55", 				//UNLOCK
			    "mission_24", 				//SCENE
			    "24" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_25_TITLE", 				//TITLE
			    "ID_MISSION_25_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_LANDINGSITE", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "DONT_DIE", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "NO_DAMAGE_TO_SHIELD", 				//STAR2TYPE
			    "50", 				//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "570000", 				//STAR3VALUE
			    "56", 				//UNLOCK
			    "mission_25", 				//SCENE
			    "25" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_26_TITLE", 				//TITLE
			    "ID_MISSION_26_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_LANDINGSITE", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "DONT_DIE", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "NO_TOWERS", 				//STAR2TYPE
			    string.Empty, 			//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "550000", 				//STAR3VALUE
			    "65", 				//UNLOCK
			    "mission_26", 				//SCENE
			    "26" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_27_TITLE", 				//TITLE
			    "ID_MISSION_27_DESC", 				//DESC
			    "ID_OBJECTIVE_DESTROY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DONT_DESTROY", 				//SECONDARYOBJECTIVES
			    "PASS_LEVEL_X_TIME", 				//STAR1TYPE
			    "210", 				//STAR1VALUE
			    "DONT_DIE", 				//STAR2TYPE
			    string.Empty, 			//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "630000", 				//STAR3VALUE
			    "66", 				//UNLOCK
			    "mission_27", 				//SCENE
			    "27" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_28_TITLE", 				//TITLE
			    "ID_MISSION_28_DESC", 				//DESC
			    "ID_OBJECTIVE_PROTECT_LANDINGSITE", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "PASS_LEVEL", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "NO_DAMAGE_TO_COLONY", 				//STAR2TYPE
			    "50", 				//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "550000", 				//STAR3VALUE
			    "67", 				//UNLOCK
			    "mission_28", 				//SCENE
			    "28" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_29_TITLE", 				//TITLE
			    "ID_MISSION_29_DESC", 				//DESC
			    "ID_OBJECTIVE_DESTROY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DONT_DESTROY", 				//SECONDARYOBJECTIVES
			    "NO_TOWERS", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "DONT_DIE", 				//STAR2TYPE
			    string.Empty, 			//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "600000", 				//STAR3VALUE
			    "68", 				//UNLOCK
			    "mission_29", 				//SCENE
			    "29" 				//MISSIONID
			    ));
			Rows.Add(new CampaignMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "CAMPAING", 				//MISSIONTYPE
			    "ID_MISSION_30_TITLE", 				//TITLE
			    "ID_MISSION_30_DESC", 				//DESC
			    "ID_OBJECTIVE_DESTROY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DONT_DESTROY", 				//SECONDARYOBJECTIVES
			    "PASS_LEVEL", 				//STAR1TYPE
			    string.Empty, 			//STAR1VALUE
			    "DONT_DIE", 				//STAR2TYPE
			    string.Empty, 			//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "550000", 				//STAR3VALUE
			    "69", 				//UNLOCK
			    "mission_30", 				//SCENE
			    "30" 				//MISSIONID
			    ));
		}

		/// <summary>
		/// The enum's ordinal is the list index, so PG_MISSION_30 reads Rows[29].
		/// </summary>
		public CampaignMissionsRow GetRow(rowIds rowID)
		{
			CampaignMissionsRow retRow = null;
			try
			{
				retRow = Rows[(int)rowID];
			}
			catch (KeyNotFoundException e)
			{
				Debug.LogError(rowID + " not found: " + e.Message);
			}

			return retRow;
		}

		/// <summary>
		/// The name must match a rowIds member exactly, with the same case. Enum.Parse also takes a
		/// numeric string, which is treated as the ordinal. A null string raises
		/// ArgumentNullException, which derives from ArgumentException, so it is logged here and
		/// null is returned.
		/// </summary>
		public CampaignMissionsRow GetRow(string rowString)
		{
			CampaignMissionsRow retRow = null;
			try
			{
				retRow = Rows[(int) Enum.Parse(typeof(rowIds), rowString)];
			}
			catch (ArgumentException)
			{
				Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return retRow;
		}
	}
}
