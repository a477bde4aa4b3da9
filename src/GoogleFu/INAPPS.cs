/*
 * Holds a fixed table of in-app purchase entries as a single shared instance and looks entries up
 * by enum value or by member name. The private constructor fills Rows with one INAPPSRow per
 * product. The rowIds enum, the rowNames array and the Add calls are kept in the same order, so an
 * enum member's integer value is that row's list position. Callers reach the table only through
 * Instance, which builds it on first use, and then call one of the GetRow overloads. A name that
 * fails to parse is logged and yields null instead of an exception.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GoogleFu
{
    public sealed class INAPPS {

        /// <summary>
        /// Names for the rows in the same order as rowIds and the Add calls below, 26 entries each;
        /// a change to one of the three must be made in all of them.
        /// </summary>
        public string[] rowNames = new string[] {"STACK_OF_BUCKS","PILE_OF_BUCKS","HUGE_PILE_OF_BUCKS","DOUBLE_BUCKS","BUCKS","IGC","DOUBLE_IGC","HUGE_PILE_OF_IGC","PILE_OF_IGC","STACK_OF_IGC","LIUTENANT_MEDALS","CORPORAL_MEDALS","WARHERO_MEDALS","ROOKIE_MEDALS","PILE_OF_NUKES","BASIC_NUKE_SET","HUGE_PILE_OF_NUKES","DOUBLE_NUKE_SET","STACK_OF_NUKES","WEAPON_BOOST","WORLD_IS_YOURS","SPECIALS","OPEN_ALL_MISSIONS","DOUBLE_MULTIPLIER","DOUBLE_MONEY","ONE_LIFE_MORE"};

        /// <summary>
        /// Filled once by the constructor, but public and mutable, so any caller that adds, removes
        /// or reorders entries shifts the positions GetRow relies on.
        /// </summary>
        public List<INAPPSRow> Rows = new List<INAPPSRow>();
 		
 		/// <summary>
 		/// Private so the only instance is the one NestedINAPPS creates. Each Add passes fourteen
 		/// string cells, with true/false values written as "TRUE"/"FALSE" and numbers as digit
 		/// strings, and its position must match the rowIds member of the same name.
 		/// </summary>
 		private INAPPS() {
            // Position 0, reached by rowIds.STACK_OF_BUCKS (value 0); the last Add, position 25,
            // is reached by ONE_LIFE_MORE.
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.stack_of_bucks","stack-of-bucks","stack_of_bucks","com.galredor.stack_of_bucks","buy_40000_bucks","TRUE","TRUE","100000","40000","BUCKS","ID_SPACEBUCK","ID_BUCKS_DESC","¥ 6","7.5折"));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.pile_of_bucks","pile-of-bucks","pile_of_bucks","com.galredor.pile_of_bucks","buy_100000_bucks","TRUE","TRUE","200000","100000","BUCKS","ID_SPACEBUCK","ID_BUCKS_DESC","¥ 10","5折"));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.huge_pile_of_bucks","huge-pile-of-bucks","huge_pile_of_bucks","com.galredor.huge_pile_of_bucks","huge_pile_of_bucks","TRUE","TRUE","450000","450000","BUCKS","ID_SPACEBUCK","ID_BUCKS_DESC","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.double_bucks","double-bucks","double_bucks","com.galredor.double_bucks","double_bucks","TRUE","TRUE","50000","50000","BUCKS","ID_SPACEBUCK","ID_BUCKS_DESC","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.bucks","bucks","bucks","com.galredor.bucks","buy_10000_bucks","TRUE","TRUE","20000","10000","BUCKS","ID_SPACEBUCK","ID_BUCKS_DESC","¥ 2",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.igc","igc-set","igc_set","com.galredor.basic_igc","buy_1000_igc","TRUE","TRUE","5000","1000","IGC","ID_IGC","ID_IGC_DESC","¥ 2",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.double_igc","double-igc","double_igc","com.galredor.double_igc","double_igc","TRUE","TRUE","10000","10000","IGC","ID_IGC","ID_IGC_DESC","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.huge_pile_of_igc","huge-pile-of-igc","huge_pile_of_igc","com.galredor.huge_pile_of_igc","buy_10000_igc","TRUE","TRUE","100000","10000","IGC","ID_IGC","ID_IGC_DESC","¥ 10","5折"));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.pile_of_igc","pile-of-igc","pile_of_igc","com.galredor.pile_of_igc","pile_of_igc","TRUE","TRUE","50000","50000","IGC","ID_IGC","ID_IGC_DESC","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.stack_of_igc","stack-of-igc","stack_of_igc","com.galredor.stack_of_igc","buy_4000_igc","TRUE","TRUE","25000","4000","IGC","ID_IGC","ID_IGC_DESC","¥ 6","7.5折"));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.liutenant_medals_set","liutenant-medals","liutenant_medals","com.galredor.liutenant_medals_set","buy_20_medals","TRUE","TRUE","20","20","MEDALS","ID_MEDALS","ID_MEDALS_DESC","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.corporal_medals","corporal-medals","corporal_medals","com.galredor.corporal_medals","buy_40_medals","TRUE","TRUE","10","40","MEDALS","ID_MEDALS","ID_MEDALS_DESC","¥ 6","7.5折"));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.warhero_medals_set","warhero-medals","warhero_medals","com.galredor.warhero_medals_set","warhero_medals","TRUE","TRUE","50","50","MEDALS","ID_MEDALS","ID_MEDALS_DESC","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.rookie_medals","rookie-medals","rookie_medals","com.galredor.basic_medals","buy_10_medals","TRUE","TRUE","5","10","MEDALS","ID_MEDALS","ID_MEDALS_DESC","¥ 2",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.pileofnukes","pile-of-nukes","pile_of_nukes","com.galredor.pile_of_nukes","buy_50_nukes","TRUE","TRUE","50","50","NUKE","ID_NUKES","ID_NUKES_DESC","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.basic_nukes","basic-nukes","basic_nukes","com.galredor.basic_nukeset","buy_5_nukes","TRUE","TRUE","5","5","NUKE","ID_NUKES","ID_NUKES_DESC","¥ 1",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.hugenukepile","huge-pile-of-nukes","huge_pile_of_nukes","com.galredor.huge_pile_of_nukes","huge_pile_of_nukes","TRUE","TRUE","150","150","NUKE","ID_NUKES","ID_NUKES_DESC","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.doublenukes","double-nuke-set","double_nuke_set","com.galredor.doublenukes","double_nuke_set","TRUE","TRUE","10","10","NUKE","ID_NUKES","ID_NUKES_DESC","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.stackofnukes","stack-of-nukes","stack_of_nukes","com.galredor.stack_of_nukes","buy_20_nukes","TRUE","TRUE","20","20","NUKE","ID_NUKES","ID_NUKES_DESC","¥ 3","7.5折"));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.start_with_boost","weapon-boost","weapon_boost","com.galredor.start_with_boost","weapon_boost","TRUE","FALSE","0","0","WEAPON_BOOST","NONE","NONE","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.unlock","world-is-yours","world_is_yours","com.galredor.unlock","world_is_yours","TRUE","FALSE","0","0","WORLD_IS_YOURS","NONE","NONE","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.start_random_special","specials","specials","com.galredor.start_random_specials","specials","TRUE","FALSE","0","0","SPECIALS","NONE","NONE","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.open_missions","open-all-missions","open_all_missions","com.galredor.open_missions","open_all_missions","TRUE","FALSE","0","0","OPEN_MISSIONS","NONE","NONE","0.15 ¥",""));
            // This row and the next leave the tenth cell empty where the other rows carry a
            // category text, so code that compares that cell must expect an empty string.
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.multiplier2","double-multiplier","double_multiplier","com.galredor.multiplier","double_multiplier","TRUE","FALSE","2","2","","NONE","NONE","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.money2","double-money","double_money","com.galredor.money2","double_money","TRUE","FALSE","2","2","","NONE","NONE","0.15 ¥",""));
            Rows.Add(new INAPPSRow("com.galredor.planetdefender.onelifemore","one-life-more","one-life-more","com.galredor.onelifemore","buy_more_lifes","TRUE","TRUE","1","1","ONE_LIFE","ID_EXTRA_LIFE","ID_BUY_MORE_LIFES","¥ 1",""));
        }
    	
    	/// <summary>
    	/// Reading the nested class's field triggers its type initializer, which the runtime runs
    	/// once, so the table is built on the first read of Instance and every later read returns
    	/// the same object.
    	/// </summary>
    	public static INAPPS Instance
		{
			get
			{
				return NestedINAPPS.instance;
			}
		}
		
		/// <summary>
		/// Casts the enum to its integer and indexes Rows directly, so this depends on rowIds
		/// declaring members in the same order as the constructor's Add calls; for example
		/// PILE_OF_IGC is 8 and returns the ninth Add.
		/// </summary>
		public INAPPSRow GetRow(rowIds rowID)
		{
			INAPPSRow ret = null;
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
		/// Parses rowString against rowIds case-sensitively (two-argument Enum.Parse), then indexes
		/// as the enum overload does: "IGC" gives 5 and the sixth row, while "igc" or an unknown
		/// name throws ArgumentException, which is logged and becomes a null result. A numeric
		/// string such as "30" parses to a value with no member, and the out-of-range index throws
		/// an ArgumentException subtype that lands in the same handler.
		/// </summary>
		public INAPPSRow GetRow(string rowString)
		{
			INAPPSRow ret = null;
			try
			{
				ret = Rows[(int)(rowIds)System.Enum.Parse(typeof(rowIds), rowString)];
			}
			catch (ArgumentException)
			{
			    UnityEngine.Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return ret;
		}
		/// <summary>
		/// Holds the single instance; its field is initialized inside the type initializer, so
		/// constructing INAPPS waits until Instance first touches this class.
		/// </summary>
		private class NestedINAPPS
		{
			// Explicit static constructor to tell C# compiler
			// not to mark type as beforefieldinit
			static NestedINAPPS()
			{
			}

			internal static readonly INAPPS instance = new INAPPS();
		}
		/// <summary>
		/// Member values run 0 to 25 in declaration order and double as positions in Rows, so a new
		/// member must go at the same position as its matching Add.
		/// </summary>
		public enum rowIds
		{
			STACK_OF_BUCKS,
			PILE_OF_BUCKS,
			HUGE_PILE_OF_BUCKS,
			DOUBLE_BUCKS,
			BUCKS,
			IGC,
			DOUBLE_IGC,
			HUGE_PILE_OF_IGC,
			PILE_OF_IGC,
			STACK_OF_IGC,
			LIUTENANT_MEDALS,
			CORPORAL_MEDALS,
			WARHERO_MEDALS,
			ROOKIE_MEDALS,
			PILE_OF_NUKES,
			BASIC_NUKE_SET,
			HUGE_PILE_OF_NUKES,
			DOUBLE_NUKE_SET,
			STACK_OF_NUKES,
			WEAPON_BOOST,
			WORLD_IS_YOURS,
			SPECIALS,
			OPEN_ALL_MISSIONS,
			DOUBLE_MULTIPLIER,
			DOUBLE_MONEY,
			ONE_LIFE_MORE,
		}
	}
}
