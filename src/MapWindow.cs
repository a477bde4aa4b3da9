/*
 * Shows the player's medal count and starts the selected mission. Start waits for
 * ProgressManager.singleton before hooking StartGame to the start button, and OnDestroy unhooks
 * it. StartGame banks the session's space bucks and hands off to StartGameLoading. That coroutine
 * slides the description panel and this window out and shows the loading screen. It then loads
 * ProgressManager's selected scene, saves, and deactivates this window. Update keeps the medal
 * label in step with the bank every frame.
 */
using System;
using System.Collections;
using UnityEngine;

public class MapWindow : MonoBehaviour
{
	public enum MissionType
	{
		CAMPAIGN,
		BONUS
	}

	[Serializable]
	public class MedalObjective
	{
		public UILabel description;

		public UISprite medalIcon;
	}

	[Serializable]
	public class MissionSelection
	{
		public MissionType missionType;

		public MissionFaction faction;

		public GameObject missionPanel;
	}

	public UIButton startMission;

	public DescriptionPanel descriptionPanel;

	public UILabel medalsLabel;

	public GameObject[] campaignMissionsSet;

	public MissionSelection[] missionSets;

	public GameObject backButton;

	private MissionSelection currentMissionSetSelection;

	private MissionSelectButton[] ngCampaingBtns;

	private string sceneToLoad;

	public int currentStarCount;

	private ProgressManager.MissionType missionType;

	private TweenPosition tweenPosition;

	/// <summary>
	/// Hands out the list held in selectedMissionSet itself, not a copy, so changes made by callers
	/// show up here.
	/// </summary>
	public System.Collections.Generic.List<ProgressManager.MissionConfig.Mission> CurrentMissionSet
	{
		get
		{
			return selectedMissionSet;
		}
	}

	private System.Collections.Generic.List<ProgressManager.MissionConfig.Mission> selectedMissionSet;

	private void UpdateLabels(UITweener tween)
	{
	}

	private void Update()
	{
		// Rewriting the label every frame picks up any change to the star count without needing an
		// event; the null checks cover frames before ProgressManager exists.
		if (medalsLabel != null && ProgressManager.singleton != null)
		{
			medalsLabel.text = ProgressManager.singleton.GetCurrentStarCount().ToString();
		}
	}
	
	private void OnEnable()
	{
		// OnEnable can run before ProgressManager is created. The early return skips hiding
		// HangarMenu and setting the label, and Update fills the label in once the singleton
		// appears.
		if (ProgressManager.singleton == null)
		{
			return;
		}
		
		NGUIManager.singleton.ShowWindow("HangarMenu", false);
		medalsLabel.text = ProgressManager.singleton.GetCurrentStarCount().ToString();
	}

	private void Awake()
	{
		// Cached in Awake so StartGameLoading can play it in reverse without a lookup.
		tweenPosition = GetComponent<TweenPosition>();
	}

	private IEnumerator Start()
	{
		// Polls once per frame, so the click handler is attached only after ProgressManager exists
		// and StartGame can use it without a null check.
		while (ProgressManager.singleton == null)
		{
			yield return null;
		}

		if (startMission)
		{
			UIEventListener.Get(startMission.gameObject).onClick += StartGame;
		}
	}

	private void OnDestroy()
	{
		if (startMission)
		{
			// Removes the handler added in Start so the listener stops calling into this destroyed
			// component. If Start never got that far, removing an absent delegate does nothing.
			UIEventListener.Get(startMission.gameObject).onClick -= StartGame;
		}
	}

	/// <summary>
	/// Banks the session's space bucks before loading. The loading runs on NGUIManager, because
	/// CloseAllActiveWindows hides this window and would stop a coroutine of its own.
	/// </summary>
	private void StartGame(GameObject go)
	{
		if (SessionManager.Instance != null)
		{
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, SessionManager.Instance.GetCurrentBucks());
		}

		// The window must be active so its own tweenPosition can run while StartGameLoading plays
		// it out.
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		NGUIManager.singleton.StartCoroutine(StartGameLoading());
	}

	private void DisableDescWindow(UITweener tween)
	{
		tween.gameObject.SetActive(false);
	}

	private IEnumerator StartGameLoading()
	{
		// Without a TweenPosition on the panel the wait loop is skipped and the panel is hidden at
		// once. Otherwise Play(false) runs the tween backwards, and the loop waits while the tween
		// component stays enabled.
		TweenPosition descTweenPosition = descriptionPanel.GetComponent<TweenPosition>();
		if (descTweenPosition != null)
		{
			descTweenPosition.Play(false);
		}
		while (descTweenPosition != null && descTweenPosition.enabled)
		{
			yield return null;
		}

		descriptionPanel.gameObject.SetActive(false);

		tweenPosition.Play(false);
		SoundManager.singleton.StopMusic();
		SoundManager.singleton.Play("MissionIntro");
		NGUIManager.singleton.CloseAllActiveWindows();
		// The loading screen slides in before the wait below, so it covers the scene while the
		// load runs.
		LoadingScreen loadingScreen = (LoadingScreen)NGUIManager.singleton.ShowWindow("LoadingScreen", true);
		if (loadingScreen)
		{
			loadingScreen.LevelLoaded(false);
			TweenPosition loadingTween = loadingScreen.GetComponent<TweenPosition>();
			loadingTween.Play(true);
		}

		// The one-second pause gives the loading tween and the intro sound time to play before the
		// scene load starts.
		yield return new WaitForSeconds(1.0f);
		SoundManager.singleton.ClearPool();
		// With a Pro license the scene loads asynchronously, and the loop yields each frame until
		// the load is done; otherwise a blocking LoadLevel is used.
		if (Application.HasProLicense())
		{
			AsyncOperation asyncOP = Application.LoadLevelAsync(ProgressManager.singleton.selectedMission.sceneToLoad);
			while (!asyncOP.isDone)
			{
				yield return null;
			}
		}
		else
		{
			Application.LoadLevel(ProgressManager.singleton.selectedMission.sceneToLoad);
		}

		// The ship and progress are saved only once the new level is in place. GC.Collect then
		// frees what the old scene left behind, and LevelLoaded(true) tells the loading screen to
		// finish.
		SessionManager.Instance.PlayerShip.Save();
		ProgressManager.singleton.Save();
		GC.Collect();
		loadingScreen.LevelLoaded(true);

		sceneToLoad = null;
		gameObject.SetActive(false);
	}

	public void UpdateMissionButtons()
	{
		// Passing true includes inactive children, so hidden mission buttons are refreshed as
		// well.
		MissionSelectButton[] buttons = GetComponentsInChildren<MissionSelectButton>(true);
		foreach (MissionSelectButton button in buttons)
		{
			button.UpdateMissions();
		}

		UpdateLabels(null);
	}

	/// <summary>
	/// Returns the description of the first entry in starDescriptions whose starType matches, with
	/// passValue appended; for example, description "A" and passValue "B" give "AB". If no entry
	/// matches, it returns null.
	/// </summary>
	private string GetStarDescription(ProgressManager.StarType type, string passValue)
	{
		foreach (ProgressManager.StarTypesStrings eachDescription in ProgressManager.singleton.starDescriptions)
		{
			if (eachDescription.starType == type)
			{
				string returnValue = eachDescription.description;
				returnValue += passValue;

				return returnValue;
			}
		}

		return null;
	}
}
