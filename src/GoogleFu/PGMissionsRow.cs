/*
 * Represents one mission row as public fields, converting the unlock cell to an int and keeping
 * every other cell as the string it was given. Callers either read the fields directly or ask
 * GetStringData for a cell by column name, which returns the value as text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GoogleFu
{
	[System.SerializableAttribute]
	public class PGMissionsRow {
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
		public int _UNLOCK;
		public string _SCENE;
		static Dictionary<string, int> colIdToIndex;
		public PGMissionsRow(
					string __FACTION,
					string __MISSIONTYPE,
					string __TITLE,
					string __DESC,
					string __MAINOBJECTIVES,
					string __SECONDARYOBJECTIVES,
					string __STAR1TYPE,
					string __STAR1VALUE,
					string __STAR2TYPE,
					string __STAR2VALUE,
					string __STAR3TYPE,
					string __STAR3VALUE,
					string __UNLOCK,
					string __SCENE				)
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
						// A non-numeric or empty unlock cell is logged and leaves _UNLOCK at the
						// int default of 0 instead of failing construction; "3" gives 3, while
						// "abc" gives 0 plus an error log.
						int temp_UNLOCK;
						if (int.TryParse(__UNLOCK, out temp_UNLOCK))
						{
							_UNLOCK = temp_UNLOCK;
						}
						else
						{
							Debug.LogError("Failed To Convert UNLOCK string: " + __UNLOCK + " to int");
						}
						_SCENE = __SCENE;
					}
		
				/// <summary>
				/// colID is upper-cased before matching, so "star1type" and "STAR1TYPE" reach the
				/// same case. An unknown column returns string.Empty, a null colID throws on
				/// ToUpper, and a field left null by the constructor throws on its ToString.
				/// </summary>
				public string GetStringData(string colID)
				{
						string retVal = string.Empty;
						switch(colID.ToUpper()) {
												case "FACTION":
								retVal = _FACTION.ToString();
								break;
														case "MISSIONTYPE":
								retVal = _MISSIONTYPE.ToString();
								break;
														case "TITLE":
								retVal = _TITLE.ToString();
								break;
														case "DESC":
								retVal = _DESC.ToString();
								break;
														case "MAINOBJECTIVES":
								retVal = _MAINOBJECTIVES.ToString();
								break;
														case "SECONDARYOBJECTIVES":
								retVal = _SECONDARYOBJECTIVES.ToString();
								break;
														case "STAR1TYPE":
								retVal = _STAR1TYPE.ToString();
								break;
														case "STAR1VALUE":
								retVal = _STAR1VALUE.ToString();
								break;
														case "STAR2TYPE":
								retVal = _STAR2TYPE.ToString();
								break;
														case "STAR2VALUE":
								retVal = _STAR2VALUE.ToString();
								break;
														case "STAR3TYPE":
								retVal = _STAR3TYPE.ToString();
								break;
														case "STAR3VALUE":
								retVal = _STAR3VALUE.ToString();
								break;
														// The only non-string column: an _UNLOCK of 3 comes
														// back as "3", and a failed parse comes back as "0".
														case "UNLOCK":
								retVal = _UNLOCK.ToString();
								break;
														case "SCENE":
								retVal = _SCENE.ToString();
								break;
														}
						return retVal;
					}

			}
}
