/*
 * Fills a store entry from the INAPPS row chosen by storeID each time the object is enabled. A
 * click either grants the product directly in the editor or starts a purchase through
 * StoreManager. Both paths are keyed by the row's _MYGAMEZ value.
 */
using UnityEngine;
using System .Collections .Generic;
using GoogleFu;

public class ProductButton : MonoBehaviour
{
    public Configuration.PRODUCTID appStoreID;
    public INAPPS.rowIds storeID;

    public delegate void OnClickDelegate( string productName );

    public static bool waiting = false;

    public UILabel priceLabel;
    public UILabel descLabel;
    public UILabel titleLabel;
    public UISprite itemBoughtIcon;

    public OnClickDelegate OnClickEvent;

    private string productID;
    private int bbReqID;

    #region Properties

    public string GetProductName
    {
        get { return productID; }
    }

    #endregion

    void OnEnable()
    {
        INAPPSRow  info = INAPPS.Instance.GetRow(storeID);
        string discount = string.Empty;
        // Only a non-empty discount is appended, wrapped in NGUI colour markup and brackets after
        // the title.
        if (info._DISCOUNT != string.Empty || info._DISCOUNT.CompareTo(string.Empty) != 0)
        {
            
            discount = " [FF2D06]( " + info._DISCOUNT + " )[-]";
        }
        // The title shown is _CHINAVALUE, a space, the localized title and any discount; the price
        // is shown exactly as stored in the row.
        SetInfo(info._CHINAVALUE + " " + Localization.Get(info._TITLE)+discount , Localization.Get(info._DESCRIPTION) , info._PRICE);
    }

    /// <summary>
    /// Shows the bought icon and disables the collider so the entry takes no more clicks; nothing
    /// happens when no icon is assigned.
    /// </summary>
    private void ItemBought(string productName)
    {
        if (itemBoughtIcon != null)
        {
            itemBoughtIcon.cachedGameObject.SetActive(true);
            collider.enabled = false;
        }
    }

    void OnDisable()
    {
    }

    void OnClick()
    {
        INAPPSRow  info = INAPPS.Instance.GetRow(storeID);

        // The editor skips the purchase flow and hands the product over directly.
        if (Application .isEditor )
        {
            StoreManager.instance.GiveProduct(info._MYGAMEZ);
        }else
            StoreManager.instance.TryToBuyProduct(info._MYGAMEZ);
    }

    /// <summary>
    /// Each label is written only if assigned, so an entry can leave out any of the three.
    /// </summary>
    public void SetInfo(string title, string desc, string price)
    {
        if (priceLabel)
        {
            priceLabel.text = price;
        }

        if (descLabel)
        {
            descLabel.text = desc;
        }

        if (titleLabel)
        {
            titleLabel.text = title;
        }
    }
}
