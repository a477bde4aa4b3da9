// Scene 0 (boot): InitializeGame with its prefabs, the UIRoot with its windows, and the managers.
using System.Collections.Generic;
using UnityEngine;

namespace Host.Scenes
{
	public static partial class BootScene
	{
		// The ship's starting parts, by their Resources folder under "Items/" (PlayerShip.Load's folders).
		const string StartHull = "Duck", StartWeapon = "Brewster", StartArmor = "Shield_MKI", StartEngine = "Engine40cyl";

		public static void Build()
		{
			Transform uiRoot = BuildUiRoot();
			AddHangarWindows(uiRoot);
			AddStoreWindows(uiRoot);
			AddMissionWindows(uiRoot);
			AddMissionEndWindows(uiRoot);
			AddSettingsWindow(uiRoot);

			// The managers are kept across scenes, as the progress manager is.
			GameObject managers = new GameObject("Managers");
			managers.AddComponent<DontDestroy>();
			Ui.Add<SoundManager>(managers.transform, "SoundManager");
			Catalogue.Fill(Ui.Add<ShopManager>(managers.transform, "ShopManager"));
			new GameObject("StoreManager").AddComponent<StoreManager>();

			InitializeGame init = new GameObject("InitializeGame").AddComponent<InitializeGame>();
			init.player = PlayerPrefab();
			init.progressManger = EngineHost.CreatePrefab("ProgressManager");
			ProgressManager progress = init.progressManger.AddComponent<ProgressManager>();
			// The medal goals' texts, each followed by its pass value, for every star type the mission rows use.
			Star(progress, ProgressManager.StarType.PASS_LEVEL, "Pass the level");
			Star(progress, ProgressManager.StarType.SCORE_AT_LEAST, "Score at least ");
			Star(progress, ProgressManager.StarType.DONT_DIE, "Don't die");
			Star(progress, ProgressManager.StarType.PASS_LEVEL_X_TIME, "Pass the level in seconds: ");
			Star(progress, ProgressManager.StarType.NO_DAMAGE_TO_COLONY, "Colony kept at percent: ");
			Star(progress, ProgressManager.StarType.NO_DAMAGE_TO_SHIELD, "Shield kept at percent: ");
			Star(progress, ProgressManager.StarType.NO_TOWERS, "Build no defences");
			init.progressManger.AddComponent<DontDestroy>();
			init.rules = ScriptableObject.CreateInstance<Rules>();
		}

		static void Star(ProgressManager progress, ProgressManager.StarType type, string description)
		{
			ProgressManager.StarTypesStrings star = new ProgressManager.StarTypesStrings();
			star.starType = type;
			star.description = description;
			progress.starDescriptions.Add(star);
		}

		static Transform BuildUiRoot()
		{
			GameObject root = new GameObject("UI Root");
			root.AddComponent<UIRoot>();
			root.AddComponent<NGUIManager>();
			// The interface camera sits in the windows' plane, as NGUI's does: a widget is on screen at depth 0, so the
			// shoot stick's offset from its centre is a flat one.
			Camera camera = Ui.Add<Camera>(root.transform, "Camera");
			camera.orthographic = true;
			camera.gameObject.AddComponent<UICamera>();

			StartMenu start = Ui.Window<StartMenu>(root.transform, "Start Menu", true);
			start.faction = MissionFaction.PLANETARY_GUARD;
			start.joinPgButton = Ui.Button(start.transform, "JoinPgButton", "Join the Planetary Guard");

			HangarMenu hangar = Ui.Window<HangarMenu>(root.transform, "HangarMenu");
			hangar.igcLabel = Ui.Label(hangar.transform, "IGC");
			hangar.bucksLabel = Ui.Label(hangar.transform, "Bucks");
			hangar.nukesLabel = Ui.Label(hangar.transform, "Nukes");
			// The part tabs: a tap moves the menu camera to the part (HangarSelection keeps the tab's part).
			PartTab(hangar.transform, "HullTab", Inventory.ITEM_TYPE.HULL, MainMenuCamera.TargetPoint.HULL);
			PartTab(hangar.transform, "ShieldsTab", Inventory.ITEM_TYPE.ARMOR, MainMenuCamera.TargetPoint.SHIELDS);
			PartTab(hangar.transform, "EngineTab", Inventory.ITEM_TYPE.ENGINE, MainMenuCamera.TargetPoint.ENGINE);
			PartTab(hangar.transform, "WeaponTab", Inventory.ITEM_TYPE.MAIN_WEAPON, MainMenuCamera.TargetPoint.WEAPON);
			PartTab(hangar.transform, "DefencesTab", Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, MainMenuCamera.TargetPoint.DEFENCES);
			return root.transform;
		}

		static void PartTab(Transform parent, string name, Inventory.ITEM_TYPE category, MainMenuCamera.TargetPoint point)
		{
			UIButton button = Ui.Button(parent, name);
			button.gameObject.AddComponent<UIToggle>();
			button.gameObject.AddComponent<MenuCameraLookAt>().lookAt = point;
			HangarSelection selection = button.gameObject.AddComponent<HangarSelection>();
			selection.itemCategory = category;
			selection.cameraLookAtPoint = point;
		}

		// The player ship: hull holder with the part slots, the weapon holder, and the parts it starts with.
		static GameObject PlayerPrefab()
		{
			GameObject go = EngineHost.CreatePrefab("PlayerShip");
			go.AddComponent<Rigidbody>();
			Stats stats = go.AddComponent<Stats>();
			stats.isPlayer = true;
			Effects effects = go.AddComponent<Effects>();
			effects.explosionSoundID = "Explosion";
			effects.respawnSoundID = "Respawn";
			effects.respawnEffect = MissionScene.PoolEffect("RespawnEffect");

			Inventory inventory = go.AddComponent<Inventory>();
			inventory.tier = MissionFaction.PLANETARY_GUARD;
			inventory.items.Add(Owned(Inventory.ITEM_TYPE.MAIN_WEAPON, "Weapons/" + StartWeapon));
			inventory.items.Add(Owned(Inventory.ITEM_TYPE.HULL, "Hulls/" + StartHull));
			inventory.items.Add(Owned(Inventory.ITEM_TYPE.ARMOR, "Shields/" + StartArmor));
			inventory.items.Add(Owned(Inventory.ITEM_TYPE.ENGINE, "Engines/" + StartEngine));
			inventory.items.Add(Owned(Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, null));

			PlayerShip ship = go.AddComponent<PlayerShip>();
			ship.shipHullHolder = Ui.Child(go.transform, "HullHolder");
			ship.partSlots.hullSlot = Ui.Child(ship.shipHullHolder.transform, "HullSlot").transform;
			ship.partSlots.armorSlot = Ui.Child(ship.shipHullHolder.transform, "ArmorSlot").transform;
			ship.partSlots.engineSlot = Ui.Child(ship.shipHullHolder.transform, "EngineSlot").transform;
			ship.partSlots.engineSlot.localPosition = new Vector3(0f, 0f, -1f);
			ship.mainWeaponHolder = Ui.Child(go.transform, "WeaponHolder");
			ship.shipHull = Load<Hull>("Hulls/" + StartHull);
			ship.mainWeapon = Load<WeaponBase>("Weapons/" + StartWeapon);
			ship.armor = Load<Armor>("Shields/" + StartArmor);
			ship.engine = Load<Engine>("Engines/" + StartEngine);
			AddPlayerCombat(ship);
			return go;
		}

		static T Load<T>(string path) where T : Component
		{
			return ((GameObject)Resources.Load("Items/" + path)).GetComponent<T>();
		}

		// An inventory category holding one owned part at level 0 (none when path is null).
		static Inventory.InventoryItem Owned(Inventory.ITEM_TYPE category, string path)
		{
			Inventory.InventoryItem item = new Inventory.InventoryItem();
			item.category = category;
			List<Inventory.InventoryItem.InventoryInfo> infos = new List<Inventory.InventoryItem.InventoryInfo>();
			if (path != null)
			{
				Inventory.InventoryItem.InventoryInfo info = new Inventory.InventoryItem.InventoryInfo();
				info.item = (GameObject)Resources.Load("Items/" + path);
				info.maxCount = 1;
				info.currentCount = 1;
				infos.Add(info);
			}
			item.inventory = infos.ToArray();
			return item;
		}
	}
}
