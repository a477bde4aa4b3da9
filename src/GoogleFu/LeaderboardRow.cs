/*
 * Defines a two-column row type and a single shared table of 36 such rows, one per mission.
 * Leaderboard builds its Rows list once, on the first access to Instance, in the same order as its
 * rowIds enum. GetRow turns an enum value or an exact member name into that list position. Each
 * LeaderboardRow keeps one identifier per column and can return either one by column name or
 * format both as text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GoogleFu
{
	[System.SerializableAttribute]
	public class LeaderboardRow {
				public string _GAMECENTER;
		public string _GOOGLEPLAY;
		static Dictionary<string, int> colIdToIndex;
		public LeaderboardRow(
					string __GAMECENTER,
					string __GOOGLEPLAY				)
				{
						_GAMECENTER = __GAMECENTER;
						_GOOGLEPLAY = __GOOGLEPLAY;
					}
		
				/// <summary>
				/// Matches colID after upper-casing it, so "googleplay" works too, and any other
				/// name yields string.Empty. A null colID throws NullReferenceException on ToUpper,
				/// as does a null field on its ToString.
				/// </summary>
				public string GetStringData(string colID)
				{
						string retVal = string.Empty;
						switch(colID.ToUpper()) {
												case "GAMECENTER":
								retVal = _GAMECENTER.ToString();
								break;
														case "GOOGLEPLAY":
								retVal = _GOOGLEPLAY.ToString();
								break;
														}
						return retVal;
					}

				/// <summary>
				/// For a row built with ("a","b") this yields "{GAMECENTER : a} {GOOGLEPLAY : b} ",
				/// with a trailing space.
				/// </summary>
				public override string ToString()
				{					string retString = string.Empty;
											retString += "{GAMECENTER : " + _GAMECENTER.ToString() + "} ";
									retString += "{GOOGLEPLAY : " + _GOOGLEPLAY.ToString() + "} ";
									return retString;
					}
			}

		public sealed class Leaderboard {

			/// <summary>
			/// 36 names matching the rowIds member names one for one, so rowNames[i] is the name of
			/// the enum member with value i.
			/// </summary>
			public string[] rowNames = new string[] {"mission_1","mission_2","mission_3","mission_4","mission_5","mission_6","mission_7","mission_8","mission_9","mission_10","mission_11","mission_12","mission_13","mission_14","mission_15","mission_16","mission_17","mission_18","mission_19","mission_20","mission_21","mission_22","mission_23","mission_24","mission_25","mission_26","mission_27","mission_28","mission_29","mission_30","mission_bonus_1","mission_bonus_2","mission_bonus_3","mission_bonus_4","mission_bonus_5","mission_bonus_6"};

			public List<LeaderboardRow> Rows = new List<LeaderboardRow>();
 		
 			/// <summary>
 			/// Adds rows in rowIds order, so the nth Add, counting from 0, is the row for enum
 			/// value n; the first argument fills _GAMECENTER and the second fills _GOOGLEPLAY.
 			/// </summary>
 			private Leaderboard() {
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A01","LEADERBOARD_ID_B01"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A02","LEADERBOARD_ID_B02"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A03","LEADERBOARD_ID_B03"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A04","LEADERBOARD_ID_B04"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A05","LEADERBOARD_ID_B05"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A06","LEADERBOARD_ID_B06"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A07","LEADERBOARD_ID_B07"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A08","LEADERBOARD_ID_B08"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A09","LEADERBOARD_ID_B09"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A10","LEADERBOARD_ID_B10"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A11","LEADERBOARD_ID_B11"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A12","LEADERBOARD_ID_B12"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A13","LEADERBOARD_ID_B13"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A14","LEADERBOARD_ID_B14"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A15","LEADERBOARD_ID_B15"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A16","LEADERBOARD_ID_B16"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A17","LEADERBOARD_ID_B17"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A18","LEADERBOARD_ID_B18"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A19","LEADERBOARD_ID_B19"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A20","LEADERBOARD_ID_B20"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A21","LEADERBOARD_ID_B21"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A22","LEADERBOARD_ID_B22"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A23","LEADERBOARD_ID_B23"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A24","LEADERBOARD_ID_B24"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A25","LEADERBOARD_ID_B25"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A26","LEADERBOARD_ID_B26"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A27","LEADERBOARD_ID_B27"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A28","LEADERBOARD_ID_B28"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A29","LEADERBOARD_ID_B29"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A30","LEADERBOARD_ID_B30"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_A31","LEADERBOARD_ID_B31"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_B33","LEADERBOARD_ID_B32"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_B33","LEADERBOARD_ID_B33"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_B33","LEADERBOARD_ID_B33"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_B33","LEADERBOARD_ID_B33"));
				Rows.Add(new LeaderboardRow("LEADERBOARD_ID_B33","LEADERBOARD_ID_B33"));
			}
    	
			/// <summary>
			/// Same pattern as the other tables: the first read runs NestedLeaderboard's type
			/// initializer, which builds the list once, and later reads return that object.
			/// </summary>
			public static Leaderboard Instance
		{
			get
			{
				return NestedLeaderboard.instance;
			}
		}
		
		/// <summary>
		/// mission_1 is 0, so GetRow(rowIds.mission_10) returns Rows[9], and mission_bonus_1 (value
		/// 30) returns Rows[30].
		/// </summary>
		public LeaderboardRow GetRow(rowIds rowID)
		{
			LeaderboardRow ret = null;
			try
			{
				ret = Rows[(int)rowID];
			}
			catch (KeyNotFoundException ex)
			{
			    UnityEngine.Debug.LogError(rowID + " not found: " + ex.Message);
			}
			return ret;
		}
		/// <summary>
		/// Name lookup is case-sensitive: "mission_5" returns Rows[4], while "Mission_5" or
		/// "mission_31" throws ArgumentException in Enum.Parse, which is logged and yields null.
		/// The boxed enum is unboxed straight to int, which works because int is its underlying
		/// type.
		/// </summary>
		public LeaderboardRow GetRow(string rowString)
		{
			LeaderboardRow ret = null;
			try
			{
				ret = Rows[(int)System.Enum.Parse(typeof(rowIds), rowString)];
			}
			catch (ArgumentException)
			{
			    UnityEngine.Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return ret;
		}
		private class NestedLeaderboard
		{
			// Explicit static constructor to tell C# compiler
			// not to mark type as beforefieldinit
			static NestedLeaderboard()
			{
			}

			internal static readonly Leaderboard instance = new Leaderboard();
		}
		/// <summary>
		/// Values run 0 to 35 in declaration order and are positions in Rows, so members must stay
		/// in the same order as the constructor's Add calls and rowNames.
		/// </summary>
		public enum rowIds {
			mission_1,
			mission_2,
			mission_3,
			mission_4,
			mission_5,
			mission_6,
			mission_7,
			mission_8,
			mission_9,
			mission_10,
			mission_11,
			mission_12,
			mission_13,
			mission_14,
			mission_15,
			mission_16,
			mission_17,
			mission_18,
			mission_19,
			mission_20,
			mission_21,
			mission_22,
			mission_23,
			mission_24,
			mission_25,
			mission_26,
			mission_27,
			mission_28,
			mission_29,
			mission_30,
			mission_bonus_1,
			mission_bonus_2,
			mission_bonus_3,
			mission_bonus_4,
			mission_bonus_5,
			mission_bonus_6,
		}
	}
}
