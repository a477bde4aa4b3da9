/*
 * Shop and equip window for buildable defences in the main menu. On enable it hooks the three slot
 * equip buttons, refreshes their icons, and, once the base window raises OnPopulation, selects the
 * button for the first filled slot. Equipping a slot writes the inventory prefab of the item on
 * show into playerShip.buildables and saves the ship; an item already in another slot trades
 * places with the target slot's item instead of appearing twice. ShowItem swaps the model on the
 * display point for an owned copy or an unowned ghost, then refreshes price, description and stats
 * labels. A successful buy places the bought item in the first empty slot from selectedSlot
 * onward.
 */
using UnityEngine;

public class DefenceSelection : PartSelectionWindow
{
    [System.Serializable]
    public class EquipSlotInfo
    {
        public UIButton slotEquipButton;
        public UISprite slotIcon;
    }
    
    /// <summary>
    /// Slot a successful buy tries first; BuyWasSuccessfull moves it to the first empty slot at or
    /// after this one.
    /// </summary>
    public int selectedSlot;


    public EquipSlotInfo slotOneInfo;
    public EquipSlotInfo slotTwoInfo;
    public EquipSlotInfo slotThreeInfo;

    protected override void OnEnable()
    {
        base.OnEnable();

        // These subscriptions are removed again in OnDisable, so each enable adds them once.
        UIEventListener.Get(slotOneInfo.slotEquipButton.gameObject).onClick += EquipSlotToSlotOne;
        UIEventListener.Get(slotTwoInfo.slotEquipButton.gameObject).onClick += EquipSlotToSlotTwo;
        UIEventListener.Get(slotThreeInfo.slotEquipButton.gameObject).onClick += EquipSlotToSlotThree;

        UpdateSlotIcon(0);
        UpdateSlotIcon(1);
        UpdateSlotIcon(2);

        OnPopulation += SelectButton;
    }

    void SelectButton()
    {
        if (SessionManager.Instance != null && SessionManager.Instance.PlayerShip != null)
        {
            PlayerShip playerShip = SessionManager.Instance.PlayerShip;

            // Slot 0 wins, then 1, then 2; with all three empty no button is selected here.
            if (playerShip.buildables[0] != null)
            {
                SelectItemButtonByName(playerShip.buildables[0].name);
            }
            else if (playerShip.buildables[1] != null)
            {
                SelectItemButtonByName(playerShip.buildables[1].name);
            }
            else if (playerShip.buildables[2] != null)
            {
                SelectItemButtonByName(playerShip.buildables[2].name);
            }
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        UIEventListener.Get(slotOneInfo.slotEquipButton.gameObject).onClick -= EquipSlotToSlotOne;
        UIEventListener.Get(slotTwoInfo.slotEquipButton.gameObject).onClick -= EquipSlotToSlotTwo;
        UIEventListener.Get(slotThreeInfo.slotEquipButton.gameObject).onClick -= EquipSlotToSlotThree;
    }

    /// <summary>
    /// E.g. slots [Laser, Mine, empty] with Mine on show: Mine is found in slot 1, slot 1 takes
    /// Laser and slot 0 takes Mine, giving [Mine, Laser, empty].
    /// </summary>
    void EquipSlotToSlotOne(GameObject button)
    {
        PlayerShip playerShip = SessionManager.Instance.PlayerShip;

        var itemInInventory = GetBuildableFromInventory();

        // An item not in the inventory changes nothing, and only the icon refresh runs.
        if (itemInInventory != null)
        {
            int existingBuildable = HasBuildableSelected(itemInInventory.name);

            if (existingBuildable != -1) //if the item that we want to equip has already been selected we switch between slots
            {
                playerShip.buildables[existingBuildable] = playerShip.buildables[0];
                UpdateSlotIcon(existingBuildable);
            }

            playerShip.buildables[0] = itemInInventory;
            playerShip.Save();
        }

        UpdateSlotIcon(0);
    }

    /// <summary>
    /// Returns the first slot whose item has the given name, or -1 when no slot matches.
    /// </summary>
    int HasBuildableSelected(string name)
    {
        PlayerShip playerShip = SessionManager.Instance.PlayerShip;

        for (int i = 0; i < playerShip.buildables.Length; i++)
        {
            if (playerShip.buildables[i] != null && playerShip.buildables[i].name.CompareTo(name) == 0)    //if the new item has the same name a currently selected item we return its slot
                return i;
        }


        return -1;
    }

    /// <summary>
    /// Same swap as for slot one, aimed at slot 1.
    /// </summary>
    void EquipSlotToSlotTwo(GameObject button)
    {
        PlayerShip playerShip = SessionManager.Instance.PlayerShip;

        var itemInInventory = GetBuildableFromInventory();

        if (itemInInventory != null)
        {
            int existingBuildable = HasBuildableSelected(itemInInventory.name);

            if (existingBuildable != -1) //if the item that we want to equip has already been selected we switch between slots
            {
                playerShip.buildables[existingBuildable] = playerShip.buildables[1];
                UpdateSlotIcon(existingBuildable);
            }

            playerShip.buildables[1] = itemInInventory;
            playerShip.Save();
        }

        UpdateSlotIcon(1);
    }

    /// <summary>
    /// Same swap as for slot one, aimed at slot 2.
    /// </summary>
    void EquipSlotToSlotThree(GameObject button)
    {
        PlayerShip playerShip = SessionManager.Instance.PlayerShip;

        var itemInInventory = GetBuildableFromInventory();

        if (itemInInventory != null)
        {
            int existingBuildable = HasBuildableSelected(itemInInventory.name);

            if (existingBuildable != -1) //if the item that we want to equip has already been selected we switch between slots
            {
                playerShip.buildables[existingBuildable] = playerShip.buildables[2];
                UpdateSlotIcon(existingBuildable);
            }

            playerShip.buildables[2] = itemInInventory;
            playerShip.Save();
        }

        UpdateSlotIcon(2);
    }

    private void UpdateSlotIcon(int slotID)
    {
        PlayerShip playerShip = SessionManager.Instance.PlayerShip;

        // An empty slot hides its icon; a filled slot shows the sprite "Icon_" plus the item name,
        // the naming BuildDefenceButton also uses.
        if (playerShip.buildables[slotID] == null)
        {
            if (slotID == 0)
            {
                slotOneInfo.slotIcon.cachedGameObject.SetActive(false);
            }
            else if (slotID == 1)
            {
                slotTwoInfo.slotIcon.cachedGameObject.SetActive(false);
            }
            else if (slotID == 2)
            {
                slotThreeInfo.slotIcon.cachedGameObject.SetActive(false);
            }

            return;
        }

        if (slotID == 0)
        {
            slotOneInfo.slotIcon.cachedGameObject.SetActive(true);
            slotOneInfo.slotIcon.spriteName = "Icon_" + playerShip.buildables[slotID].name;
        }
        else if (slotID == 1)
        {
            slotTwoInfo.slotIcon.cachedGameObject.SetActive(true);
            slotTwoInfo.slotIcon.spriteName = "Icon_" + playerShip.buildables[slotID].name;
        }
        else if (slotID == 2)
        {
            slotThreeInfo.slotIcon.cachedGameObject.SetActive(true);
            slotThreeInfo.slotIcon.spriteName = "Icon_" + playerShip.buildables[slotID].name;
        }
    }

    /// <summary>
    /// Looks up the inventory entry named after the model on show and returns its prefab, or null
    /// when that defence is not owned.
    /// </summary>
    GameObject GetBuildableFromInventory()
    {
        PlayerShip playerShip = SessionManager.Instance.PlayerShip;
        Inventory inventory = playerShip.GetInventory();
        Inventory.InventoryItem.InventoryInfo itemInfo = inventory.GetItem(Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, currentItemToShow.name);

        if (itemInfo != null)
            return itemInfo.item;

        return null;
    }

    protected override void SetPartLocation()
    {
        // Display point comes from the main menu camera's DEFENCES target; with nothing on show
        // yet, the first item button is selected.
        selectedPartSlot = MainMenuCamera.Instance.GetConfig(MainMenuCamera.TargetPoint.DEFENCES).targetTransform;

        if (currentItemToShow == null)
        {
            SelectItemButtonByIndex(0);
        }
    }

    protected override void BuyWasSuccessfull(ShopManager.ShopList.ShopItem.Item shopItem)
    {
        PlayerShip playerShip = SessionManager.Instance.PlayerShip;

        // Owned models use material 1, while ShowItem gives unowned ghosts material 0.
        currentItemToShow.BroadcastMessage("ChangeMaterialTo", 1, SendMessageOptions.DontRequireReceiver);

        Inventory inventory = playerShip.GetInventory();
        Inventory.InventoryItem.InventoryInfo itemInfo = inventory.GetItem(partCategory, currentItemToShow.name);

        if (itemInfo != null)
        {
            // Searches from selectedSlot upward for an empty slot; e.g. selectedSlot 0 with
            // [Laser, empty, empty] writes to slot 1. If every slot is filled, selectedSlot is
            // unchanged and its item is replaced.
            for (int i = selectedSlot; i < playerShip.buildables.Length; i++)
            {
                if (playerShip.buildables[i] == null)
                {
                    selectedSlot = i;
                    break;
                }
            }

            playerShip.buildables[selectedSlot] = itemInfo.item;

            UpdateSlotIcon(selectedSlot);
        }

        UpdateBankLabels();
        UpdateBuyButton(true);

        // After a first purchase the price shown is the next upgrade price prizesPerUpgrade[1],
        // and the stats fill as owned at level 0.
        UpdatePartCostLabel(shopItem.prizesPerUpgrade[1]);

        StartCoroutine(UpdateInfoLabels(shopItem.item.GetComponent<UpgradeInfo>(), 0, true));
    }

    public override void ShowItem(GameObject partButton)
    {
        // Clicks are ignored while showClickTimer is above zero; each accepted click sets it to
        // showClickThreshold.
        if (showClickTimer > 0)
            return;

        showClickTimer = showClickThreshold;

        PlayerShip playerShip = SessionManager.Instance.PlayerShip;
        Inventory inventory = playerShip.GetInventory();

        if (selectedPartSlot != null)
        {
            Inventory.InventoryItem.InventoryInfo itemInfo = inventory.GetItem(partCategory, partButton.name);

            ShopManager.ShopList.ShopItem.Item shopItem = ShopManager.singleton.GetItemFromGategory(MissionFaction.PLANETARY_GUARD, partCategory, partButton.name);

            // Default price is the first entry; owned items below the last level switch to the
            // next level's price.
            ShopManager.Currency currentPartCost = shopItem.prizesPerUpgrade[0];

            //This removes the previous item in the show room
            if (selectedPartSlot.childCount > 0)
            {
                // The display point's current child is taken as the model on show, replacing the
                // stored reference.
                currentItemToShow = selectedPartSlot.GetChild(0).gameObject;

                MeshRenderer[] meshRenderes = currentItemToShow.GetComponentsInChildren<MeshRenderer>();

                Inventory.InventoryItem.InventoryInfo itemInListInfo = inventory.GetItem(partCategory, currentItemToShow.name);

                if (meshRenderes != null && meshRenderes.Length > 0)
                {
                    foreach (MeshRenderer mRend in meshRenderes)
                    {
                        foreach (Material mat in mRend.materials)
                        {
                            // For a shown model that is not in the inventory, each material not
                            // named lightshaft triggers an UpdateFreeSlot call with the clicked
                            // button's name and the shop prefab.
                            if (!mat.name.Contains("lightshaft") && itemInListInfo == null)
                            {
                                inventory.UpdateFreeSlot(partCategory, partButton.name, shopItem.item);
                            }
                        }
                    }
                }
            }

            //If the item is in the inventory
            if (itemInfo != null)
            {
                // Owned items are created through the inventory and named after the button, so
                // later name lookups find them, then start ten units in front of the display point
                // before PartMoveToParent brings them in.
                GameObject partToInstantiate = inventory.CreateItem(partCategory, partButton.name);
                partToInstantiate.name = partButton.name;
                partToInstantiate.transform.position = selectedPartSlot.position + selectedPartSlot.forward * 10;

                PartMoveToParent nextPartToShowMoveComp = partToInstantiate.AddComponent<PartMoveToParent>();
                nextPartToShowMoveComp.StartMoving(selectedPartSlot);

                partToInstantiate.transform.localRotation = Quaternion.identity;

                if (currentItemToShow)
                {
                    PartMoveToParent comp = currentItemToShow.GetComponent<PartMoveToParent>();

                    if (comp != null)
                    {
                        comp.StopMoving();
                    }

                    // Unparenting stops the old model from counting as the display point's child,
                    // and PartRemoveAndDestroy sends it out toward the spot ten units ahead.
                    currentItemToShow.transform.parent = null;
                    PartRemoveAndDestroy previousPartRemover = currentItemToShow.AddComponent<PartRemoveAndDestroy>();
                    previousPartRemover.StartRemove(currentItemToShow.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10);
                }

                currentItemToShow = partToInstantiate;

                // E.g. an owned item at level 2 with five prices shows prizesPerUpgrade[3]; at the
                // last level the first price stays.
                if (itemInfo.currentLevel + 1 < shopItem.prizesPerUpgrade.Length)
                {
                    currentPartCost = shopItem.prizesPerUpgrade[itemInfo.currentLevel + 1];
                }

                UpdateBuyButton(true);
            }
            else //else just spawn the item without it being car of in the inventory
            {
                GameObject ghostItem = (GameObject)Instantiate(shopItem.item);
                ghostItem.name = shopItem.item.name;
                // Unowned ghosts arrive from ten units above the display point with material 0;
                // UpdateBuyButton gets false here and true for owned items.
                ghostItem.transform.position = selectedPartSlot.position + selectedPartSlot.up * 10;
                ghostItem.transform.rotation = selectedPartSlot.rotation;

                ghostItem.BroadcastMessage("ChangeMaterialTo", 0, SendMessageOptions.DontRequireReceiver);

                PartMoveToParent nextPartToShowMoveComp = ghostItem.AddComponent<PartMoveToParent>();
                nextPartToShowMoveComp.StartMoving(selectedPartSlot);

                if (currentItemToShow)
                {
                    PartMoveToParent comp = currentItemToShow.GetComponent<PartMoveToParent>();

                    if (comp != null)
                    {
                        comp.StopMoving();
                    }

                    currentItemToShow.transform.parent = null;
                    PartRemoveAndDestroy previousPartRemover = currentItemToShow.AddComponent<PartRemoveAndDestroy>();
                    previousPartRemover.StartRemove(currentItemToShow.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10);
                }

                currentItemToShow = ghostItem;
                UpdateBuyButton(false);
            }

            // Level 4 or higher passes null, so no price is shown.
            if (itemInfo != null && itemInfo.currentLevel >= 4)
            {
                UpdatePartCostLabel(null);
            }
            else
            {
                UpdatePartCostLabel(currentPartCost);
            }

            // Unowned items show level "1", owned ones their currentLevel as stored.
            UpdateDescLabels(shopItem.item.name, shopItem.desc, itemInfo != null ? itemInfo.currentLevel.ToString() : "1");

            // Stopping by name reaches only fills started by name; one started from an IEnumerator
            // stops itself once the next fill starts, so an earlier item's stats do not overwrite
            // this one.
            StopCoroutine("UpdateInfoLabels");

            // Stats come from the owned prefab's UpgradeInfo at its current level, or from the
            // shop prefab at level 0 when the item is unowned; the last argument says which case
            // applies.
            UpgradeInfo itemInfoToUse = itemInfo != null ? itemInfo.item.GetComponent<UpgradeInfo>() : shopItem.item.GetComponent<UpgradeInfo>();

            StartCoroutine(UpdateInfoLabels(itemInfoToUse, itemInfo != null ? itemInfo.currentLevel : 0, itemInfo != null));
        }
    }

}
