// The boot UIRoot's store windows: the in-app purchase window with a product button per INAPPS row,
// the hangar's button that opens it, and the out-of-lives offer with its countdown.
using System;
using GoogleFu;
using UnityEngine;

namespace Host.Scenes
{
	public static partial class BootScene
	{
		static void AddStoreWindows(Transform uiRoot)
		{
			IAPWindow iap = Ui.Window<IAPWindow>(uiRoot, "IAPWindow");
			foreach (INAPPS.rowIds id in Enum.GetValues(typeof(INAPPS.rowIds)))
			{
				ProductButton product = Ui.Button(iap.transform, id.ToString()).gameObject.AddComponent<ProductButton>();
				product.storeID = id;
				product.titleLabel = Ui.Label(product.transform, "Title");
				product.descLabel = Ui.Label(product.transform, "Description");
				product.priceLabel = Ui.Label(product.transform, "Price");
				product.itemBoughtIcon = Ui.Sprite(product.transform, "Bought", "Bought");
				product.itemBoughtIcon.gameObject.SetActive(false);
			}
			iap.backButton = Ui.Button(iap.transform, "IAPBack_btn", "ID_BACK").gameObject;
			iap.backButton.AddComponent<CloseWindow>().windowToClose = iap;

			// The hangar's store button hides the hangar; IAPWindow shows it again when it closes.
			HangarMenu hangar = uiRoot.GetComponentsInChildren<HangarMenu>(true)[0];
			GameObject button = Ui.Button(hangar.transform, "Store_btn", "ID_STORE").gameObject;
			Shows(button, iap.gameObject, true);
			Shows(button, hangar.gameObject, false);

			OutOfLifesPopup popup = Ui.Window<OutOfLifesPopup>(uiRoot, "OutOfLifesPopup");
			TweenScale scale = popup.gameObject.AddComponent<TweenScale>();
			scale.from = Vector3.zero;
			scale.duration = 0.3f;
			Ui.Label(popup.transform, "Title", "ID_EXTRA_LIFE");
			Ui.Label(popup.transform, "Text", "ID_BUY_MORE_LIFES");
			popup.priceLabel = Ui.Label(popup.transform, "Price");
			popup.yesButton = Ui.Button(popup.transform, "Yes_btn", "ID_YES").gameObject;
			popup.noButton = Ui.Button(popup.transform, "No_btn", "ID_NO").gameObject;
			popup.uiTimer = Ui.Add<UITimer>(popup.transform, "Timer");
			popup.uiTimer.foreground = Ui.Sprite(popup.uiTimer.transform, "TimerFill", "TimerFill");
		}
	}
}
