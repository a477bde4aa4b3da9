// The shop catalogue: a part prefab per part of the ShopItemStats rows ("<part>_Level_<n>"), registered under
// the Resources paths that PlayerShip.Load reads, and the ShopManager list that sells them.
using System;
using System.Collections.Generic;
using GoogleFu;
using UnityEngine;

namespace Host.Scenes
{
	public static partial class Catalogue
	{
		// The table's stat columns, by the value names the parts' scripts read.
		static readonly string[] Columns = { "Dmg", "Rpm", "Rotation", "Health", "Speed", "Inertia", "DamageRange", "Range" };

		// Every part of the table: its category and the component (with the pieces it reads) that the category needs.
		static readonly Dictionary<string, KeyValuePair<Inventory.ITEM_TYPE, Action<GameObject>>> Kinds = new Dictionary<string, KeyValuePair<Inventory.ITEM_TYPE, Action<GameObject>>>
		{
			{ "Brewster", Weapon(g => g.AddComponent<WeaponBase>(), WeaponBase.TYPE.BREWSTER) },
			{ "Repeater", Weapon(g => g.AddComponent<Repeater>(), WeaponBase.TYPE.REPEATER) },
			{ "Scattergun", Weapon(g => g.AddComponent<ScatterGun>(), WeaponBase.TYPE.SCATTERGUN) },
			{ "Railgun", Weapon(g => g.AddComponent<WeaponBase>(), WeaponBase.TYPE.RAILGUN) },
			{ "Teslagun", Weapon(TeslaPart, WeaponBase.TYPE.TESALGUN) },
			{ "Bazooka", Weapon(g => g.AddComponent<WeaponBase>(), WeaponBase.TYPE.BAZOOKA) },
			{ "Duck", Kind(Inventory.ITEM_TYPE.HULL, HullPart) },
			{ "Daisy", Kind(Inventory.ITEM_TYPE.HULL, HullPart) },
			{ "Goose", Kind(Inventory.ITEM_TYPE.HULL, HullPart) },
			{ "Sniper", Kind(Inventory.ITEM_TYPE.HULL, HullPart) },
			{ "Bronson", Kind(Inventory.ITEM_TYPE.HULL, HullPart) },
			{ "Shield_MKI", Kind(Inventory.ITEM_TYPE.ARMOR, ShieldPart) },
			{ "Shield_MKII", Kind(Inventory.ITEM_TYPE.ARMOR, ShieldPart) },
			{ "Shield_MKIII", Kind(Inventory.ITEM_TYPE.ARMOR, ShieldPart) },
			{ "Engine40cyl", Kind(Inventory.ITEM_TYPE.ENGINE, EnginePart) },
			{ "Engine50cyl", Kind(Inventory.ITEM_TYPE.ENGINE, EnginePart) },
			{ "Engine70cyl", Kind(Inventory.ITEM_TYPE.ENGINE, EnginePart) },
			{ "Engine90cyl", Kind(Inventory.ITEM_TYPE.ENGINE, EnginePart) },
			{ "Cannon_Turret", Defence(g => Turret<WeaponBase>(g)) },
			{ "Grenade_Turret", Defence(g => Turret<WeaponBase>(g)) },
			{ "Missile_Turret", Defence(g => Turret<MissleTurret>(g)) },
			{ "Railgun_Turret", Defence(g => Turret<WeaponBase>(g)) },
			{ "Minigun_Turret", Defence(MinigunPart) },
			{ "Mine", Defence(MinePart) },
			{ "RecruitTank", Defence(TankPart) },
		};

		public static string Folder(Inventory.ITEM_TYPE category)
		{
			switch (category)
			{
				case Inventory.ITEM_TYPE.HULL: return "Hulls";
				case Inventory.ITEM_TYPE.MAIN_WEAPON: return "Weapons";
				case Inventory.ITEM_TYPE.ARMOR: return "Shields";
				case Inventory.ITEM_TYPE.ENGINE: return "Engines";
				default: return "Defences";
			}
		}

		// The part names of the table in its order, each row name "<part>_Level_0" giving one part.
		public static IEnumerable<string> Parts()
		{
			foreach (string row in ShopItemStats.Instance.rowNames)
			{
				if (row.EndsWith("_Level_0"))
				{
					yield return row.Substring(0, row.Length - "_Level_0".Length);
				}
			}
		}

		// Builds every part prefab and registers it as "Items/<folder>/<part>".
		public static void Register()
		{
			foreach (string name in Parts())
			{
				KeyValuePair<Inventory.ITEM_TYPE, Action<GameObject>> kind = Kinds[name];
				GameObject go = EngineHost.CreatePrefab(name);
				kind.Value(go);
				UpgradeInfo info = go.GetComponent<UpgradeInfo>() ?? go.AddComponent<UpgradeInfo>();
				info.currentLevel = 0;
				info.upgrades = new UpgradeInfo.Upgrade[5];
				for (int i = 0; i < info.upgrades.Length; i++)
				{
					// The values are the columns the part's rows fill; Initialize reads them from its rows.
					List<UpgradeInfo.Upgrade.UpgradeValue> values = new List<UpgradeInfo.Upgrade.UpgradeValue>();
					foreach (string column in Columns)
					{
						if (Filled(name, column))
						{
							UpgradeInfo.Upgrade.UpgradeValue value = new UpgradeInfo.Upgrade.UpgradeValue();
							value.valueName = column;
							values.Add(value);
						}
					}
					info.upgrades[i] = new UpgradeInfo.Upgrade();
					info.upgrades[i].values = values.ToArray();
					// Each level fires the weapon's ammo (TeslaWeapon reads its bolts from the level).
					WeaponBase weapon = go.GetComponent<WeaponBase>();
					info.upgrades[i].upgradeObject = weapon != null ? weapon.defaultAmmo : null;
				}
				// What the part needs in a mission (ammo, barrel, meshes): MissionScene.Combat.cs.
				FitForMissions(go, kind.Key);
				EngineHost.RegisterResource("Items/" + Folder(kind.Key) + "/" + name, go);
			}
		}

		static GameObject Child(Transform parent, string name)
		{
			return EngineHost.CreatePrefab(name, parent);
		}

		static bool Filled(string name, string column)
		{
			for (int i = 0; i < 5; i++)
			{
				if (ShopItemStats.Instance.GetRow(name + "_Level_" + i).GetStringData(column) != "0")
				{
					return true;
				}
			}
			return false;
		}

		// The ShopManager's list for the Planetary Guard: a group per category, an item per part, in the table's order.
		public static void Fill(ShopManager shop)
		{
			ShopManager.ShopList list = new ShopManager.ShopList();
			list.tier = MissionFaction.PLANETARY_GUARD;
			foreach (string name in Parts())
			{
				Inventory.ITEM_TYPE category = Kinds[name].Key;
				ShopManager.ShopList.ShopItem group = list.items.Find(g => g.itemTypes == category);
				if (group == null)
				{
					group = new ShopManager.ShopList.ShopItem();
					group.itemTypes = category;
					list.items.Add(group);
				}
				ShopManager.ShopList.ShopItem.Item item = new ShopManager.ShopList.ShopItem.Item();
				item.item = (GameObject)Resources.Load("Items/" + Folder(category) + "/" + name);
				item.desc = "ID_" + name.ToUpper() + "_DESC";
				// Defences are built from a stock of three a mission, refilled at its start.
				item.isConsumable = category == Inventory.ITEM_TYPE.BUILDABLE_DEFENCE;
				item.maxCountInInventory = item.isConsumable ? 3 : 1;
				group.items.Add(item);
			}
			shop.shopList.Add(list);
		}

		static KeyValuePair<Inventory.ITEM_TYPE, Action<GameObject>> Kind(Inventory.ITEM_TYPE category, Action<GameObject> fit)
		{
			return new KeyValuePair<Inventory.ITEM_TYPE, Action<GameObject>>(category, fit);
		}

		static KeyValuePair<Inventory.ITEM_TYPE, Action<GameObject>> Defence(Action<GameObject> fit)
		{
			return Kind(Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, fit);
		}

		// A player weapon: its kind of WeaponBase, the barrel it fires from and its shot sound.
		static KeyValuePair<Inventory.ITEM_TYPE, Action<GameObject>> Weapon(Func<GameObject, WeaponBase> add, WeaponBase.TYPE type)
		{
			return Kind(Inventory.ITEM_TYPE.MAIN_WEAPON, g =>
			{
				WeaponBase weapon = add(g);
				weapon.isPlayerWeapon = true;
				weapon.playerWepaonType = type;
				weapon.shootSoundID = "Shoot";
				weapon.barrell = Child(g.transform, "Barrel");
			});
		}

		// The tesla gun's bolts: one TeslaProjectile per level plus one, drawn by a line.
		static WeaponBase TeslaPart(GameObject g)
		{
			TeslaWeapon tesla = g.AddComponent<TeslaWeapon>();
			tesla.defaultAmmo = EngineHost.CreatePrefab("TeslaBolt");
			tesla.defaultAmmo.AddComponent<LineRenderer>();
			tesla.defaultAmmo.AddComponent<TeslaProjectile>();
			return tesla;
		}

		// A hull renders itself; its first child is the weapon mount, whose first child the weapon sits in.
		static void HullPart(GameObject g)
		{
			g.AddComponent<MeshRenderer>();
			Hull hull = g.AddComponent<Hull>();
			hull.weaponHolder = Child(g.transform, "WeaponMount");
			Child(hull.weaponHolder.transform, "MainWeaponSlot");
		}

		// PlayerShip takes the armour's first child as the shield flash.
		static void ShieldPart(GameObject g)
		{
			g.AddComponent<Armor>();
			Child(g.transform, "ShieldFlash").AddComponent<MeshRenderer>();
		}

		static void EnginePart(GameObject g)
		{
			Engine engine = g.AddComponent<Engine>();
			engine.explosionSoundIDPerLevel = new string[] { "Explosion", "Explosion", "Explosion", "Explosion", "Explosion" };
		}

		// A trigger sphere that collects the targets in range.
		static TriggerCollector Range(GameObject g, float radius)
		{
			SphereCollider sphere = Child(g.transform, "Range").AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = radius;
			// A defence's range meets what the player's shots meet.
			sphere.gameObject.layer = MissionScene.PlayerShotLayer;
			return sphere.gameObject.AddComponent<TriggerCollector>();
		}

		static WeaponBase Gun<T>(GameObject g, string name) where T : WeaponBase
		{
			T gun = Child(g.transform, name).AddComponent<T>();
			gun.barrell = Child(gun.transform, "Barrel");
			return gun;
		}

		static BuildableWeapon Turret<T>(GameObject g) where T : WeaponBase
		{
			BuildableWeapon turret = g.AddComponent<BuildableWeapon>();
			turret.turretObject = Gun<T>(g, "Turret");
			turret.targetCollector = Range(g, 5f);
			return turret;
		}

		// Two barrels on a turning base, firing while the animator is in Minigun_fire.
		static void MinigunPart(GameObject g)
		{
			BuildableMinigun minigun = g.AddComponent<BuildableMinigun>();
			minigun.turretBaseTransform = Child(g.transform, "TurretBase").transform;
			minigun.turretObject = Gun<WeaponBase>(minigun.turretBaseTransform.gameObject, "Turret");
			minigun.secondTurretObject = Gun<WeaponBase>(minigun.turretBaseTransform.gameObject, "SecondTurret");
			minigun.targetCollector = Range(g, 5f);
			minigun.turretAnimator = g.AddComponent<Animator>();
			minigun.turretAnimator.MapState("Target", "Minigun_fire");
		}

		static void MinePart(GameObject g)
		{
			Mine mine = g.AddComponent<Mine>();
			mine.animationComponent = g.AddComponent<Animation>();
			mine.explosionEffect = EngineHost.CreatePrefab("MineExplosion");
			mine.explosionEffect.AddComponent<ParticleSystem>();
			mine.triggerCollector = Range(g, 2f);
		}

		// The allied tank: a ship with a gun, placed as a Buildable.
		static void TankPart(GameObject g)
		{
			g.AddComponent<Effects>().explosionSoundID = "Explosion";
			RecruitTank tank = g.AddComponent<RecruitTank>();
			tank.shipHullHolder = Child(g.transform, "HullHolder");
			tank.hullGraphics = Child(tank.shipHullHolder.transform, "Hull");
			tank.hullGraphics.AddComponent<MeshRenderer>();
			tank.mainWeapon = Gun<WeaponBase>(tank.shipHullHolder, "Gun");
			tank.closestTargetsCollector = Range(g, 5f);
			g.AddComponent<Buildable>();
		}
	}
}
