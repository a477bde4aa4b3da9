/*
 * Holds a fixed table of fifteen mission rows, built once and shared through a lazily created
 * singleton. The private constructor fills Rows in the same order as the rowIds enum and the
 * rowNames array, so a row's list index equals its enum value and its name's array index. Callers
 * reach the table through Instance and look rows up with GetRow, either by enum value or by the
 * enum member's name as a string. Both lookups log an error and return null when their caught
 * exception occurs.
 */
namespace GoogleFu {
	public sealed class PGMissions {
		
		/// <summary>
		/// Row names in the same order as rowIds and the constructor's Add calls, so entry i names
		/// the row at Rows[i].
		/// </summary>
		public string[] rowNames = new string[]{
			"PG_MISSION_1","PG_MISSION_2","PG_MISSION_3","PG_MISSION_4","PG_MISSION_5","NG_MISSION_1","NG_MISSION_2","NG_MISSION_3","NG_MISSION_4","NG_MISSION_5","PIONEERS_MISSION_1","PIONEERS_MISSION_2","PIONEERS_MISSION_3","PIONEERS_MISSION_4","PIONEERS_MISSION_5",		};
		
		/// <summary>
		/// Each member's implicit value is its position, starting at 0, and GetRow uses that value
		/// directly as an index into Rows. Members must therefore stay in the same order as the
		/// rows added in the constructor; inserting a member without a matching row shifts every
		/// later lookup.
		/// </summary>
		public enum rowIds : int {
			PG_MISSION_1,
			PG_MISSION_2,
			PG_MISSION_3,
			PG_MISSION_4,
			PG_MISSION_5,
			NG_MISSION_1,
			NG_MISSION_2,
			NG_MISSION_3,
			NG_MISSION_4,
			NG_MISSION_5,
			PIONEERS_MISSION_1,
			PIONEERS_MISSION_2,
			PIONEERS_MISSION_3,
			PIONEERS_MISSION_4,
			PIONEERS_MISSION_5,		};
		
		/// <summary>
		/// Filled only by the constructor, but as a public field it can be changed by any holder of
		/// Instance, and any change to its order breaks the index match with rowIds.
		/// </summary>
		public System.Collections.Generic.List<PGMissionsRow> Rows = new System.Collections.Generic.List<PGMissionsRow>();

		// private constructor also initializes data:
		private PGMissions() {
			
			// Index 0, matching rowIds.PG_MISSION_1.
			Rows.Add(new PGMissionsRow("PLANETARY_GUARD","CAMPAING","We Are Ready! ","Order #24: Mandatory orbit patrol and defence operation, proceed with caution",string.Empty,string.Empty,"PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","30000","DONT_DIE",string.Empty,"0","mission_1"));
			
			Rows.Add(new PGMissionsRow("PLANETARY_GUARD","CAMPAING","After first encounter","Order #25 protocol #23: Secure perimeter and eliminate  all threats ","destroy all incoming waves","Stay alive","PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","50000","DONT_DIE",string.Empty,"0","mission_2"));
			
			Rows.Add(new PGMissionsRow("PLANETARY_GUARD","CAMPAING","Get Ready For assault","Order #26: Defensive operations, protect remaining colonies and facilities until help arives. Retreat is not an option","Protect last remains of the Colony","Eliminate all enemies","PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","80000","DONT_DIE",string.Empty,"0","mission_3"));
			
			Rows.Add(new PGMissionsRow("PLANETARY_GUARD","CAMPAING","After Big loss","Order #27: Intercept for enemy fighters and divers, sensors detect large vessel coming in hyperspace.","eliminate all enemies","stay alive","PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","100000","PASS_LEVEL_X_TIME","120","0","mission_4"));
			
			Rows.Add(new PGMissionsRow("PLANETARY_GUARD","CAMPAING","After Big boss","Order #28: Elimination mission, last attacks were just skirmishers, the real threat arrives","Save Colony","Squash All","PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","1500000","NO_TOWERS",string.Empty,"0","mission_5"));
			
			// Index 5: rowIds.NG_MISSION_1 has value 5, so GetRow(rowIds.NG_MISSION_1) returns
			// this row.
			Rows.Add(new PGMissionsRow("NATIONAL_GUARD","CAMPAING","We Are Ready! ","Order #24: Mandatory orbit patrol and defence operation, proceed with caution",string.Empty,string.Empty,"PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","30000","DONT_DIE",string.Empty,"0","mission_1"));
			
			Rows.Add(new PGMissionsRow("NATIONAL_GUARD","CAMPAING","After first encounter","Order #25 protocol #23: Secure perimeter and eliminate  all threats ","destroy all incoming waves","Stay alive","PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","50000","DONT_DIE",string.Empty,"0","mission_2"));
			
			Rows.Add(new PGMissionsRow("NATIONAL_GUARD","CAMPAING","Get Ready For assault","Order #26: Defensive operations, protect remaining colonies and facilities until help arives. Retreat is not an option","Protect last remains of the Colony","Eliminate all enemies","PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","80000","DONT_DIE",string.Empty,"0","mission_3"));
			
			Rows.Add(new PGMissionsRow("NATIONAL_GUARD","CAMPAING","After Big loss","Order #27: Intercept for enemy fighters and divers, sensors detect large vessel coming in hyperspace.","eliminate all enemies","stay alive","PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","100000","PASS_LEVEL_X_TIME","120","0","mission_4"));
			
			Rows.Add(new PGMissionsRow("NATIONAL_GUARD","CAMPAING","After Big boss","Order #28: Elimination mission, last attacks were just skirmishers, the real threat arrives","Save Colony","Squash All","PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","1500000","NO_TOWERS",string.Empty,"0","mission_5"));
			
			// Index 10, matching rowIds.PIONEERS_MISSION_1.
			Rows.Add(new PGMissionsRow("PIONEERS","CAMPAING","We Are Ready! ","Order #24: Mandatory orbit patrol and defence operation, proceed with caution",string.Empty,string.Empty,"PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","30000","DONT_DIE",string.Empty,"0","mission_1"));
			
			Rows.Add(new PGMissionsRow("PIONEERS","CAMPAING","After first encounter","Order #25 protocol #23: Secure perimeter and eliminate  all threats ","destroy all incoming waves","Stay alive","PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","50000","DONT_DIE",string.Empty,"0","mission_2"));
			
			Rows.Add(new PGMissionsRow("PIONEERS","CAMPAING","Get Ready For assault","Order #26: Defensive operations, protect remaining colonies and facilities until help arives. Retreat is not an option","Protect last remains of the Colony","Eliminate all enemies","PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","80000","DONT_DIE",string.Empty,"0","mission_3"));
			
			Rows.Add(new PGMissionsRow("PIONEERS","CAMPAING","After Big loss","Order #27: Intercept for enemy fighters and divers, sensors detect large vessel coming in hyperspace.","eliminate all enemies","stay alive","PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","100000","PASS_LEVEL_X_TIME","120","0","mission_4"));
			
			Rows.Add(new PGMissionsRow("PIONEERS","CAMPAING","After Big boss","Order #28: Elimination mission, last attacks were just skirmishers, the real threat arrives","Save Colony","Squash All","PASS_LEVEL",string.Empty,"SCORE_AT_LEAST","1500000","NO_TOWERS",string.Empty,"0","mission_5"));
			
		}
		
		/// <summary>
		/// Reading this property is what first touches NestedPGMissions, which triggers its static
		/// initialization and so builds the table; later reads return the same object.
		/// </summary>
		public static PGMissions Instance {
			get {
				return NestedPGMissions.instance;
			}
		}
		
		/// <summary>
		/// Casts the enum to int and indexes Rows. For example, rowIds.PG_MISSION_3 has value 2 and
		/// returns the third row added. The result is null only when the caught exception occurs.
		/// </summary>
		public PGMissionsRow GetRow(PGMissions.rowIds rowID) {
			PGMissionsRow rowFound = null;
			try {
				rowFound = Rows[(int)rowID];
			}
			catch (System.Collections.Generic.KeyNotFoundException e) {
				UnityEngine.Debug.LogError(rowID + " not found: " + e.Message);
			}
			return rowFound;
		}
		
		/// <summary>
		/// Enum.Parse maps the name to its rowIds value, which then indexes Rows like the enum
		/// overload; for example, "NG_MISSION_2" parses to 6. Parse is case-sensitive here, so
		/// "ng_mission_2" throws ArgumentException, which is logged and turned into a null result.
		/// </summary>
		public PGMissionsRow GetRow (string rowString) {
			PGMissionsRow rowFound = null;
			try {
				rowFound = Rows[(int)System.Enum.Parse(typeof(rowIds), rowString)];
			}
			catch (System.ArgumentException) {
				UnityEngine.Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return rowFound;
		}
		
		/// <summary>
		/// Nested holder for the lazy singleton. The runtime runs its static initializer once,
		/// thread-safely, on first access to a static member, so the table is built on the first
		/// read of Instance and not earlier.
		/// </summary>
		private class NestedPGMissions {
			// Explicit static constructor to tell C# compiler
			// not to mark type as beforefieldinit
			static NestedPGMissions()
			{
			}
			
			internal static readonly PGMissions instance = new PGMissions();
		}
	}
}
