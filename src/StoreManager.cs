/*
 * Runs purchases through MySDK billing and grants what was bought. TryToBuyProduct passes the
 * object name StoreManager and the method name HandleMySDKBilling to the billing call. Awake
 * renames this object to its type name so that those names match. HandleMySDKBilling finds the
 * INAPPS row whose _MYGAMEZ equals the billing index and shows a localized toast. On success it
 * calls GiveProduct and logs a business event. GiveProduct applies the row through ParseProduct,
 * marks the product purchased in PlayerPrefs, and saves progress and ship.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GoogleFu;
using MySDK;

public class StoreManager : MonoBehaviour {
	/// <summary>
	/// The first StoreManager to wake becomes the instance and persists across scene loads; later
	/// copies destroy their own GameObject.
	/// </summary>
	public static StoreManager instance;
	
	private const string SANDBOX_VERIFICATION_SERVER = "https://sandbox.itunes.apple.com/verifyReceipt";
	private const string APPLE_VERIFICATION_SERVER = "https://buy.itunes.apple.com/verifyReceipt";
	
	public delegate void OnSuccessfullPurchaseDelegate(string productName);
	public delegate void OnFailedPurchaceDelegate(string productName);
	public delegate void OnLoadStoreWithInfoDelegate(StoreProduct product);
    public delegate void OnStoreRestoreDelegate(string productName);
	
	public OnSuccessfullPurchaseDelegate OnSuccessfullPurchase;
	public OnFailedPurchaceDelegate OnPurchaseFailed;
	public OnLoadStoreWithInfoDelegate OnLoadStoreWithInfo;
    public OnStoreRestoreDelegate OnStoreRestore;

	private string receiptServer;
	List<StoreProduct> products = new List<StoreProduct>();
	
	private void Awake(){
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}else{
			gameObject.name = this.GetType().ToString();
			DontDestroyOnLoad(gameObject);
			instance = this;
		}

	}
	
	/// <summary>
	/// Returns the _MYGAMEZ column of the row, the value HandleMySDKBilling and GiveProduct match
	/// on.
	/// </summary>
	public static string SKU(GoogleFu.INAPPS.rowIds rowID) {
		GoogleFu.INAPPSRow row = GoogleFu.INAPPS.Instance.GetRow(rowID);
		return row._MYGAMEZ;
	}
	
	void OnEnable() {
	}
	
	/// <summary>
	/// GiveProduct already writes the purchased marker; after that, any OnStoreRestore subscriber
	/// receives the name.
	/// </summary>
	void HandleTransactionsRestored (string obj) {
		GiveProduct(obj);
		PlayerPrefs.SetString(obj, "purchased");
		if (OnStoreRestore != null) {
			OnStoreRestore(obj);
		}
	}
	void HandleRestoreEvent() {
	}
	
	void Start () {
	}
	void OnDestroy(){
	}
	
	public void TryToBuyProduct(string productName) {
		MySDKCaller.Billing.Instance.DoBilling(productName, "StoreManager", "HandleMySDKBilling");
	}
	
	/// <summary>
	/// Quits only when the result is exactly the string 1.
	/// </summary>
	private void MyExitCallBack(string result) {
		if (result.Equals("1")) {
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Scans every row and keeps the last one whose _MYGAMEZ matches. With no match, the toast has
	/// an empty name and currentItem stays row 0, so Rows must hold at least one row.
	/// </summary>
	private void HandleMySDKBilling(string resultJson) {
		MySDKBillingResult result = new MySDKBillingResult(resultJson);
		
		List<INAPPSRow> purchaseItemList = INAPPS.Instance.Rows;
		INAPPSRow currentItem = purchaseItemList[0];
		string name = string.Empty;
		
		for(int i = 0; i < purchaseItemList.Count; i++) {
			if (purchaseItemList[i]._MYGAMEZ.CompareTo(result.BillingIndex)==0) {
				name = Localization.Get(purchaseItemList[i]._TITLE);
				currentItem = purchaseItemList[i];
			}
		}
		
		if (result.ResultCode == MySDKBillingResult.BILLING_RESULT_SUCCESS) {
            MySDKCaller.Features.Instance.ShowToastMessage (name + Localization.Get("ID_PAYMENT_OK"));
			GiveProduct(result.BillingIndex);	
			
			// Strips yen signs and spaces, parses with the invariant culture and scales to
			// hundredths, truncating. For example, a price of ¥ 6.00 gives 600.
			int amount = (int)(Convert.ToDecimal(currentItem._PRICE.Trim('¥', ' '), System.Globalization.CultureInfo.InvariantCulture) * 100);
			
			GA.API.Business.NewEvent("Purchase:" + currentItem._MYGAMEZ, "CNY", amount);
        } else if (result.ResultCode == MySDKBillingResult.BILLING_RESULT_CANCELLED) {
            MySDKCaller.Features.Instance.ShowToastMessage (name + Localization.Get("ID_PAYMENT_CANCELLED"));
        } else if (result.ResultCode == MySDKBillingResult.BILLING_RESULT_FAILED) {
            MySDKCaller.Features.Instance.ShowToastMessage (name + Localization.Get("ID_PAYMENT_FAILED"));	
        } else if (result.ResultCode == MySDKBillingResult.BILLING_RESULT_NONE) {
            MySDKCaller.Features.Instance.ShowToastMessage (name + Localization.Get("ID_PAYMENT_FAILED"));
        }
	}
	
	/// <summary>
	/// Matches ProductIdentifier case-insensitively and returns null when nothing matches.
	/// </summary>
	public StoreProduct GetProduct(string productName) {
		foreach (StoreProduct product in products) {
			string pident = product.ProductIdentifier.ToLower();
			string pName = productName.ToLower();
			if (pident.CompareTo(pName)==0) {
				return product;
			}
		}
		return null;
	}
	
	/// <summary>
	/// PlayerPrefs gives an empty string for a missing key, so a product never bought returns
	/// false.
	/// </summary>
	public bool IsProductPurchased(string productName) {
		string pstr = PlayerPrefs.GetString(productName);
		if (pstr.CompareTo("purchased")==0)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Only active rows have any effect. Consumables add _CHINAVALUE to the stock named by
	/// _INAPPTYPE. OPEN_MISSIONS and WORLD_IS_YOURS unlock all missions and refresh an open
	/// MapWindow, and WORLD_IS_YOURS also gives every shop product. Unknown types are ignored.
	/// </summary>
	private void ParseProduct(GoogleFu.INAPPSRow inAppRow) {
		if (inAppRow._CONSUMAMBLE && inAppRow._ACTIVE) {
			if (inAppRow._INAPPTYPE.CompareTo("NUKE")==0) {
				SessionManager.Instance.PlayerShip.nukeCount += inAppRow._CHINAVALUE;
			} else if ( inAppRow._INAPPTYPE.CompareTo("MEDALS")==0) {
				ProgressManager.singleton.AddMedals(inAppRow._CHINAVALUE);
			} else if (inAppRow._INAPPTYPE.CompareTo("BUCKS")==0) {
				ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, (ulong)inAppRow._CHINAVALUE);
			} else if (inAppRow._INAPPTYPE.CompareTo("IGC")==0) {
				ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.IGC, (ulong)inAppRow._CHINAVALUE);
			}
		} else if (inAppRow._ACTIVE) {
			if (inAppRow._INAPPTYPE.CompareTo("OPEN_MISSIONS")==0) {
				ProgressManager.singleton.openAllMissions = true;
				ProgressManager.singleton.InitMissionDatabase(true);
				MapWindow mw = FindObjectOfType<MapWindow>();
				if (mw!=null) {
					mw.BroadcastMessage("UpdateMissions");
				}
			} else if(inAppRow._INAPPTYPE.CompareTo("WORLD_IS_YOURS")==0) {
				ProgressManager.singleton.openAllMissions = true;
				ProgressManager.singleton.InitMissionDatabase(true);
				MapWindow mw = FindObjectOfType<MapWindow>();
				if (mw != null) {
					mw.BroadcastMessage("UpdateMissions");
				}
				SingletonMonoBehaviour<ShopManager>.singleton.AddAllProductsToPlayer(SessionManager.Instance.PlayerShip.GetInventory());
			}
		}
	}
	
	/// <summary>
	/// Stops at the first matching row. The ads flag, the purchased marker and both saves are
	/// written even when no row matched.
	/// </summary>
	public void GiveProduct(string productName) {
		
		foreach (GoogleFu.INAPPSRow row in GoogleFu.INAPPS.Instance.Rows) {
			if (row._MYGAMEZ.CompareTo(productName)==0) {
				ParseProduct(row);
				break;
			}
		}
		PlayerPrefs.SetInt("CanShowAds", 0);
		PlayerPrefs.SetString(productName, "purchased");
		ProgressManager.singleton.Save();
		SessionManager.Instance.PlayerShip.Save();
	}
}
