/*
 * Shows shop parts on the player's ship as the base class's selection changes. On enable it
 * subscribes ShowItem, and once the buttons exist, WaitForChild finds the category's slot and
 * selects the button named like the part already in it. ShowItem swaps animated part objects: an
 * owned choice is instantiated and moved into the slot as the new owned item, while an unowned one
 * is flown in beside it as a preview. The buy and upgrade overrides then promote the preview or
 * refresh levels, and UpdateInfoLabels fills the current and next stats columns over several
 * frames. TryToCancelPart puts the owned part back and drops the preview on disable, pause or
 * quit.
 */
using UnityEngine;
using System.Collections;

public class PartSelectionWindow : PartSelectionBase
{
    /// <summary>
    /// Ship slot, or the defences camera target, whose first child is the part in use.
    /// </summary>
    protected Transform selectedPartSlot;
    /// <summary>
    /// Unowned part being previewed; null when nothing is on preview.
    /// </summary>
    protected GameObject currentItemToShow = null;
    /// <summary>
    /// Part object sitting in, or moving into, the slot.
    /// </summary>
    protected GameObject ownedItem = null;
    protected bool savingAllowed = false;
    /// <summary>
    /// Counts the stats fills started; a fill stops once a newer one has started.
    /// </summary>
    private int infoLabelsFill = 0;

    /// <summary>
    /// Handlers are added before base.OnEnable starts populating, so TryToGetSelection is
    /// subscribed when OnPopulation fires.
    /// </summary>
    protected override void OnEnable()
    {
        if( tweener )
        {
        }

        OnPopulation += TryToGetSelection;
        OnPartSelectionChange += ShowItem;
        OnSuccessfullUpgrade += Upgraded;
        base.OnEnable();
    }

    private void AllowSaving( UITweener tween )
    {
        savingAllowed = true;
    }

    /// <summary>
    /// Removes itself so it runs once per enable, then locates the slot and the starting selection.
    /// </summary>
    private void TryToGetSelection()
    {
        OnPopulation -= TryToGetSelection;

        SetPartLocation();
    }

    private void Upgraded( ShopManager.Currency currency )
    {
    }

    /// <summary>
    /// Destroys the part owned so far, then promotes the preview; material 1 replaces the preview's
    /// material 0 set in ShowItem. The cost shown becomes the level 1 upgrade price, and the stats
    /// show level 0 as owned.
    /// </summary>
    protected override void BuyWasSuccessfull( ShopManager.ShopList.ShopItem.Item shopItem )
    {
        if( ownedItem != null )
        {
            Destroy( ownedItem );
        }
        // The previewed part becomes the owned one and is attached to the slot; nothing is left on
        // preview, so showing the next part does not remove it.
        ownedItem = currentItemToShow;
        currentItemToShow.transform.parent = selectedPartSlot;
        currentItemToShow.BroadcastMessage( "ChangeMaterialTo", 1, SendMessageOptions.DontRequireReceiver );
        currentItemToShow = null;
        // The slot refresh and save wait for the end of the frame, so the reparenting above is
        // already in place.
        StartCoroutine( WaitForFrameUpdateSlots() );
        UpdateBankLabels();
        UpdatePartCostLabel( shopItem.prizesPerUpgrade[1] );
        UpdateBuyButton( true );

        StartCoroutine( UpdateInfoLabels( ownedItem.GetComponent<UpgradeInfo>(), 0, true ) );
    }

    private IEnumerator WaitForFrameUpdateSlots()
    {
        yield return new WaitForEndOfFrame();
        SessionManager.Instance.PlayerShip.UpdateSlots();
        SessionManager.Instance.PlayerShip.Save();
    }

    /// <summary>
    /// The base class destroys the buttons first; then the shown parts are reset and the handlers
    /// added per enable are removed.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();

        savingAllowed = false;
        TryToCancelPart();

        OnPartSelectionChange -= ShowItem;
        OnSuccessfullUpgrade -= Upgraded;
    }

    private void OnApplicationPause( bool pauseStatus )
    {
        TryToCancelPart();
    }

    private void OnApplicationQuit()
    {
        TryToCancelPart();
    }

    /// <summary>
    /// Restores the slot to its owned part: an owned part away from the slot origin has its movers
    /// stopped and is snapped back. Then a preview with a different name is destroyed; otherwise
    /// only the preview reference is dropped.
    /// </summary>
    private void TryToCancelPart()
    {
        //It was showing something don't show it any more
        if( ownedItem != null && ownedItem.transform.localPosition != Vector3.zero )
        {
            PartMoveToParent moveAway = ownedItem.GetComponent<PartMoveToParent>();
            if( moveAway != null )
            {
                moveAway.StopMoving();
            }

            PartRemoveAndDestroy removeToDestroy = ownedItem.GetComponent<PartRemoveAndDestroy>();
            if( removeToDestroy != null )
            {
                removeToDestroy.StopRemove();
            }

            ownedItem.transform.localPosition = Vector3.zero;
        }

        //If we were showing a part but is different to the owned one destroy it
        if( ownedItem != null && currentItemToShow != null && currentItemToShow.name.CompareTo( ownedItem.name ) != 0 )
        {
            Destroy( currentItemToShow );
        }
        else
        {
            currentItemToShow = null;
        }
    }

    protected override void SetPartLocation()
    {
        StartCoroutine( WaitForChild() );
    }

    /// <summary>
    /// Polls once a frame until the category's slot is found and holds a part, then makes the
    /// button named after that part the candidate.
    /// </summary>
    private IEnumerator WaitForChild()
    {
        while (selectedPartSlot == null || selectedPartSlot.childCount <= 0)
        {
            PlayerShip slots = SessionManager.Instance.PlayerShip;
            switch (partCategory)
            {
                case Inventory.ITEM_TYPE.ARMOR:
                    selectedPartSlot = slots.partSlots.armorSlot;
                    break;
                case Inventory.ITEM_TYPE.ENGINE:
                    selectedPartSlot = slots.partSlots.engineSlot;
                    break;
                case Inventory.ITEM_TYPE.HULL:
                    selectedPartSlot = slots.partSlots.hullSlot;
                    break;
                case Inventory.ITEM_TYPE.MAIN_WEAPON:
                    selectedPartSlot = slots.partSlots.mainWeaponSlot;
                    break;
                // Defences use the main menu camera's defences target instead of a ship slot.
                case Inventory.ITEM_TYPE.BUILDABLE_DEFENCE:
                    selectedPartSlot = MainMenuCamera.Instance.GetConfig( MainMenuCamera.TargetPoint.DEFENCES ).targetTransform;
                    break;

            }
            yield return null;
        }

        SelectItemButtonByName(selectedPartSlot.GetChild(0).name);
    }

    /// <summary>
    /// Changes the displayed part for the chosen button, whose name is the item name. An owned
    /// choice is flown into the slot as the new owned part while the previous owned part and any
    /// preview are removed; an unowned choice is previewed while the owned part moves aside.
    /// Incoming parts start 10 units along the slot's forward axis. Nothing happens until
    /// selectedPartSlot is known.
    /// </summary>
    public virtual void ShowItem(GameObject partButton)
    {
        PlayerShip playerShip = SessionManager.Instance.PlayerShip;
        Inventory inventory = playerShip.GetInventory();
        if( selectedPartSlot != null )
        {
            if( selectedPartSlot.childCount > 0 )
            {
                // The slot's first child is taken as the owned part.
                ownedItem = selectedPartSlot.GetChild( 0 ).gameObject;
            }

            Inventory.InventoryItem.InventoryInfo iinfo = inventory.GetItem(partCategory, partButton.name);
            ShopManager.ShopList.ShopItem.Item sitem = ShopManager.singleton.GetItemFromGategory(MissionFaction.PLANETARY_GUARD, partCategory, partButton.name);

            ShopManager.Currency currency = null;
            if (iinfo != null)
            {
                GameObject ownedPart = inventory.CreateItem(partCategory, partButton.name);
                ownedPart.name = partButton.name;
                ownedPart.transform.position = selectedPartSlot.position + selectedPartSlot.forward * 10.0f;

                PartMoveToParent moveIn = ownedPart.AddComponent<PartMoveToParent>();
                moveIn.StartMoving( selectedPartSlot );
                // Slots are updated and saved when the part reaches the slot.
                moveIn.OnMoveToParentEndedDelegate += UpdatePlayerSlots;
                ownedPart.transform.localRotation = Quaternion.identity;

                if( ownedItem != null )
                {
                    // Detached so it no longer counts as the slot's part while it moves out.
                    ownedItem.transform.parent = null;
                    PartRemoveAndDestroy moveOut = ownedItem.AddComponent<PartRemoveAndDestroy>();
                    moveOut.StartRemove(ownedItem.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10.0f);
                }

                if( currentItemToShow )
                {
                    PartMoveTo moveToDestroy = currentItemToShow.GetComponent<PartMoveTo>();
                    if( moveToDestroy != null )
                    {
                        moveToDestroy.StopMoving();
                    }

                    PartRemoveAndDestroy destroy = currentItemToShow.AddComponent<PartRemoveAndDestroy>();
                    destroy.StartRemove(currentItemToShow.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10.0f);
                }

                ownedItem = ownedPart;

                // Uses the next level's price if there is one; e.g. level 2 with three prices has
                // none, so the cost label is cleared.
                if (iinfo.currentLevel + 1 < sitem.prizesPerUpgrade.Length)
                {
                    currency = sitem.prizesPerUpgrade[iinfo.currentLevel + 1];
                }

                UpdateBuyButton(true);
            }
            else
            {
                GameObject newBuyItem = (GameObject)Instantiate(sitem.item);
                newBuyItem.name = sitem.item.name;
                newBuyItem.transform.rotation = selectedPartSlot.rotation;
                // Material 0 marks the preview; BuyWasSuccessfull switches it to 1.
                newBuyItem.BroadcastMessage( "ChangeMaterialTo", 0, SendMessageOptions.DontRequireReceiver );

                PartMoveTo go_in = newBuyItem.AddComponent<PartMoveTo>();
                go_in.StartMoving(selectedPartSlot.position + selectedPartSlot.forward * 10.0f, selectedPartSlot.position);

                // The owned part moves aside without being detached, so TryToCancelPart can snap
                // it back to the slot origin.
                if( ownedItem != null )
                {
                    PartMoveTo go_out = ownedItem.AddComponent<PartMoveTo>();
                    go_out.StartMoving(go_out.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10.0f);
                }

                if( currentItemToShow )
                {
                    PartMoveTo moveToDestroy = currentItemToShow.GetComponent<PartMoveTo>();
                    if( moveToDestroy != null )
                    {
                        moveToDestroy.StopMoving();
                    }

                    PartRemoveAndDestroy remove = currentItemToShow.AddComponent<PartRemoveAndDestroy>();
                    remove.StartRemove(currentItemToShow.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10.0f);
                }

                currency = sitem.prizesPerUpgrade[0];
                currentItemToShow = newBuyItem;
                UpdateBuyButton(false);
            }

            UpdatePartCostLabel(currency);
            UpdateDescLabels(sitem.item.name, sitem.desc, iinfo != null ? iinfo.currentLevel.ToString() : "1");
            // Stopping by name reaches only fills started by name; one started from an IEnumerator
            // stops itself once the next fill starts, so two do not add to the same labels.
            StopCoroutine("UpdateInfoLabels");
            // Stats come from the inventory's item when owned, otherwise from the shop prefab at
            // level 0.
            UpgradeInfo toShow = iinfo != null ? iinfo.item.GetComponent<UpgradeInfo>() : sitem.item.GetComponent<UpgradeInfo>();
            StartCoroutine(UpdateInfoLabels(toShow, iinfo != null ? iinfo.currentLevel : 0, iinfo != null ? true : false));
        }
    }

    /// <summary>
    /// Takes the owned part from the slot if none is tracked, copies the inventory level onto its
    /// UpgradeInfo and redraws the stats at that level.
    /// </summary>
    protected override void UpgradeWasSuccesfull( ShopManager.Currency currency )
    {
        base.UpgradeWasSuccesfull( currency );

        PlayerShip playerShip = SessionManager.Instance.PlayerShip;
        Inventory playerInventory = playerShip.GetInventory();
        Inventory.InventoryItem.InventoryInfo iinfo = playerInventory.GetItem( partCategory, currentSelectedItem.name );
        if (ownedItem == null && selectedPartSlot.childCount > 0)
        {
            ownedItem = selectedPartSlot.GetChild(0).gameObject;
        }

        UpgradeInfo ownedInfo = ownedItem.GetComponent<UpgradeInfo>();
        UpgradeInfo toShowInfo = iinfo.item.GetComponent<UpgradeInfo>();
        ownedInfo.currentLevel = iinfo.currentLevel;
        StartCoroutine( UpdateInfoLabels( toShowInfo, iinfo.currentLevel, true ) );
        UpdatePartCostLabel(currency);
    }

    /// <summary>
    /// Keys are built from the upper-cased item name, e.g. "laser" looks up ID_LASER_NAME and
    /// ID_LASER_DESC.
    /// </summary>
    protected void UpdateDescLabels( string name, string desc, string lvl )
    {
        partNameLabel.text    = Localization.Get( "ID_" + name.ToUpper() + "_NAME"   );
        partDescriptionLabel.text = Localization.Get( "ID_" + name.ToUpper() + "_DESC"   );
    }


    //upgrade displaying information 
    protected IEnumerator UpdateInfoLabels( UpgradeInfo upgradeInfo, int currentLevel, bool owned )
    {
        // Takes this fill's number; the check after each yield compares it with the latest one.
        int fill = ++infoLabelsFill;
        UpgradeInfo.Upgrade upgrade = upgradeInfo.upgrades[currentLevel];

        if( statsLabels[0].statsNames && statsLabels[0].stats )
        {
            statsLabels[0].statsNames.text = string.Empty;
            statsLabels[0].stats.text = string.Empty;
        }

        if ( statsLabels[1].statsNames )
        {
            statsLabels[1].statsNames.text = string.Empty;
        }

        if ( statsLabels[1].stats )
        {
            statsLabels[1].stats.text      = string.Empty;
        }

        // Owned parts head column 0 with their level and column 1 with the next, e.g. currentLevel
        // 1 gives Level 2 and Level 3; unowned parts show only Level 1, in column 1.
        int headerLevel = currentLevel + 1;
        if (owned) { //We only have one box for level, so if we own a level we will have to show the upgrade level in the other box
            statsLabels[0].levelHeader.text = Localization.Get("ID_LEVEL") + headerLevel.ToString();
        } else
        {
            statsLabels[0].levelHeader.text = string.Empty;
        }
        

        if (owned) {
            headerLevel = currentLevel + 2;
        }
        else {
            headerLevel = 1;
        }

        // Column 1 gets no header once currentLevel reaches MaxLevel.
        if (currentLevel < upgradeInfo.MaxLevel())
        {
            statsLabels[1].levelHeader.text = Localization.Get("ID_LEVEL") + headerLevel.ToString();
        }
        else {
            statsLabels[1].levelHeader.text = string.Empty;
        }
        
        // Names go to column 0; values go to column 0 for owned parts and to column 1 for
        // previews, one line per frame.
        foreach( var value in upgrade.values )
        {
            statsLabels[0].statsNames.text += Localization.Get( "ID_" + value.valueName.ToUpper() ) + "\n";

            if( owned )
            {
                statsLabels[0].stats.text += value.upgradeValue.ToString() + "\n";
            }
            else
            {
                statsLabels[1].stats.text += value.upgradeValue.ToString() + "\n";
            }

            yield return null;
            if( fill != infoLabelsFill )
            {
                yield break;
            }
        }

        //if it's owned and it's not the last level show next upgrade level
        if (owned && currentLevel + 1 < upgradeInfo.upgrades.Length)
        {
            upgrade = upgradeInfo.upgrades[currentLevel + 1];
            foreach (var value in upgrade.values)
            {
                statsLabels[1].stats.text += value.upgradeValue.ToString() + "\n";

                yield return null;
                if( fill != infoLabelsFill )
                {
                    yield break;
                }
            }
        }
    }

    /// <summary>
    /// Unsubscribes first so the handler runs once per move, then refreshes and saves the ship's
    /// slots.
    /// </summary>
    private void UpdatePlayerSlots( PartMoveToParent p )
    {
        p.OnMoveToParentEndedDelegate -= UpdatePlayerSlots;
        SessionManager.Instance.PlayerShip.UpdateSlots();
        SessionManager.Instance.PlayerShip.Save();
    }
}
