using UnityEngine;
using System.Collections.Generic;

public class WeaponPool : MonoBehaviour {

	private static WeaponPool instance;
	public static WeaponPool Instance {
		get {
			return instance;
		}
	}

	public List<WeaponBase> weapons = new List<WeaponBase>();
	public List<int> bufferSize = new List<int>();

	private Dictionary<string, BetterList<AmmoPool>> weaponsPool = new Dictionary<string, BetterList<AmmoPool>>();

	void Awake() {
		instance = this;
	}

	void Start() {
		int count = 0;
		foreach (WeaponBase w in weapons) {
			if (w.defaultAmmo) {
				w.Init();
				for (int i = 0; i < bufferSize[count]; i++) {
					GameObject poolHolder = new GameObject(w.name);
					poolHolder.transform.parent = transform;
					AmmoPool ammoPool = poolHolder.AddComponent<AmmoPool>();
					ammoPool.FillupCache(
						w.defaultAmmo.GetComponent<ProjectileBase>(), 
						w.CurrentFirerate, 
						w.defaultAmmo.GetComponent<ProjectileBase>().TTL, 
						w.AmmoCountFactor);
					PushWeaponPool(w.name, ammoPool);
				}
			}
			count ++;
		}
	}

	public AmmoPool GetWeaponPool(string poolKey) {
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
