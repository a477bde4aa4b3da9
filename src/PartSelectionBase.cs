/*
 * Builds a scrolling grid of shop part buttons for one item category and turns scrolling and
 * clicks into a selection. OnEnable starts PopulateItems, which creates one button per shop item
 * per frame through CreateItemButton and then raises OnPopulation; OnDisable destroys the buttons
 * again. Clicks and the button under itemSelector write a candidate into selectionOnDrag.
 * FixedUpdate commits that candidate to currentSelectedItem only once the scroll panel has no
 * momentum, raises OnPartSelectionChange and eases the grid so the selection sits under the
 * selector. TryToBuy buys or upgrades the selected part through ShopManager, saves on success and
 * otherwise fills the out-of-money popup; derived classes react through the virtual hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PartSelectionBase : MonoBehaviour
{
    /// <summary>
    /// Label set for one stats column; statsLabels holds one per column, each with its own level
    /// header, stat names and values.
    /// </summary>
    [Serializable]
    public class PartStatsLabels
    {
        public UILabel levelHeader;
        public UILabel statsNames;
        public UILabel stats;
    }

    /// <summary>
    /// Signatures of the events below; the buy event carries the shop item bought and the upgrade
    /// event the currency TryToBuy looked up after upgrading.
    /// </summary>
    public delegate void BuySuccesfull( ShopManager.ShopList.ShopItem.Item shopItem );
    public delegate void UpgradeSuccessfull( ShopManager.Currency currency );
    public delegate void PartSelectionChange( GameObject go );
    public delegate void Populated();
    public delegate void PartButtonPressed( GameObject go );
    /// <summary>
    /// Raised from FixedUpdate when a new button is committed as the selection, with that button's
    /// GameObject.
    /// </summary>
    public event PartSelectionChange OnPartSelectionChange;
    public event BuySuccesfull OnSuccessfullBuy;
    public event UpgradeSuccessfull OnSuccessfullUpgrade;
    /// <summary>
    /// Raised on every click of a part button, whether or not the click changes the selection.
    /// </summary>
    public event PartButtonPressed OnPartButtonPress;
    /// <summary>
    /// Raised once PopulateItems has created every button.
    /// </summary>
    public event Populated OnPopulation;

    /// <summary>
    /// Category used for every shop, inventory and price lookup in this class.
    /// </summary>
    public Inventory.ITEM_TYPE partCategory;
    public PartStatsLabels[] statsLabels;
    public UILabel partDescriptionLabel;
    public UILabel partNameLabel;
    public UILabel IGCBankLabel;
    public UILabel bucksBankLabel;
    public GameObject partIGCBg;
    public GameObject partBucksBG;
    public UILabel partCostLabel;
    public UIButton buyButton;
    public Transform partSpawnPosition;
    public UIGrid partSelectionGrid;
    public UIScrollView partSelectionDragPanel;
    public UIButton selectionButtonTemplate;
    public Transform itemSelector;
    /// <summary>
    /// Shown by TryToBuy when ShopManager refuses a buy or upgrade; its text gets the currency name
    /// and the shortfall.
    /// </summary>
    public Popup outOfMoneyPopup;
    protected float showClickThreshold = 0.1f;

    /// <summary>
    /// Candidate selection, set by clicks, by the button passing under itemSelector while
    /// scrolling, or by SelectItemButtonByName/Index; FixedUpdate commits it once scrolling stops.
    /// </summary>
    UIButton selectionOnDrag = null;
    /// <summary>
    /// Grid depth captured in Awake; the centering lerp in FixedUpdate pins z to it so only x and y
    /// move.
    /// </summary>
    float gridOriginalZ = 0;
    /// <summary>
    /// Committed selection; TryToBuy and UpdateButtonLevelIcon use it, its name serving as the item
    /// name.
    /// </summary>
    protected UIButton currentSelectedItem = null;
    /// <summary>
    /// Button currently under itemSelector, which is scaled up; oldSelectedItemButton holds the one
    /// it replaced, which is scaled back down.
    /// </summary>
    protected UIButton currentSelectedItemButton = null;
    protected UIButton oldSelectedItemButton = null;

    protected float showClickTimer = 0f;
    protected TweenPosition tweener = null;
    /// <summary>
    /// Every button made by CreateItemButton, in creation order; ClearButtons destroys and empties
    /// it and the select helpers search it.
    /// </summary>
    List<UIButton> itemButtonCache = new List<UIButton>();
    List<ShopManager.ShopList.ShopItem.Item> shopItems = new List<ShopManager.ShopList.ShopItem.Item>();

    /// <summary>
    /// Instantiates buttonTemplate under the grid, names it after the item so later lookups by name
    /// work, sets its icon and level label, hooks its click to ItemSelectionPressed and caches it.
    /// Nothing is created while the selectionButtonTemplate field is unset, yet the grid is still
    /// repositioned and null is returned.
    /// </summary>
    public UIButton CreateItemButton( UIButton buttonTemplate, string iconName, string itemName, int level )
    {
        UIButton NewButton = null;
        if( selectionButtonTemplate != null )
        {
            NewButton = (UIButton)Instantiate( buttonTemplate, partSelectionGrid.transform.position, Quaternion.identity );
            if( NewButton != null )
            {
                NewButton.transform.parent = partSelectionGrid.transform;
                // Placed at the grid origin; Reposition below lays it out among the other buttons.
                NewButton.transform.localPosition = Vector3.zero;

                NewButton.name = itemName;
                UISprite icon = NewButton.GetComponentInChildren<UISprite>();
                if( icon != null )
                {
                    // Falls back to the default icon when the atlas has no sprite of the given
                    // name, such as the "Icon_" plus item name that PopulateItems passes.
                    if( icon.atlas.GetSprite( iconName ) != null )
                    {
                        icon.spriteName = iconName;
                    }
                    else
                    {
                        icon.spriteName = "Icon_Default";
                    }
                }

                PartSelectionButton buttonHolder = NewButton.GetComponent<PartSelectionButton>();
                if( buttonHolder )
                {
                    buttonHolder.UpdateLevelLabel( level );
                }

                UIEventListener.Get( NewButton.gameObject ).onClick += new UIEventListener.VoidDelegate( this.ItemSelectionPressed );
                itemButtonCache.Add( NewButton );
            }
        }

        if( partSelectionGrid )
        {
            partSelectionGrid.Reposition();
        }

        return NewButton;
    }

    /// <summary>
    /// Only records the click as a candidate when the panel is at rest and the clicked button is
    /// not already the selection by name; FixedUpdate performs the actual selection.
    /// </summary>
    private void ItemSelectionPressed( GameObject go )
    {
        if( partSelectionDragPanel )
        {
            if( partSelectionDragPanel.currentMomentum.magnitude == 0.0f )
            {
                if( currentSelectedItem == null || currentSelectedItem.name.CompareTo( go.name ) != 0 )
                {
                    selectionOnDrag = go.GetComponent<UIButton>();
                }
            }
        }

        if( OnPartButtonPress != null )
        {
            OnPartButtonPress( go );
        }
    }

    /// <summary>
    /// Wires the buy button, this class's own success handlers and the grid's starting depth once;
    /// because these handlers are subscribed here, the success events are never null when TryToBuy
    /// checks them.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get( buyButton.gameObject ).onClick += TryToBuy;

        OnSuccessfullBuy += BuyWasSuccessfull;
        OnSuccessfullUpgrade += UpgradeWasSuccesfull;
        tweener = GetComponent<TweenPosition>();
        // Read before any centering lerp has moved the grid.
        gridOriginalZ = partSelectionGrid.transform.position.z;
    }


    /// <summary>
    /// Fetches the category's shop items and creates one button per frame, so a long list spreads
    /// over several frames; OnPopulation fires only after the loop ends.
    /// </summary>
    IEnumerator PopulateItems()
    {
        shopItems = ShopManager.singleton.GetItemsGategory( MissionFaction.PLANETARY_GUARD, partCategory );

        Inventory playerInventory = SessionManager.Instance.PlayerShip.GetInventory();
        int partCurrentLevel = 1;
        foreach( ShopManager.ShopList.ShopItem.Item item in shopItems )
        {
            // Entries without a prefab get no button.
            if( item.item == null )
            {
                continue;
            }

            Inventory.InventoryItem.InventoryInfo inventoryInfo = playerInventory.GetItem( partCategory, item.item.name );
            if( inventoryInfo != null )
            {
                // The label shows the owned level plus one, e.g. owned level 2 shows 3; unowned
                // parts show 1.
                partCurrentLevel = inventoryInfo.currentLevel + 1;
            }
            else
            {
                partCurrentLevel = 1;
            }

            CreateItemButton( selectionButtonTemplate, "Icon_" + item.item.name, item.item.name, partCurrentLevel );
            yield return null;
        }

        if( OnPopulation != null )
        {
            OnPopulation();
        }

        yield break;
    }

    /// <summary>
    /// Runs three steps each physics step, in order: highlight the button under the selector,
    /// commit a pending candidate once scrolling stops, then ease the grid toward centering the
    /// committed item. Inside FixedUpdate, Unity's Time.deltaTime returns the fixed time step.
    /// </summary>
    private void FixedUpdate()
    {
        //If we are not done dragging, we don't know where is the item we are going to select
        //later on.
        if( showClickTimer > 0.0f )
        {
            showClickTimer -= Time.deltaTime;
        }

        // Hit-tests the UI at the selector's screen position to find the button beneath it.
        if( UICamera.Raycast( UICamera.currentCamera.WorldToScreenPoint( itemSelector.position ) ) && UICamera.lastHit.transform != null )
        {
            UIButton newSelectedItem = UICamera.lastHit.transform.GetComponent<UIButton>();
            if( newSelectedItem && currentSelectedItemButton != newSelectedItem )
            {
                if( currentSelectedItemButton )
                {
                    oldSelectedItemButton = currentSelectedItemButton;
                }

                currentSelectedItemButton = newSelectedItem;

                // While the panel still moves, whatever passes under the selector becomes the
                // candidate, so the item where scrolling stops is the one selected.
                if( partSelectionDragPanel.currentMomentum.magnitude != 0.0f )
                {
                    selectionOnDrag = newSelectedItem;
                }

                // Plays the scale tween forward on the new button and backwards on the one it
                // replaced.
                TweenScale tween = currentSelectedItemButton.GetComponent<TweenScale>();
                if( tween )
                {
                    tween.Play( true );
                }

                if( oldSelectedItemButton )
                {
                    tween = oldSelectedItemButton.GetComponent<TweenScale>();
                    if( tween )
                    {
                        tween.Play( false );
                    }
                }
            }
        }

        //When the scrool panel has no inetia we select the item
        if( partSelectionDragPanel.currentMomentum.magnitude == 0.0f
            && selectionOnDrag != null
            && currentSelectedItem != selectionOnDrag )
        {
            // Only a candidate different from the current selection gets here, so the event is not
            // raised again on later frames.
            currentSelectedItem = selectionOnDrag;

            if( OnPartSelectionChange != null )
            {
                OnPartSelectionChange( currentSelectedItem.gameObject );
            }
        }

        //Once we have selected the item is time to put it at the middle of the stroll panel higher
        if( partSelectionDragPanel.currentMomentum.magnitude == 0.0f
            && currentSelectedItem )
        {
            Vector3 selectorPosition = itemSelector.position;
            Vector3 itemPosition = currentSelectedItem.transform.position;
            // Offset from the selector to the item, flattened to x and y; moving the grid by its
            // negative brings the item under the selector.
            Vector3 distance = itemPosition - selectorPosition;
            distance.z = 0;
            Vector3 gridTargetPosition = partSelectionGrid.transform.position - distance;
            gridTargetPosition.z = gridOriginalZ;
            // Moves a fraction deltaTime * 5 of the remaining gap each step, e.g. a 0.02 s step
            // closes 10%, so the grid eases in and keeps correcting while at rest.
            partSelectionGrid.transform.position = Vector3.Lerp( partSelectionGrid.transform.position, gridTargetPosition, Time.deltaTime * 5.0f );
        }
    }

    protected IEnumerator ShowMoneyDecrese( ShopManager.Currency currency )
    {
        yield break;
    }

    /// <summary>
    /// Virtual hook for derived classes; it does nothing in this class.
    /// </summary>
    protected virtual void SetPartLocation()
    {

    }

    /// <summary>
    /// Subscribed to OnSuccessfullBuy in Awake; does nothing here, so derived classes override it
    /// to react to a purchase.
    /// </summary>
    protected virtual void BuyWasSuccessfull( ShopManager.ShopList.ShopItem.Item shopItem )
    {
    }

    /// <summary>
    /// Writes the level straight into the committed button's label; requires currentSelectedItem
    /// and its PartSelectionButton to exist.
    /// </summary>
    protected void UpdateButtonLevelIcon( int level )
    {
        PartSelectionButton btnHolder = currentSelectedItem.GetComponent<PartSelectionButton>();
        btnHolder.levelLabel.text = level.ToString();
    }

    /// <summary>
    /// Switches the buy button caption between the upgrade and buy texts; a button without a child
    /// label is left alone.
    /// </summary>
    protected void UpdateBuyButton( bool isUpgrade )
    {
        UILabel btnLabel = buyButton.GetComponentInChildren<UILabel>();
        if( btnLabel == null )
        {
            return;
        }

        if( isUpgrade )
        {
            btnLabel.text = Localization.Get( "ID_UPGRADE" );
        }
        else
        {
            btnLabel.text = Localization.Get( "ID_BUY" );
        }
    }

    /// <summary>
    /// Refreshes both bank balances and shows the given price; subscribed to OnSuccessfullUpgrade
    /// in Awake.
    /// </summary>
    protected virtual void UpgradeWasSuccesfull( ShopManager.Currency currency )
    {
        UpdateBankLabels();

        UpdatePartCostLabel( currency );
    }


    /// <summary>
    /// Buttons exist only while enabled; OnEnable rebuilds them.
    /// </summary>
    protected virtual void OnDisable()
    {
        ClearButtons();
    }

    protected void ClearButtons()
    {
        foreach( var button in itemButtonCache )
        {
            Destroy( button.gameObject );
        }
        itemButtonCache.Clear();
    }

    /// <summary>
    /// Skips population outside play mode.
    /// </summary>
    protected virtual void OnEnable()
    {
        if( !Application.isPlaying )
        {
            return;
        }

        StartCoroutine( PopulateItems() );
    }

    /// <summary>
    /// Sets the target's scale to factor on every axis, then lerps back to one over about 0.35 s,
    /// e.g. factor 0.5 reaches 0.75 halfway; stops early if the transform is destroyed.
    /// </summary>
    protected IEnumerator Scale( GameObject target, float factor )
    {
        float time = 0;
        Transform _targetTrans = target.transform;
        Vector3 vScaleFrom = Vector3.one * factor;
        _targetTrans.localScale = vScaleFrom;
        while( time < 1 )
        {
            time += Time.deltaTime / 0.35f;
            if( _targetTrans == null ) break;

            _targetTrans.localScale = Vector3.Lerp(
                vScaleFrom, Vector3.one,
                time );
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Destroys the object at the end of the current frame rather than at once;
    /// DeactivateAfterFrame below does the same for deactivation.
    /// </summary>
    protected IEnumerator DestroyAfterFrame( GameObject go )
    {
        yield return new WaitForEndOfFrame();
        Destroy( go );
    }

    protected IEnumerator DeactivateAfterFrame( GameObject go )
    {
        yield return new WaitForEndOfFrame();
        go.SetActive( false );
    }

    /// <summary>
    /// Shows the price and the background of its currency; null hides both backgrounds and clears
    /// the text. A currency other than IGC or SPACE_BUCK leaves the backgrounds as they were.
    /// </summary>
    protected void UpdatePartCostLabel( ShopManager.Currency currency )
    {
        if( currency == null )
        {
            partCostLabel.text = string.Empty;
            partBucksBG.SetActive( false );
            partIGCBg.SetActive( false );
        }
        else
        {
            if( partCostLabel && currency != null )
            {
                partCostLabel.text = currency.bank.ToString();
            }

            if( currency.currency == ShopManager.CurrencyID.IGC )
            {
                partBucksBG.SetActive( false );
                partIGCBg.SetActive( true );
            }
            else if( currency.currency == ShopManager.CurrencyID.SPACE_BUCK )
            {
                partBucksBG.SetActive( true );
                partIGCBg.SetActive( false );
            }
        }
    }

    /// <summary>
    /// Reads both balances from ProgressManager; unassigned labels are skipped.
    /// </summary>
    protected void UpdateBankLabels()
    {
        if( bucksBankLabel )
        {
            bucksBankLabel.text = ProgressManager.singleton.GetCurrency( ShopManager.CurrencyID.SPACE_BUCK ).bank.ToString();
        }

        if( IGCBankLabel )
        {
            IGCBankLabel.text = ProgressManager.singleton.GetCurrency( ShopManager.CurrencyID.IGC ).bank.ToString();
        }
    }

    /// <summary>
    /// Upgrades the selected part if the inventory already holds it, otherwise buys it. On success
    /// the handlers run and both ship and progress are saved; on refusal the popup shows how much
    /// of which currency is missing.
    /// </summary>
    protected virtual void TryToBuy( GameObject go )
    {
        if( currentSelectedItem )
        {
            Inventory playerInventory = SessionManager.Instance.PlayerShip.GetInventory();
            Inventory.InventoryItem.InventoryInfo iinfo = playerInventory.GetItem( partCategory, currentSelectedItem.name );
            if( iinfo != null )
            { //UPGRADE
                // On success the button label shows currentLevel + 1, as PopulateItems does, and
                // the price looked up for currentLevel + 1 goes to the upgrade handlers.
                if( ShopManager.singleton.UpgradeItem( MissionFaction.PLANETARY_GUARD, partCategory, iinfo ) )
                {
                    if( OnSuccessfullUpgrade != null )
                    {
                        /*UPDATE BUTTON*/
                        UpdateButtonLevelIcon( iinfo.currentLevel + 1 );
                        ShopManager.Currency currency = ShopManager.singleton.GetItemPrize( MissionFaction.PLANETARY_GUARD, partCategory, currentSelectedItem.name, iinfo.currentLevel + 1 );
                        OnSuccessfullUpgrade( currency );
                        SessionManager.Instance.PlayerShip.Save();
                        ProgressManager.singleton.Save();
                    }
                }
                else
                {
                    ShopManager.Currency currency = ShopManager.singleton.GetItemPrize( MissionFaction.PLANETARY_GUARD, partCategory, currentSelectedItem.name, iinfo.currentLevel + 1 );
                    // No price for the next level means there is nothing more to buy, so no popup
                    // is shown.
                    if( currency == null )
                    {
                        return;
                    }
                    ShopManager.Currency bankCurrency = ProgressManager.singleton.GetCurrency( currency.currency );

                    // Shortfall, e.g. a price of 500 with 320 banked gives 180.
                    int purchaseCost = currency.bank - bankCurrency.bank;
                    if( currency.currency == ShopManager.CurrencyID.IGC )
                    {
                        // The ID_SHORT_OF_MONEY text has "@" replaced by the currency name and "#"
                        // by the shortfall.
                        outOfMoneyPopup.textLabel.text = Localization.Get( "ID_SHORT_OF_MONEY" ).Replace( "@", Localization.Get( "ID_IGC" ) );
                        outOfMoneyPopup.textLabel.text = outOfMoneyPopup.textLabel.text.Replace( "#", purchaseCost.ToString() );
                    }
                    else
                    {
                        outOfMoneyPopup.textLabel.text = Localization.Get( "ID_SHORT_OF_MONEY" ).Replace( "@", Localization.Get( "ID_SPACEBUCK" ) );
                        outOfMoneyPopup.textLabel.text = outOfMoneyPopup.textLabel.text.Replace( "#", purchaseCost.ToString() );
                    }
                    outOfMoneyPopup.gameObject.SetActive( true );
                }
            }
            else
            { //BUY
                // BuyItem returns the shop item on success and null on refusal.
                ShopManager.ShopList.ShopItem.Item sitem = ShopManager.singleton.BuyItem( MissionFaction.PLANETARY_GUARD, partCategory, playerInventory, currentSelectedItem.name );
                if( sitem != null )
                {
                    if( OnSuccessfullBuy != null )
                    {
                        OnSuccessfullBuy( sitem );
                        SessionManager.Instance.PlayerShip.Save();
                        ProgressManager.singleton.Save();
                    }
                }
                else
                {
                    // The level 0 price is the one charged for a purchase.
                    ShopManager.Currency currency = ShopManager.singleton.GetItemPrize( MissionFaction.PLANETARY_GUARD, partCategory, currentSelectedItem.name, 0 );
                    ShopManager.Currency bankCurrency = ProgressManager.singleton.GetCurrency( currency.currency );

                    int purchaseCost = currency.bank - bankCurrency.bank;
                    if( currency.currency == ShopManager.CurrencyID.IGC )
                    {
                        outOfMoneyPopup.textLabel.text = Localization.Get( "ID_SHORT_OF_MONEY" ).Replace( "@", Localization.Get( "ID_IGC" ) );
                        outOfMoneyPopup.textLabel.text = outOfMoneyPopup.textLabel.text.Replace( "#", purchaseCost.ToString() );
                    }
                    else
                    {
                        outOfMoneyPopup.textLabel.text = Localization.Get( "ID_SHORT_OF_MONEY" ).Replace( "@", Localization.Get( "ID_SPACEBUCK" ) );
                        outOfMoneyPopup.textLabel.text = outOfMoneyPopup.textLabel.text.Replace( "#", purchaseCost.ToString() );
                    }
                    outOfMoneyPopup.gameObject.SetActive( true );
                }
            }
        }
    }

    /// <summary>
    /// Makes the first cached button with exactly this name the candidate; FixedUpdate commits it
    /// once the panel is still. No match changes nothing.
    /// </summary>
    protected void SelectItemButtonByName( string name )
    {
        foreach( var butItem in itemButtonCache )
        {
            if( butItem.name.CompareTo( name ) == 0 )
            {
                selectionOnDrag = butItem;
                break;
            }
        }
    }

    /// <summary>
    /// Same as by name but by creation order; indexes at or past the count are ignored.
    /// </summary>
    protected void SelectItemButtonByIndex( int index )
    {
        if( index < itemButtonCache.Count )
        {
            selectionOnDrag = itemButtonCache[index];
        }
    }
}
