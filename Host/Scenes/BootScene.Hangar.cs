// The hangar's part windows (hull, weapon, shields, engine, defences) opened by its part tabs, the
// out-of-money popup and the nuke purchase (the parts and the shop list they sell come from Catalogue.cs).
using System.Collections.Generic;
using UnityEngine;

namespace Host.Scenes
{
	public static partial class BootScene
	{
		static void AddHangarWindows(Transform uiRoot)
		{
			Popup popup = Ui.Window<Popup>(uiRoot, "OutOfMoneyPopup");
			popup.gameObject.AddComponent<UIPanel>();
			popup.gameObject.AddComponent<BoxCollider>();
			popup.textLabel = Ui.Label(popup.transform, "Text");

			HangarMenu hangar = uiRoot.GetComponentsInChildren<HangarMenu>(true)[0];
			UIButton template = PartButton();
			Dictionary<Inventory.ITEM_TYPE, GameObject> windows = new Dictionary<Inventory.ITEM_TYPE, GameObject>();
			windows[Inventory.ITEM_TYPE.HULL] = PartWindow<HullSelection>(hangar.transform, "HullSelection", Inventory.ITEM_TYPE.HULL, template, popup).gameObject;
			windows[Inventory.ITEM_TYPE.MAIN_WEAPON] = PartWindow<PartSelectionWindow>(hangar.transform, "WeaponSelection", Inventory.ITEM_TYPE.MAIN_WEAPON, template, popup).gameObject;
			windows[Inventory.ITEM_TYPE.ARMOR] = PartWindow<PartSelectionWindow>(hangar.transform, "ShieldSelection", Inventory.ITEM_TYPE.ARMOR, template, popup).gameObject;
			windows[Inventory.ITEM_TYPE.ENGINE] = PartWindow<PartSelectionWindow>(hangar.transform, "EngineSelection", Inventory.ITEM_TYPE.ENGINE, template, popup).gameObject;
			DefenceSelection defences = PartWindow<DefenceSelection>(hangar.transform, "DefenceSelection", Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, template, popup);
			defences.slotOneInfo = EquipSlot(defences.transform, 1);
			defences.slotTwoInfo = EquipSlot(defences.transform, 2);
			defences.slotThreeInfo = EquipSlot(defences.transform, 3);
			windows[Inventory.ITEM_TYPE.BUILDABLE_DEFENCE] = defences.gameObject;

			// A part tab shows its window and hides the others.
			foreach (HangarSelection tab in hangar.GetComponentsInChildren<HangarSelection>(true))
			{
				tab.partSelectionWindow = windows[tab.itemCategory].GetComponent<PartSelectionWindow>();
				foreach (KeyValuePair<Inventory.ITEM_TYPE, GameObject> window in windows)
				{
					Shows(tab.gameObject, window.Value, window.Key == tab.itemCategory);
				}
			}

			// Five nukes for game currency; the hangar's labels show the bank and the nukes after it.
			BuyNuke nuke = NukeOffer(hangar.transform, "BuyNuke_btn");
			nuke.igcLabel = hangar.igcLabel;
			nuke.bucksLabel = hangar.bucksLabel;
			nuke.nukesLabel = hangar.nukesLabel;
		}

		// A nuke purchase: the button, its price in game currency, its title and price labels.
		static BuyNuke NukeOffer(Transform parent, string name)
		{
			BuyNuke nuke = Ui.Button(parent, name).gameObject.AddComponent<BuyNuke>();
			nuke.currency.currency = ShopManager.CurrencyID.IGC;
			nuke.currency.bank = 500;
			nuke.title = Ui.Label(nuke.transform, "NukeTitle", "ID_NUKES");
			nuke.prize = Ui.Label(nuke.transform, "NukePrice");
			return nuke;
		}

		// A grid button: its icon from the part icons, its level label.
		static UIButton PartButton()
		{
			UIAtlas atlas = EngineHost.CreatePrefab("PartIcons").AddComponent<UIAtlas>();
			atlas.spriteNames.Add("Icon_Default");
			foreach (string part in Catalogue.Parts())
			{
				atlas.spriteNames.Add("Icon_" + part);
			}
			GameObject go = EngineHost.CreatePrefab("PartButton");
			go.AddComponent<BoxCollider>();
			UIButton button = go.AddComponent<UIButton>();
			EngineHost.CreatePrefab("Icon", go.transform).AddComponent<UISprite>().atlas = atlas;
			go.AddComponent<PartSelectionButton>().levelLabel = EngineHost.CreatePrefab("Level", go.transform).AddComponent<UILabel>();
			return button;
		}

		// A part window: the part's name, description, stats now and next, cost, the bank, the buy
		// button, and the grid of part buttons scrolled under the selector.
		static T PartWindow<T>(Transform hangar, string name, Inventory.ITEM_TYPE category, UIButton template, Popup popup) where T : PartSelectionBase
		{
			T window = Ui.Window<T>(hangar, name);
			window.gameObject.AddComponent<UIPanel>();
			Transform t = window.transform;
			window.partCategory = category;
			window.partNameLabel = Ui.Label(t, "PartName");
			window.partDescriptionLabel = Ui.Label(t, "PartDesc");
			window.statsLabels = new PartSelectionBase.PartStatsLabels[2];
			for (int i = 0; i < 2; i++)
			{
				window.statsLabels[i] = new PartSelectionBase.PartStatsLabels();
				window.statsLabels[i].levelHeader = Ui.Label(t, "Level_" + i);
				window.statsLabels[i].statsNames = Ui.Label(t, "StatNames_" + i);
				window.statsLabels[i].stats = Ui.Label(t, "Stats_" + i);
			}
			window.partCostLabel = Ui.Label(t, "Cost");
			window.partIGCBg = Ui.Sprite(t, "CostIGC", "IGC").gameObject;
			window.partBucksBG = Ui.Sprite(t, "CostBucks", "Bucks").gameObject;
			window.IGCBankLabel = BankLabel(t, "Bank_IGC", UIStatsIcon.Stats.IGC);
			window.bucksBankLabel = BankLabel(t, "Bank_Bucks", UIStatsIcon.Stats.BUCKS);
			window.buyButton = Ui.Button(t, "Buy_btn", "ID_BUY");
			window.buyButton.transform.localPosition = new Vector3(6f, -4f, 0f);
			window.partSelectionDragPanel = Ui.Add<UIScrollView>(t, "ScrollView");
			window.partSelectionDragPanel.transform.localPosition = new Vector3(-4f, -4f, 0f);
			window.partSelectionGrid = Ui.Add<UIGrid>(window.partSelectionDragPanel.transform, "Grid");
			window.partSelectionGrid.cellWidth = 1.2f;
			window.selectionButtonTemplate = template;
			window.itemSelector = Ui.Child(t, "Selector").transform;
			window.itemSelector.localPosition = new Vector3(0f, -4f, 0f);
			window.outOfMoneyPopup = popup;
			return window;
		}

		static UILabel BankLabel(Transform parent, string name, UIStatsIcon.Stats stats)
		{
			UILabel label = Ui.Label(parent, name);
			UIStatsIcon icon = label.gameObject.AddComponent<UIStatsIcon>();
			icon.label = label;
			icon.statsToCheck = stats;
			return label;
		}

		// A defence slot: the button that equips the shown defence into it and the icon of the one in it.
		static DefenceSelection.EquipSlotInfo EquipSlot(Transform window, int slot)
		{
			DefenceSelection.EquipSlotInfo info = new DefenceSelection.EquipSlotInfo();
			info.slotEquipButton = Ui.Button(window, "Slot" + slot + "_btn");
			info.slotEquipButton.transform.localPosition = new Vector3(4f + slot * 1.2f, 3f, 0f);
			info.slotIcon = Ui.Sprite(info.slotEquipButton.transform, "Slot" + slot + "_icon");
			return info;
		}
	}
}
