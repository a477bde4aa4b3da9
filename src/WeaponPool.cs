/*
 * Pre-builds ammo pools per weapon and hands them out by weapon name. Start takes each weapon with
 * default ammo and creates child objects, each carrying an AmmoPool filled from that weapon. It
 * stores them in a list under the weapon's name. GetWeaponPool pops from that list, and
 * PushWeaponPool puts pools back.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponPool : MonoBehaviour {

	private static WeaponPool instance;
	public static WeaponPool Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// bufferSize runs parallel to weapons: entry i is the pool count for weapon i.
	/// </summary>
	public List<WeaponBase> weapons = new List<WeaponBase>();
	public List<int> bufferSize = new List<int>();

	private Dictionary<string, BetterList<AmmoPool>> weaponsPool = new Dictionary<string, BetterList<AmmoPool>>();

	void Awake() {
		instance = this;
	}

	void Start() {
		int count = 0;
		foreach (WeaponBase weapon in weapons) {
			if (weapon.defaultAmmo) {
				weapon.Init();
				for (int i = 0; i < bufferSize[count]; i++) {
					GameObject poolHolder = new GameObject(weapon.name);
					poolHolder.transform.parent = transform;
					AmmoPool ammoPool = poolHolder.AddComponent<AmmoPool>();
					ammoPool.FillupCache(
						weapon.defaultAmmo.GetComponent<ProjectileBase>(), 
						weapon.CurrentFirerate, 
						weapon.defaultAmmo.GetComponent<ProjectileBase>().TTL, 
						weapon.AmmoCountFactor);
					PushWeaponPool(weapon.name, ammoPool);
				}
			}
			// Advances even for skipped weapons, which keeps bufferSize aligned by index.
			count ++;
		}
	}

	public AmmoPool GetWeaponPool(string poolKey) {
		// Returns null for an unknown name or when every pool for that name has been taken.
		if (weaponsPool.ContainsKey(poolKey) && weaponsPool[poolKey].size > 0) {
			return weaponsPool[poolKey].Pop();
		}
		return null;
	}

	public void PushWeaponPool(string name, AmmoPool ammoPoolComponent) {
		if (ammoPoolComponent == null) {
			return;
		}
		if (weaponsPool.ContainsKey(name)) {
			weaponsPool[name].Add(ammoPoolComponent);
		}
		else {
			BetterList<AmmoPool> tmpList = new BetterList<AmmoPool>();
			tmpList.Add(ammoPoolComponent);
			weaponsPool.Add(name, tmpList);
		}
	}
}
