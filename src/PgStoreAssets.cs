/*
 * Holds only string constants: two currency item ids followed by a set of product ids. The class
 * has no fields or methods, so nothing here needs an instance, and the constants are read through
 * the class name. Const values are copied into each place that uses them at compile time, so
 * changing one takes effect only where that code is rebuilt.
 */
using UnityEngine;

public class PgStoreAssets : MonoBehaviour {
    /// <summary>
    /// Currency item ids, kept apart from the product ids below.
    /// </summary>
    public const string BUCKS_CURRENCY_ITEM_ID = "currency_bucks";
    public const string IGC_CURRENCY_ITEM_ID = "currency_IGC";

    /// <summary>
    /// Each value is an exact string key, so editing one breaks any lookup still keyed by the old
    /// text.
    /// </summary>
    public const string BASIC_MEDALS_PRODUCT_ID = "com.galredor.basic_medals";
    public const string BASIC_NUKE_SET_PRODUCT_ID = "com.galredor.basic_nukeset";
    public const string BASIC_STACK_OF_BUCKS_PRODUCT_ID = "com.galredor.bucks";
    public const string CORPORAL_MEDALS_PRODUCT_ID = "com.galredor.corporal_medals";
    public const string DOUBLE_STACK_OF_BUCKS_PRODUCT_ID = "com.galredor.double_bucks";
    public const string DOUBLE_STACK_OF_IGC_PRODUCT_ID = "com.galredor.double_igc";
    public const string DOUBLE_MONEY_PRODUCT_ID = "com.galredor.money2";
    public const string DOUBLE_MULTIPLIER_PRODUCT_ID = "com.galredor.multiplier";
    public const string DOUBLE_STACK_OF_NUKES_PRODUCT_ID = "com.galredor.doublenukes";
    public const string HUGE_PILE_OF_BUCKS_PRODUCT_ID = "com.galredor.huge_pile_of_bucks";
    public const string HUGE_PILE_OF_IGC_PRODUCT_ID = "com.galredor.huge_pile_of_igc";
    public const string HUGE_PILE_OF_NUKES_PRODUCT_ID = "com.galredor.huge_pile_of_nukes";
    public const string BASIC_STACK_OF_IGC_PRODUCT_ID = "com.galredor.igc";
    public const string LIUTENANT_MEDALS_SET_PRODUCT_ID = "om.galredor.liutenant_medals_set";
    public const string OPEN_ALL_MISSIONS_PRODUCT_ID = "com.galredor.open_missions";
    public const string PILE_OF_BUCKS_PRODUCT_ID = "com.galredor.pile_of_bucks";
    public const string PILE_OF_IGC_PRODUCT_ID = "com.galredor.pile_of_igc";
    public const string PILE_OF_NUKES_PRODUCT_ID = "com.galredor.pile_of_nukes";
    public const string START_RANDOM_SPECIALWEAPON_PRODUCT_ID = "com.galredor.start_random_specials";
    public const string STACK_OF_BUCKS_PRODUCT_ID = "com.galredor.stack_of_bucks";
    public const string STACK_OF_IGC_PRODUCT_ID = "com.galredor.stack_of_igc";
    public const string STACK_OF_NUKES_PRODUCT_ID = "com.galredor.stack_of_nukes";
    public const string WARHERO_MEDALS_PRODUCT_ID = "com.galredor.warhero_medals_set";
    public const string BOOST_WEAPON_PRODUCT_ID = "com.galredor.start_with_boost";
    public const string WORLD_IS_YOURS_PRODUCT_ID = "com.galredor.unlock";
 }
