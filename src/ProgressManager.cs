using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleFu;

/// <summary>
/// Keeps the player's progress: the campaign and bonus missions built from the GoogleFu tables, the
/// medals earned, the bank in both currencies, and saves all of it in PlayerPrefs.
/// </summary>
public class ProgressManager : SingletonMonoBehaviour<ProgressManager>
{
	public enum MissionType
	{
		CAMPAIGN,
		BONUS
	}

	public enum StarType
	{
		PASS_LEVEL,
		SCORE_AT_LEAST,
		DONT_DIE,
		PASS_LEVEL_X_TIME,
		NO_DAMAGE_TO_COLONY,
		NO_DAMAGE_TO_SHIELD,
		NO_TOWERS,
		DONT_USE_SPECIALS
	}

	[Serializable]
	public class StarTypesStrings
	{
		public StarType starType;

		public string description;
	}

	/// <summary>
	/// isPassed is set once the star's goal has been met in some run; isAlreadyEarned once that pass
	/// has been counted into the medals.
	/// </summary>
	[Serializable]
	public class MissionStar
	{
		public StarType starType;
		public string starPassValue;
		public bool isPassed;
		public bool isAlreadyEarned;
	}

	[Serializable]
	public class MissionConfig
	{
		[Serializable]
		public class Mission
		{
			/// <summary>
			/// Zero-based position in its set.
			/// </summary>
			public int id;
			public MissionType missionType;
			public string title;
			public string description;
			public string mainObjectives;
			public string secondaryObjectives;
			public MissionStar[] stars;
			public int unlockStarCount;
			public string sceneToLoad;
			public bool isLocked;
			public bool isPassed;
		}

		public MissionType missionType;
		public List<Mission> missions = new List<Mission>();
	}

	private const string SAVE_PREFIX = "Progress_";

	public List<StarTypesStrings> starDescriptions = new List<StarTypesStrings>();

	public bool openAllMissions;

	public MissionFaction selectedFaction;

	public MissionConfig.Mission selectedMission;

	private List<MissionConfig> missionConfigs = new List<MissionConfig>();

	private ShopManager.Currency[] bank;

	/// <summary>
	/// Stars earned in missions plus medals bought.
	/// </summary>
	private int medals;

	/// <summary>
	/// Made from its prefab in scene 0, it stays for the whole game.
	/// </summary>
	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	/// <summary>
	/// Builds both mission sets from the tables, all passes cleared, and starts an empty bank. Load
	/// then puts the saved progress over it.
	/// </summary>
	public void InitMissionConfigs()
	{
		this.missionConfigs = new List<MissionConfig>();
		MissionConfig campaign = new MissionConfig();
		campaign.missionType = MissionType.CAMPAIGN;
		foreach (CampaignMissionsRow row in CampaignMissions.Instance.Rows)
		{
			campaign.missions.Add(this.CreateMission(MissionType.CAMPAIGN, campaign.missions.Count, row.GetStringData));
		}
		this.missionConfigs.Add(campaign);

		MissionConfig bonus = new MissionConfig();
		bonus.missionType = MissionType.BONUS;
		foreach (BonusMissionsRow row in BonusMissions.Instance.Rows)
		{
			bonus.missions.Add(this.CreateMission(MissionType.BONUS, bonus.missions.Count, row.GetStringData));
		}
		this.missionConfigs.Add(bonus);

		this.bank = new ShopManager.Currency[2];
		for (int i = 0; i < this.bank.Length; i++)
		{
			this.bank[i] = new ShopManager.Currency();
			this.bank[i].currency = (ShopManager.CurrencyID)i;
		}
		this.medals = 0;
		this.selectedMission = null;
	}

	/// <summary>
	/// Both tables have the same columns, read by name through GetStringData.
	/// </summary>
	private MissionConfig.Mission CreateMission(MissionType type, int id, Func<string, string> cell)
	{
		MissionConfig.Mission mission = new MissionConfig.Mission();
		mission.id = id;
		mission.missionType = type;
		mission.title = Localization.Get(cell("TITLE"));
		mission.description = Localization.Get(cell("DESC"));
		mission.mainObjectives = Localization.Get(cell("MAINOBJECTIVES"));
		mission.secondaryObjectives = Localization.Get(cell("SECONDARYOBJECTIVES"));
		mission.unlockStarCount = int.Parse(cell("UNLOCK"));
		mission.sceneToLoad = cell("SCENE");
		mission.isLocked = true;
		mission.stars = new MissionStar[3];
		for (int i = 0; i < mission.stars.Length; i++)
		{
			mission.stars[i] = new MissionStar();
			mission.stars[i].starType = (StarType)Enum.Parse(typeof(StarType), cell("STAR" + (i + 1) + "TYPE"));
			mission.stars[i].starPassValue = cell("STAR" + (i + 1) + "VALUE");
		}
		return mission;
	}

	/// <summary>
	/// Unlocks every mission whose medal count is reached, or all of them when openAll or
	/// openAllMissions is set. It never locks a mission again.
	/// </summary>
	public void InitMissionDatabase(bool openAll)
	{
		foreach (MissionConfig config in this.missionConfigs)
		{
			foreach (MissionConfig.Mission mission in config.missions)
			{
				if (openAll || this.openAllMissions || mission.unlockStarCount <= this.GetCurrentStarCount())
				{
					mission.isLocked = false;
				}
			}
		}
	}

	public List<MissionConfig.Mission> SelectMissionSet(MissionType type)
	{
		foreach (MissionConfig config in this.missionConfigs)
		{
			if (config.missionType == type)
			{
				return config.missions;
			}
		}
		return null;
	}

	public void SelectMission(MissionType type, int missionID)
	{
		this.selectedMission = this.SelectMissionSet(type)[missionID];
	}

	/// <summary>
	/// Unlocks the mission once the medals earned reach its unlock count.
	/// </summary>
	public void UpdateMissionStatus(MissionType type, int missionID)
	{
		MissionConfig.Mission mission = this.SelectMissionSet(type)[missionID];
		if (this.openAllMissions || mission.unlockStarCount <= this.GetCurrentStarCount())
		{
			mission.isLocked = false;
		}
	}

	/// <summary>
	/// Marks the selected mission passed, and counts each passed star into the medals the first
	/// time only.
	/// </summary>
	public void UpdateSelectedMissionPassedStatus(bool passed)
	{
		this.selectedMission.isPassed = this.selectedMission.isPassed || passed;
		foreach (MissionStar star in this.selectedMission.stars)
		{
			if (star.isPassed && !star.isAlreadyEarned)
			{
				star.isAlreadyEarned = true;
				this.medals++;
			}
		}
	}

	public int GetCurrentStarCount()
	{
		return this.medals;
	}

	public void AddMedals(int medals)
	{
		this.medals += medals;
	}

	public string GetStarDescription(StarType type, string passValue)
	{
		foreach (StarTypesStrings eachDescription in this.starDescriptions)
		{
			if (eachDescription.starType == type)
			{
				return eachDescription.description + passValue;
			}
		}
		return null;
	}

	public ShopManager.Currency GetCurrency(ShopManager.CurrencyID id)
	{
		return this.bank[(int)id];
	}

	public void AddToBank(ShopManager.CurrencyID id, ulong amount)
	{
		this.GetCurrency(id).bank += (int)amount;
	}

	/// <summary>
	/// Takes the amount from the bank, or returns false and takes nothing when the bank holds less.
	/// </summary>
	public bool WithdrawFromBank(ShopManager.CurrencyID id, int amount)
	{
		ShopManager.Currency currency = this.GetCurrency(id);
		if (currency.bank < amount)
		{
			return false;
		}
		currency.bank -= amount;
		return true;
	}

	/// <summary>
	/// Each mission is kept as one int of flags: 1 unlocked, 2 passed, 4/8/16 star passed, 32/64/128
	/// star earned.
	/// </summary>
	public void Save()
	{
		foreach (ShopManager.Currency currency in this.bank)
		{
			PlayerPrefs.SetInt(SAVE_PREFIX + currency.currency, currency.bank);
		}
		PlayerPrefs.SetInt(SAVE_PREFIX + "Medals", this.medals);
		PlayerPrefs.SetInt(SAVE_PREFIX + "OpenAllMissions", this.openAllMissions ? 1 : 0);
		foreach (MissionConfig config in this.missionConfigs)
		{
			foreach (MissionConfig.Mission mission in config.missions)
			{
				int flags = (mission.isLocked ? 0 : 1) | (mission.isPassed ? 2 : 0);
				for (int i = 0; i < mission.stars.Length; i++)
				{
					flags |= (mission.stars[i].isPassed ? 4 << i : 0) | (mission.stars[i].isAlreadyEarned ? 32 << i : 0);
				}
				PlayerPrefs.SetInt(SAVE_PREFIX + mission.missionType + "_" + mission.id, flags);
			}
		}
	}

	/// <summary>
	/// Reads back what Save wrote; anything never saved keeps its current value.
	/// </summary>
	public void Load()
	{
		foreach (ShopManager.Currency currency in this.bank)
		{
			if (PlayerPrefs.HasKey(SAVE_PREFIX + currency.currency))
			{
				currency.bank = PlayerPrefs.GetInt(SAVE_PREFIX + currency.currency);
			}
		}
		if (PlayerPrefs.HasKey(SAVE_PREFIX + "Medals"))
		{
			this.medals = PlayerPrefs.GetInt(SAVE_PREFIX + "Medals");
		}
		if (PlayerPrefs.HasKey(SAVE_PREFIX + "OpenAllMissions"))
		{
			this.openAllMissions = PlayerPrefs.GetInt(SAVE_PREFIX + "OpenAllMissions") == 1;
		}
		foreach (MissionConfig config in this.missionConfigs)
		{
			foreach (MissionConfig.Mission mission in config.missions)
			{
				string key = SAVE_PREFIX + mission.missionType + "_" + mission.id;
				if (!PlayerPrefs.HasKey(key))
				{
					continue;
				}
				int flags = PlayerPrefs.GetInt(key);
				mission.isLocked = (flags & 1) == 0;
				mission.isPassed = (flags & 2) != 0;
				for (int i = 0; i < mission.stars.Length; i++)
				{
					mission.stars[i].isPassed = (flags & (4 << i)) != 0;
					mission.stars[i].isAlreadyEarned = (flags & (32 << i)) != 0;
				}
			}
		}
	}

	/// <summary>
	/// Back to a first start: the saved progress is overwritten with an empty one.
	/// </summary>
	public void ClearSaves()
	{
		this.ResetProgress(false);
	}

	/// <summary>
	/// The player's reset: missions, medals, bank and the ship's saved gear are cleared. Missions
	/// opened by a purchase stay open.
	/// </summary>
	public void ClearAllProgress()
	{
		this.ResetProgress(this.openAllMissions);
		SessionManager.Instance.PlayerShip.ClearSaves();
	}

	private void ResetProgress(bool openAll)
	{
		this.openAllMissions = openAll;
		this.InitMissionConfigs();
		this.InitMissionDatabase(false);
		this.Save();
	}
}
