/*
 * Sets the armor's shield value from the entries of the current upgrade level.
 */
using UnityEngine;

public class Armor : MonoBehaviour {
	public float shieldValue;
	private UpgradeInfo upgradeInfo;

	public void Init() {
		if(upgradeInfo == null) 
			upgradeInfo = GetComponent <UpgradeInfo>();
		
		if(upgradeInfo) {
			UpgradeInfo.Upgrade upgrade = upgradeInfo.GetCurrentUpgrade();
			if(upgrade != null) {
				foreach (UpgradeInfo.Upgrade.UpgradeValue value in upgrade.values){
					// Only an entry named exactly "Health" applies; if several match, the last one
					// wins.
					if(value.valueName.CompareTo("Health") == 0) {
						shieldValue = value.upgradeValue;
					}
				}
			}
		}
	}

}
