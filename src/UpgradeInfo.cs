/*
 * Stores upgrade data for each level, indexed by currentLevel, and tracks the level the object
 * started at. Start clamps currentLevel into range and records it, so LevelUp can raise the level
 * only to one above that start, however often it is called. Initialize overwrites every value from
 * a stats sheet row keyed by the object's name and the level index.
 */
using UnityEngine;

public class UpgradeInfo : MonoBehaviour {
	public int currentLevel = 1;

	[System.Serializable]
	public class Upgrade {
		[System.Serializable]
		public class UpgradeValue {
			public string valueName;
			public float upgradeValue;
		}

		public UpgradeValue[] values;
		public GameObject upgradeObject;
	}
 
	public Upgrade[] upgrades;

	private int levelAtStart;
	public int LevelUpLevel() { return levelAtStart + 1;}

	void Start() {
		if(currentLevel < 0) {
			currentLevel = 0;
		} else if(currentLevel > MaxLevel()) {
			currentLevel = MaxLevel();
		}
		levelAtStart = currentLevel;
	}

	public void Initialize() {

		int count = 0;
		foreach (Upgrade upgrade in upgrades) {
			GoogleFu.ShopItemStatsRow sisRow = GoogleFu.ShopItemStats.Instance.GetRow(this.name + "_Level_"+ count);

			foreach(Upgrade.UpgradeValue value in upgrade.values) {
				value.upgradeValue = System.Convert.ToSingle(sisRow.GetStringData(
					value.valueName
					));
			}

			count++;
		}
	}

	public Upgrade GetCurrentUpgrade() {

		// Levels at or beyond the array length return null.
		if(currentLevel < upgrades.Length && upgrades.Length > 0) {
			return upgrades[currentLevel];
		}
		return null;
	}

	public void LevelUp() {
		if(currentLevel < MaxLevel()) {
			currentLevel = (levelAtStart + 1);;
		}
	}

	public int MaxLevel() {
		return upgrades.Length - 1;
	}

	public void Reset() {
		currentLevel = 1;
	}


}
