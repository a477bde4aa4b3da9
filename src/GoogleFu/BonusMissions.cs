/*
 * Holds the bonus mission table as fixed data in code. BonusMissionsRow keeps one field per
 * column, and BonusMissions is a single shared table whose constructor adds three rows in a fixed
 * order. Callers get a row by enum value or enum name, both turned into a list position, and then
 * read a cell by column name through GetStringData or read the fields directly. Every value stays
 * a string except UNLOCK, which the row constructor parses to an int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class BonusMissionsRow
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
		/// Holds 0 if the UNLOCK text could not be parsed, because the constructor then leaves the
		/// int at its default.
		/// </summary>
		public int _UNLOCK;

		public string _SCENE;

		private static Dictionary<String, int> columnIndex;

		public BonusMissionsRow(string __FACTION, string __MISSIONTYPE, string __TITLE, string __DESC, string __MAINOBJECTIVES, string __SECONDARYOBJECTIVES, string __STAR1TYPE, string __STAR1VALUE, string __STAR2TYPE, string __STAR2VALUE, string __STAR3TYPE, string __STAR3VALUE, string __UNLOCK, string __SCENE)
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
			int parsedInt;
			// Parses in place so a bad cell only logs an error instead of throwing; for example
			// "10" gives 10, while "abc" logs and keeps 0.
			if (Int32.TryParse(__UNLOCK, out parsedInt))
			{
				_UNLOCK = parsedInt;
			}
			else
			{
				Debug.LogError("Failed To Convert UNLOCK string: " + __UNLOCK + " to int");
			}
			_SCENE = __SCENE;
		}


		/// <summary>
		/// Returns one cell as text, picked by column name without regard to case, so "title" and
		/// "TITLE" both give _TITLE; any other name returns string.Empty.
		/// </summary>
		public string GetStringData(string colID)
		{
			string retVal = string.Empty;
			// Calling ToUpper here throws if colID is null, because nothing checks for null first.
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
					// UNLOCK is the only int column, so it is turned back into text; a failed
					// parse therefore reads as "0".
					retVal = _UNLOCK.ToString();
					break;
				case ("SCENE"):
					retVal = _SCENE.ToString();
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Writes every column as "{NAME : value} " in field order, so the result ends with a
		/// trailing space.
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
			return retVal;
		}
	}

	/// <summary>

	/// The Spreadsheet name you are using is BonusMissions

	/// </summary>

	public sealed class BonusMissions
	{
		/// <summary>
		/// Each entry is a row ID as text, in the same order as rowIds and as the rows added in the
		/// constructor.
		/// </summary>
		public string[] rowNames  = { "PG_MISSION_1","PG_MISSION_2","PG_MISSION_3" };

		/// <summary>
		/// Each enum value's position is the index of its row in Rows, so PG_MISSION_2 (value 1)
		/// selects the second row added. Adding, removing or reordering rows means updating this
		/// enum, rowNames and the constructor together.
		/// </summary>
		public enum rowIds { PG_MISSION_1,PG_MISSION_2,PG_MISSION_3 };

		/// <summary>
		/// The instance is built when this nested class is first used, so the constructor runs only
		/// once, on the first read of Instance.
		/// </summary>
		private class NestedBonusMissions
		{
			internal static readonly BonusMissions instance = new BonusMissions();
		}

		public List<BonusMissionsRow> Rows = new List<BonusMissionsRow>();

		public static BonusMissions Instance
		{
			get
			{
				return NestedBonusMissions.instance;
			}
		}

		/// <summary>
		/// Rows are added in the same order as rowIds, and that order is what makes the index
		/// lookups in GetRow correct.
		/// </summary>
		private BonusMissions()
		{
			Rows.Add(new BonusMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "BONUS", 				//MISSIONTYPE
			    "ID_BONUS_MISSION_1_TITLE", 				//TITLE
			    "ID_BONUS_MISSION_1_DESC", 				//DESC
			    "ID_OBJECTIVE_SURVIVE", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "SCORE_AT_LEAST", 				//STAR1TYPE
			    "100000", 				//STAR1VALUE
			    "SCORE_AT_LEAST", 				//STAR2TYPE
			    "2000000", 				//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "4000000", 				//STAR3VALUE
			    "10", 				//UNLOCK
			    "mission_bonus_1" 				//SCENE
			    ));
			// A blank cell becomes string.Empty. Here STAR3VALUE is empty because DONT_DIE has no
			// threshold.
			Rows.Add(new BonusMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "BONUS", 				//MISSIONTYPE
			    "ID_BONUS_MISSION_2_TITLE", 				//TITLE
			    "ID_BONUS_MISSION_2_DESC", 				//DESC
			    "ID_OBJECTIVE_DESTROY", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_STAY_ALIVE", 				//SECONDARYOBJECTIVES
			    "SCORE_AT_LEAST", 				//STAR1TYPE
			    "15000", 				//STAR1VALUE
			    "SCORE_AT_LEAST", 				//STAR2TYPE
			    "230000", 				//STAR2VALUE
			    "DONT_DIE", 				//STAR3TYPE
			    string.Empty, 			//STAR3VALUE
			    "15", 				//UNLOCK
			    "mission_bonus_2" 				//SCENE
			    ));
			Rows.Add(new BonusMissionsRow
			         (
				"PLANETARY_GUARD", 				//FACTION
			    "BONUS", 				//MISSIONTYPE
			    "ID_BONUS_MISSION_3_TITLE", 				//TITLE
			    "ID_BONUS_MISSION_3_DESC", 				//DESC
			    "ID_OBJECTIVE_SURVIVE", 				//MAINOBJECTIVES
			    "ID_OBJECTIVE_DESTROY", 				//SECONDARYOBJECTIVES
			    "SCORE_AT_LEAST", 				//STAR1TYPE
			    "300000", 				//STAR1VALUE
			    "SCORE_AT_LEAST", 				//STAR2TYPE
			    "800000", 				//STAR2VALUE
			    "SCORE_AT_LEAST", 				//STAR3TYPE
			    "1300000", 				//STAR3VALUE
			    "25", 				//UNLOCK
			    "mission_bonus_3" 				//SCENE
			    ));
		}

		/// <summary>
		/// Casts the enum straight to a list index, so this relies on rowIds order matching Rows
		/// order.
		/// </summary>
		public BonusMissionsRow GetRow(rowIds rowID)
		{
			BonusMissionsRow retRow = null;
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
		/// Looks a row up by its enum name, such as "PG_MISSION_3". Enum.Parse matches the name
		/// with case, so "pg_mission_3" does not match.
		/// </summary>
		public BonusMissionsRow GetRow(string rowString)
		{
			BonusMissionsRow retRow = null;
			try
			{
				retRow = Rows[(int) Enum.Parse(typeof(rowIds), rowString)];
			}
			catch (ArgumentException)
			{
				// Only log the error here; the method then returns null, so callers must check for
				// null.
				Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return retRow;
		}
	}
}
