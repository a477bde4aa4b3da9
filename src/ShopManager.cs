/*
 * Holds the shop catalogue as nested lists (faction tier, then item type, then items) and sells
 * and upgrades items against the player's bank. Awake makes sure two PlayerPrefs spend counters
 * exist and fills each item's per-level price table from ShopItemStats rows keyed by prefab name
 * and level. Lookups run faction, then type, then prefab name, and every buy, price and upgrade
 * method builds on that chain. Payment goes through ProgressManager.WithdrawFromBank. BuyItem and
 * the inventory-based UpgradeItem also add the amount to a lifetime spend total that drives Game
 * Center achievement progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleFu;

public class ShopManager : SingletonMonoBehaviour<ShopManager>
{
    /// <summary>
    /// Pairs an amount with the currency it is counted in; the price tables in prizesPerUpgrade are
    /// arrays of these.
    /// </summary>
    [Serializable]
    public class Currency
    {
        public CurrencyID currency;
        public int bank;
    }

    [Serializable]
    public class ShopList
    {
        /// <summary>
        /// Groups a tier's items by Inventory.ITEM_TYPE; lookups stop at the first group of a
        /// matching type.
        /// </summary>
        [Serializable]
        public class ShopItem
        {            
            [Serializable]
            public class Item
            {
                public string desc;
                public GameObject item;
                /// <summary>
                /// Indexed by level: entry 0 is the purchase price and entry n the cost of reaching
                /// level n. When the prefab has an UpgradeInfo, UpdateItemsData replaces the array,
                /// so values set in the inspector are overwritten.
                /// </summary>
                public Currency[] prizesPerUpgrade;
                public int currentLevel;
                public bool isConsumable; 
                /// <summary>
                /// Passed to Inventory.PushInventory whenever the item is bought or granted.
                /// </summary>
                public int maxCountInInventory = 1;
            }

            public Inventory.ITEM_TYPE itemTypes;
            public List<Item> items = new List<Item>();
        }

        /// <summary>
        /// Key matched by every faction lookup below; only the first list with a given tier is ever
        /// found.
        /// </summary>
        public MissionFaction tier;
        public List<ShopItem> items = new List<ShopItem>();
    }

    public enum CurrencyID
    {
        SPACE_BUCK,
        IGC
    }   

    /// <summary>
    /// PlayerPrefs keys for lifetime spending in each currency; TotalSpend adds into them.
    /// </summary>
    private const string TOTALSPENDIGCID = "TotalSpendIGCID";
    private const string TOTALSPENDBUCKSID = "TOTALSPENDBUCKSID";

    private float spaceBucksBank = 10000;
    public Currency[] currensiesBank;

    public List<ShopList> shopList = new List<ShopList>();

    void Awake()
    {
        // Seeds a counter with zero only when it is absent, so totals stored in earlier sessions
        // are kept.
        if (!PlayerPrefs.HasKey(TOTALSPENDIGCID))
        {
            PlayerPrefs.SetInt(TOTALSPENDIGCID, 0);
        }

        if (!PlayerPrefs.HasKey(TOTALSPENDBUCKSID))
        {
            PlayerPrefs.SetInt(TOTALSPENDBUCKSID, 0);
        }

        // Builds the price tables once; nothing in this class rebuilds them later.
        UpdateItemsData();
    }

    /// <summary>
    /// Walks every tier, type and item. Null entries and entries without a prefab are skipped, and
    /// items whose prefab has no UpgradeInfo keep their serialized prices.
    /// </summary>
    void UpdateItemsData()
    {
        foreach (ShopList shopItem in shopList)
        {
            foreach (ShopList.ShopItem items in shopItem.items)
            {
                foreach (ShopList.ShopItem.Item item in items.items)
                {
                    if (item == null || item.item == null)
                        continue;

                    UpgradeInfo upgradeInfo = item.item.GetComponent<UpgradeInfo>();
                    if (upgradeInfo != null)
                    {
                        upgradeInfo.Initialize();
                        // One price per upgrade entry, so levels 0 to upgradeCount - 1 each read
                        // one row.
                        int upgradeCount = upgradeInfo.upgrades.Length;
                        item.prizesPerUpgrade = new Currency[upgradeCount];

                        for (int i = 0; i < upgradeCount; i++)
                        {
                            item.prizesPerUpgrade[i] = new Currency();
                            // Row id is the prefab name, "_Level_" and the index; a prefab named
                            // Laser at index 2 reads "Laser_Level_2". Convert.ToInt32 gives 0 for
                            // a null string and throws on non-numeric text.
                            ShopItemStatsRow row = ShopItemStats.Instance.GetRow(upgradeInfo.gameObject.name + "_Level_" + i);
                            item.prizesPerUpgrade[i].bank = System.Convert.ToInt32(row.GetStringData("Prize"));                            

                            string rowPrize = row.GetStringData("Currency");
                            // Only text exactly equal to "IGC" selects IGC; any other value, empty
                            // included, falls back to SPACE_BUCK.
                            if (rowPrize == CurrencyID.IGC.ToString())
                            {
                                item.prizesPerUpgrade[i].currency = CurrencyID.IGC;
                            }
                            else
                            {
                                item.prizesPerUpgrade[i].currency = CurrencyID.SPACE_BUCK;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the stored item list itself for the first matching tier and the first matching type
    /// inside it, so changes by callers change the catalogue. Returns null when either is absent.
    /// </summary>
    public List<ShopList.ShopItem.Item> GetItemsGategory(MissionFaction faction, Inventory.ITEM_TYPE itemType)
    {
        foreach(ShopList shopItem in shopList)
        {
            if (shopItem.tier == faction)
            {
                foreach (ShopList.ShopItem items in shopItem.items)
                {
                    if (items.itemTypes == itemType)
                    {
                        return items.items;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Removes only the first list with this tier. The loop breaks right after RemoveAt, so the
    /// enumerator is never advanced over the changed list.
    /// </summary>
    public void RemoveShopList(MissionFaction faction)
    {
        int id = 0;

        foreach(ShopList shopItem in shopList)
        {
            if (shopItem.tier == faction)
            {
                shopList.RemoveAt(id);
                break;
            }
            id++;
        }
    }

    /// <summary>
    /// Matches the prefab GameObject's name exactly (case-sensitive); returns null when the
    /// category or name is not found.
    /// </summary>
    public ShopList.ShopItem.Item GetItemFromGategory(MissionFaction faction, Inventory.ITEM_TYPE itemType, string itemName)
    {

        List<ShopList.ShopItem.Item> items = GetItemsGategory(faction, itemType);
        if (items != null)
        {
            foreach (ShopList.ShopItem.Item item in items)
            {
                if (item != null && item.item != null && item.item.name == itemName)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first matching tier's list of groups itself, or null when no tier matches.
    /// </summary>
    public List<ShopList.ShopItem> GetFactionItems(MissionFaction faction)
    {
        foreach(ShopList shopItem in shopList)
        {
            if (shopItem.tier == faction)
            {
                return shopItem.items;
            }
        }
        return null;
    }

    /// <summary>
    /// A purchase always charges entry 0 of the price table. Returns the item on success, and null
    /// when it is missing, has no prices or cannot be paid for.
    /// </summary>
    public ShopList.ShopItem.Item BuyItem(MissionFaction faction, Inventory.ITEM_TYPE itemType, Inventory inventory, string itemName)
    {
        ShopList.ShopItem.Item item = GetItemFromGategory(faction, itemType, itemName);
        if (item != null && item.prizesPerUpgrade.Length > 0 && item.prizesPerUpgrade[0] != null)
        {
            Currency currency = item.prizesPerUpgrade[0];
            // The withdrawal result gates the rest: on false nothing is pushed into the inventory
            // and no spending is counted.
            if (ProgressManager.singleton.WithdrawFromBank(currency.currency, currency.bank))
            {
                inventory.PushInventory(itemType, item.item, item.maxCountInInventory, item.isConsumable);
                TotalSpend(item.prizesPerUpgrade[0].currency, item.prizesPerUpgrade[0].bank);
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Moves the UpgradeInfo passed in, not the catalogue prefab's, to currentLevel + 1, which must
    /// be below both MaxLevel() and the price count. At level 1 with four prices it charges
    /// prizesPerUpgrade[2] and moves to 2. The spend counters are not touched here.
    /// </summary>
    public bool UpgradeItem(MissionFaction faction, Inventory.ITEM_TYPE itemType, string itemName, UpgradeInfo upgradeInfo)
    {
        ShopList.ShopItem.Item item = GetItemFromGategory(faction, itemType, itemName);
        if (item != null && upgradeInfo != null)
        {            
            if (upgradeInfo != null)
            {
                if (upgradeInfo.currentLevel < upgradeInfo.MaxLevel() && upgradeInfo.currentLevel + 1 < item.prizesPerUpgrade.Length)
                {
                    if (ProgressManager.singleton.WithdrawFromBank(item.prizesPerUpgrade[upgradeInfo.currentLevel + 1].currency, item.prizesPerUpgrade[upgradeInfo.currentLevel + 1].bank))
                    {                        
                        upgradeInfo.currentLevel++;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Reads MaxLevel from the catalogue prefab's UpgradeInfo but stores the new level in
    /// inventoryInfo. Spending is recorded after a successful withdrawal and before the level is
    /// raised, so the index currentLevel + 1 still names the price just paid.
    /// </summary>
    public bool UpgradeItem(MissionFaction faction, Inventory.ITEM_TYPE itemType, Inventory.InventoryItem.InventoryInfo inventoryInfo)
    {
        ShopList.ShopItem.Item item = GetItemFromGategory(faction, itemType, inventoryInfo.item.name);
        if (item != null)
        {
            UpgradeInfo upgradeInfo = item.item.GetComponent<UpgradeInfo>();
            if (upgradeInfo != null)
            {
                if (inventoryInfo.currentLevel < upgradeInfo.MaxLevel() && inventoryInfo.currentLevel + 1 < item.prizesPerUpgrade.Length)
                {                    
                    if (ProgressManager.singleton.WithdrawFromBank(item.prizesPerUpgrade[inventoryInfo.currentLevel + 1].currency, item.prizesPerUpgrade[inventoryInfo.currentLevel + 1].bank))
                    {
                        TotalSpend(item.prizesPerUpgrade[inventoryInfo.currentLevel + 1].currency, item.prizesPerUpgrade[inventoryInfo.currentLevel + 1].bank);
                        inventoryInfo.currentLevel++;                        
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Adds value to the counter for that currency. When Game Center is signed in, it reports three
    /// achievements, each as the total divided by that row's _MAXVALUE times 100, so 250 spent
    /// against 1000 reports 25. Counters grow even while signed out, so later reports include that
    /// spending.
    /// </summary>
    void TotalSpend(CurrencyID id, int value)
    {
        if (id == CurrencyID.IGC)
        {
            int totalSpent = PlayerPrefs.GetInt(TOTALSPENDIGCID);
            totalSpent += value;
            PlayerPrefs.SetInt(TOTALSPENDIGCID, totalSpent);
            AchievementIDRow row = GoogleFu.AchievementID.Instance.GetRow(AchievementID.rowIds.Justpennies);
            AchievementIDRow row1 = GoogleFu.AchievementID.Instance.GetRow(AchievementID.rowIds.BigSpender);
            AchievementIDRow row2 = GoogleFu.AchievementID.Instance.GetRow(AchievementID.rowIds.GoldMember);
            if (GameCenter.Instance.IsUserAuthenticated())
            {
                GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(AchievementID.rowIds.Justpennies), (float)totalSpent / row._MAXVALUE * 100f);
                GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(AchievementID.rowIds.BigSpender), (float)totalSpent / row1._MAXVALUE * 100f);
                GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(AchievementID.rowIds.GoldMember), (float)totalSpent / row2._MAXVALUE * 100f);
            }
        }
        else if(id == CurrencyID.SPACE_BUCK)
        {
            int totalSpent = PlayerPrefs.GetInt(TOTALSPENDBUCKSID);
            totalSpent += value;
            PlayerPrefs.SetInt(TOTALSPENDBUCKSID, totalSpent);
            AchievementIDRow row = GoogleFu.AchievementID.Instance.GetRow(AchievementID.rowIds.Newgadgets);
            AchievementIDRow row1 = GoogleFu.AchievementID.Instance.GetRow(AchievementID.rowIds.NoSalary);
            AchievementIDRow row2 = GoogleFu.AchievementID.Instance.GetRow(AchievementID.rowIds.Morenisation);
            if (GameCenter.Instance.IsUserAuthenticated())
            {
                GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(AchievementID.rowIds.Newgadgets), (float)totalSpent / row._MAXVALUE * 100f);
                GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(AchievementID.rowIds.NoSalary), (float)totalSpent / row1._MAXVALUE * 100f);
                GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(AchievementID.rowIds.Morenisation), (float)totalSpent / row2._MAXVALUE * 100f);
            }
        }
    }

    /// <summary>
    /// Returns the price of reaching level, with level 0 giving the purchase price. Returns null
    /// when the item is missing, has no UpgradeInfo, level exceeds MaxLevel() or lies past the
    /// price table. The stored Currency object is returned, not a copy.
    /// </summary>
    public ShopManager.Currency GetItemPrize(MissionFaction faction, Inventory.ITEM_TYPE itemType, string itemName, int level)
    {
        ShopList.ShopItem.Item item = GetItemFromGategory(faction, itemType, itemName);
        if (item != null)
        {
            UpgradeInfo upgradeInfo = item.item.GetComponent<UpgradeInfo>();
            if (upgradeInfo != null && level <= upgradeInfo.MaxLevel())
            {
                if (level < item.prizesPerUpgrade.Length)
                {
                    return item.prizesPerUpgrade[level];
                }
                else
                    return null;
            }
        }
        return null;
    }

    /// <summary>
    /// Prices the next level through GetItemPrize, so its checks apply. After a successful
    /// withdrawal it raises inventoryInfo's level and copies it onto go's UpgradeInfo, which go
    /// must then carry. No spending is recorded here.
    /// </summary>
    public bool BuyUpgrade(MissionFaction faction, Inventory.ITEM_TYPE itemType, Inventory.InventoryItem.InventoryInfo inventoryInfo, GameObject go)
    {
        if (inventoryInfo == null)
            return false;

        ShopManager.Currency prize = GetItemPrize(faction, itemType, inventoryInfo.item.name, inventoryInfo.currentLevel + 1);        
        if (prize != null)
        {
            if (ProgressManager.singleton.WithdrawFromBank(prize.currency, prize.bank))
            {
                inventoryInfo.currentLevel++;
                if (go != null)
                {
                    go.GetComponent<UpgradeInfo>().currentLevel = inventoryInfo.currentLevel;
                }
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Pushes every PLANETARY_GUARD item of every item type into the inventory and sets each one's
    /// level to 4, without checking prices or withdrawing anything. Relies on GetItem finding the
    /// entry that was just pushed.
    /// </summary>
    public void AddAllProductsToPlayer(Inventory inventory)
    {
        foreach (Inventory.ITEM_TYPE itemType in (Inventory.ITEM_TYPE[])Enum.GetValues(typeof(Inventory.ITEM_TYPE)))
        {
            List<ShopList.ShopItem.Item> items = GetItemsGategory(MissionFaction.PLANETARY_GUARD, itemType);
            if (items != null)
            {              
                foreach (ShopList.ShopItem.Item item in items)
                {                        
                    inventory.PushInventory(itemType, item.item, item.maxCountInInventory, item.isConsumable);
                    Inventory.InventoryItem.InventoryInfo info = inventory.GetItem(itemType, item.item.name);
                    info.currentLevel = 4;                        
                }            
            }
        }
        
    }

}
