/*
 * Computes a hull's effective speed, rotation, health and inertia as base values plus the current
 * upgrade's bonuses, and exposes them through read-only properties. These values are set only in
 * Start. Each one stays zero if there is no UpgradeInfo, no current upgrade, or no entry with that
 * exact name.
 */
using UnityEngine;

public class Hull : MonoBehaviour {

	public enum TYPE {
		DUCK,
		DAISY,
		DIVER,
		BOMBER
	}

	public TYPE hullType;
	public float speed = 5.0f;
	public float health = 10.0f;
	public float rotation = 1.0f;
	public float inertia = 2.0f;

	public GameObject weaponHolder;
	private float currentSpeed = 0;
	private float currentHealth = 0;
	private float currentRotation = 0;
	private float currentInertia = 0;
	private UpgradeInfo upgradeInfo;


	public void Start() {
		if(upgradeInfo == null) 
			upgradeInfo = GetComponent <UpgradeInfo>();

		if(upgradeInfo != null) {
			UpgradeInfo.Upgrade upgrade = upgradeInfo.GetCurrentUpgrade();
			if(upgrade != null) {
				foreach (UpgradeInfo.Upgrade.UpgradeValue value in upgrade.values){
					if(value.valueName == "Speed") {
						// Each stat adds its bonus to the base; for example, speed 5 with a Speed
						// bonus of 2 gives 7.
						currentSpeed = speed + value.upgradeValue;
					} else if(value.valueName == "Rotation") {
						currentRotation = rotation + value.upgradeValue;
					} else if(value.valueName == "Health") {
						currentHealth = health + value.upgradeValue;
					} else if(value.valueName == "Inertia") {
						currentInertia = inertia + value.upgradeValue;
					}
				}
			}
		}
	}

	void OnDestroy() {
	}
	public float CurrentSpeed {
		get { return currentSpeed; }
	}
	public float CurrentHealth {
		get { return currentHealth; }
	}
	public float CurrentRotation  {
		get { return currentRotation;}
	}
	public float CurrentInertia  {
		get { return currentInertia;}
	}
}
