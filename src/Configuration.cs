/*
 * Holds the store, leaderboard and achievement identifiers shared across the game, plus lookups
 * over the product list. ProductIdentifiers and the PRODUCTID enum run in parallel: an
 * identifier's array index is its enum value. IdentifierToID converts by position, and
 * IsProductConsumable treats the nineteen entries before OPEN_ALL_MISSIONS as consumable.
 * ConsumambleType classifies by substring instead. Everything is static.
 */
using GoogleFu;
using UnityEngine.SocialPlatforms;
using UnityEngine;
public static class Configuration
{
	/// <summary>
	/// GameCenter.ReportScore posts scores against this value, so it stays empty until something
	/// assigns a board ID.
	/// </summary>
	public static string LeaderBoardID = string.Empty;
	public static string AchievementID = string.Empty;
	/// <summary>
	/// Order matters: index i must name the product whose PRODUCTID value is i, e.g. index 10 is
	/// basic_nukes for BASIC_NUKE_SET. Inserting or reordering an entry shifts every later mapping.
	/// </summary>
	public static string [] ProductIdentifiers = { 
							"com.galredor.planetdefender.bucks", 
							"com.galredor.planetdefender.double_bucks",
							"com.galredor.planetdefender.stack_of_bucks",
							"com.galredor.planetdefender.pile_of_bucks",
							"com.galredor.planetdefender.huge_pile_of_bucks",
							"com.galredor.planetdefender.igc",
							"com.galredor.planetdefender.double_igc",
							"com.galredor.planetdefender.stack_of_igc",
							"com.galredor.planetdefender.pile_of_igc",
							"com.galredor.planetdefender.huge_pile_of_igc",
							"com.galredor.planetdefender.basic_nukes",
							"com.galredor.planetdefender.doublenukes",
							"com.galredor.planetdefender.stackofnukes",
							"com.galredor.planetdefender.pileofnukes",
							"com.galredor.planetdefender.hugenukepile",
							"com.galredor.planetdefender.rookie_medals",
							"com.galredor.planetdefender.corporal_medals",
							"com.galredor.planetdefender.liutenant_medals_set",
							"com.galredor.planetdefender.warhero_medals_set",
							"com.galredor.planetdefender.open_missions",
							"com.galredor.planetdefender.unlock",
							"com.galredor.planetdefender.start_random_special",
							"com.galredor.planetdefender.start_with_boost",
							"com.galredor.planetdefender.multiplier2",
							"com.galredor.planetdefender.money2",
    };
	public static string Version = "1.0.0";
	public static string documentationURL = "http://www.cybeno.com/ios-sdk-unity/";
	
	public class LEADERBOARDID {
		public const string PG_BONUS = "PG.Bonus.";
		public const string PG_CAMPAIGN = "PG.Campaign.Mission";
	}
	
	public enum PRODUCTID {
		NONE = -1,
		BUCKS, 			DOUBLE_BUCKS,		STACK_OF_BUCKS,		PILE_OF_BUCKS,		HUGE_PILE_OF_BUCKS,		
		IGC, 			DOUBLE_IGC,			STACK_OF_IGC,		PILE_OF_IGC, 		HUGE_PILE_OF_IGC,		
		BASIC_NUKE_SET, DOUBLE_NUKE_SET, 	STACK_OF_NUKES,		PILE_OF_NUKES,		HUGE_PILE_OF_NUKES, 	
		BASIC_MEDALS,	DOUBLE_BASIC_MEDALS,LIUTENANT_MEDALS,	WARHERO_MEDALS,  
		OPEN_ALL_MISSIONS,	WORLD_IS_YOURS, RANDOM_SPECIAL ,	START_WITH_RANDOM_BOOST, DOUBLE_MULTIPLIER,	
		DOUBLE_MONEY
	};
	
	public enum PRODUCT_TYPE {
		CONSUMABLE = 0,
		NON_CONSUMABLE = 20
	}
	
	
	/// <summary>
	/// Searches for an exact match over indices 0 to 18 only, so the medals identifiers (15 to 18)
	/// return true, while open_missions (19) and unknown strings return false. A null productID
	/// throws on CompareTo.
	/// </summary>
	public static bool IsProductConsumable(string productID) {
	    for (int i = 0; i < (int)PRODUCTID.OPEN_ALL_MISSIONS; i++) {
    	    if (productID.CompareTo(ProductIdentifiers[i]) == 0) {
        	    return true;
        	}
        	
        }
        
        return false;
	}
		
	/// <summary>
	/// Checks the substrings case-sensitively in the order igc, bucks, nuke, medals. So double_igc
	/// yields IGC, hugenukepile yields NUKE, and unlock yields null, which callers must handle.
	/// </summary>
	public static string ConsumambleType(string productID) {
		if (productID.Contains("igc"))		return "IGC";
		if (productID.Contains("bucks"))	return "BUCKS";
		if (productID.Contains("nuke"))		return "NUKE";
		if (productID.Contains("medals"))	return "MEDALS";
		return null;
	}
	
	/// <summary>
	/// Returns the enum value equal to the matched index, e.g. money2 at index 24 gives
	/// DOUBLE_MONEY. No match gives NONE, which is -1.
	/// </summary>
	public static PRODUCTID IdentifierToID(string productName) {
		for (int i = 0; i < ProductIdentifiers.Length; i++) {
            if (productName.CompareTo(ProductIdentifiers[i]) == 0) {
		        return (PRODUCTID)i;
            }
        }
        
		return PRODUCTID.NONE;
	}
	
	public static class Achievement {
		public const string KEEN_EYE = "PG.Achievement.Keeneye";
		public const string BULLET_SWARM = "PG.Achievement.Bulletswarm";
		public const string FIRST_BLOOD = "PG.Achievement.FirstBlood";
		
		public const string BUG_STOMPER = "PG.Achievement.Bugstomper";
		public const string SWATTER = "PG.Achievement.Swatter";
		public const string EXTERMINATOR = "PG.Achievement.Exterminator";
		
		public const string MASTER_BREWER = "PG.Achievement.Masterbrewer";
		public const string STEADY_HAND = "PG.Achievement.Steadyhand";
		
		public const string JUST_BROOMING = "PG.Achievement.Justbrooming";
		public const string COULD_USE_VACUUM = "PG.Achievement.Couldusevacuum";
		public const string QUITE_MESSY = "PG.Achievement.Quitemessy";
		
		public const string TRIBUTE = "PG.Achievement.Tribute";
		public const string GOOD_WORK = "PG.Achievement.Goodwork";
		public const string NATIONAL_HERO = "PG.Achievement.Nationalhero";
		public const string MEDAL_HOARDER = "PG.Achievement.Medalhoarder";
		
		public const string FIRST_BOSS = "PG.Achievement.Firstboss";
		public const string SECOND_BOSS = "PG.Achievement.Secondboss";
		public const string THIRD_BOSS = "PG.Achievement.Thirdboss";
		public const string FINAL_BOSS = "PG.Achievement.Finalboss";
		
		public const string NO_HITS = "PG.Achievement.Nohits";
		public const string NO_DAMAGE_TO_COLONY = "PG.Achievement.Colonydamage";
		public const string NO_DAMAGE_TO_GENERATOR = "PG.Achievement.Generatordamage";
	}
}
