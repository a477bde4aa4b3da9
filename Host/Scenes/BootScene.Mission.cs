// The boot UIRoot's mission windows: the map with its mission buttons and description, the loading
// screen, the HUD and the pause window; and the hangar's button that opens the map.
using GoogleFu;
using UnityEngine;

namespace Host.Scenes
{
	public static partial class BootScene
	{
		/// <summary>
		/// Builds the map, loading screen, HUD and pause window under the UIRoot. The hangar must
		/// already be built: its HangarMenu is taken as element 0 of the lookup, and an empty
		/// result would throw IndexOutOfRangeException.
		/// </summary>
		static void AddMissionWindows(Transform uiRoot)
		{
			GameObject map = AddMap(uiRoot);
			HangarMenu hangar = uiRoot.GetComponentsInChildren<HangarMenu>(true)[0];
			// The hangar's Map button gets a ShowWindow with show set to true, so a tap opens the
			// map panel that AddMap returns.
			Shows(Ui.Button(hangar.transform, "Map_btn", "ID_MAP").gameObject, map, true);

			LoadingScreen loading = Ui.Window<LoadingScreen>(uiRoot, "LoadingScreen");
			loading.gameObject.AddComponent<BoxCollider>();
			loading.gameObject.AddComponent<TweenPosition>().duration = 0.5f;
			Ui.Label(loading.transform, "Loading", "ID_LOADING");
			loading.pushToPlayIndicator = Ui.Label(loading.transform, "PushToPlay", "ID_PUSH_TO_PLAY").gameObject;

			// The HUD is built here, before the pause window. AddSettingsWindow later looks the
			// HUD up by index 0 and collects its Configurable controls, so this call has to come
			// before that one.
			AddHud(uiRoot);

			HUDPause pause = Ui.Window<HUDPause>(uiRoot, "HUDPause");
			pause.resumeGameButton = Ui.Button(pause.transform, "Resume_btn", "ID_RESUME").gameObject;
			pause.resumeGameButton.AddComponent<UIBehaviour>();
			pause.restartLevel_btn = Ui.Button(pause.transform, "Restart_btn", "ID_RESTART").gameObject;
			pause.backToMenuButton = Ui.Button(pause.transform, "MainMenu_btn", "ID_MAIN_MENU").gameObject;
			pause.backToMenuButton.AddComponent<UIBehaviour>();
		}

		// A ShowWindow on a button: a tap shows (or hides) the element.
		static void Shows(GameObject button, GameObject element, bool show)
		{
			// Each call adds a new ShowWindow, so a button passed more than once carries several.
			// The hangar tabs get one per part window: true for their own window and false for
			// each of the others.
			ShowWindow showWindow = button.AddComponent<ShowWindow>();
			showWindow.elementToShow = element;
			showWindow.show = show;
		}

		// MapPanel: the medals earned, a button per campaign and bonus mission, back, and the description.
		static GameObject AddMap(Transform uiRoot)
		{
			// MapWindow sits on the same object as the WindowBehaviour, so map.transform and
			// panel.transform are the same. The mission sets below become children of the panel.
			WindowBehaviour panel = Ui.Window<WindowBehaviour>(uiRoot, "MapPanel");
			MapWindow map = panel.gameObject.AddComponent<MapWindow>();
			panel.gameObject.AddComponent<TweenPosition>().duration = 0.5f;
			map.medalsLabel = Ui.Label(panel.transform, "Medals", "0");
			// The description is built first because the start button, and every mission button in
			// AddMissionButtons, read map.descriptionPanel and its TweenPosition.
			map.descriptionPanel = AddDescription(panel.transform);
			map.startMission = Ui.Button(map.descriptionPanel.transform, "StartMission_btn", "ID_START");

			map.backButton = Ui.Button(panel.transform, "MapBack_btn", "ID_BACK").gameObject;
			map.backButton.AddComponent<MapBackButton>();
			// Back hides the whole map panel, alongside whatever MapBackButton does.
			Shows(map.backButton, panel.gameObject, false);

			// The not-enough-medals notice starts hidden and its OK button hides it again. Each
			// mission button receives it as the element to show when medals fall short.
			GameObject notEnough = Ui.Child(panel.transform, "NotEnoughMedals");
			Ui.Label(notEnough.transform, "NotEnoughMedalsText", "ID_NOT_ENOUGH_MEDALS");
			Shows(Ui.Button(notEnough.transform, "NotEnoughMedalsOk_btn", "ID_OK").gameObject, notEnough, false);
			notEnough.SetActive(false);

			// One button is made per row of each mission table, so a campaign with N rows yields
			// Mission1 to MissionN.
			AddMissionButtons(map, "Campaign", "Mission", ProgressManager.MissionType.CAMPAIGN, CampaignMissions.Instance.Rows.Count, notEnough);
			AddMissionButtons(map, "Bonus", "BonusMission", ProgressManager.MissionType.BONUS, BonusMissions.Instance.Rows.Count, notEnough);
			return panel.gameObject;
		}

		static void AddMissionButtons(MapWindow map, string setName, string buttonName, ProgressManager.MissionType type, int count, GameObject notEnough)
		{
			GameObject set = Ui.Child(map.transform, setName);
			TweenPosition descriptionTween = map.descriptionPanel.GetComponent<TweenPosition>();
			for (int i = 0; i < count; i++)
			{
				// Names and labels are one-based while missionID is zero-based. For i = 0 this
				// gives "Mission1", labelled "1", with missionID 0.
				UIButton uiButton = Ui.Button(set.transform, buttonName + (i + 1), (i + 1).ToString());
				GameObject button = uiButton.gameObject;
				button.AddComponent<UISprite>().spriteName = "MissionButton";
				// A tap both shows the description panel and plays its slide tween through
				// PlayTween.
				Shows(button, map.descriptionPanel.gameObject, true);
				button.AddComponent<PlayTween>().targetTween = descriptionTween;
				MissionSelectButton select = button.AddComponent<MissionSelectButton>();
				select.missionType = type;
				select.missionID = i;
				select.mapWindow = map;
				select.missionButtonRoot = set;
				select.selectedColor = Color.green;
				select.elementToShowIfNotEnoughMedals = notEnough;
				select.background = Ui.Sprite(button.transform, "Planet", "Planet_Brown_active");
				// Three medal sprites per button, matching the three medal objectives built in
				// AddDescription.
				select.stars = new UISprite[3];
				for (int s = 0; s < select.stars.Length; s++)
				{
					select.stars[s] = Ui.Sprite(button.transform, "Medal" + (s + 1), "Medal_brown_active");
				}
				select.lockImage = Ui.Sprite(button.transform, "Lock", "Lock").gameObject;
				select.requiredMedalsObj = Ui.Sprite(button.transform, "RequiredMedalsIcon", "Icon_Medal").gameObject;
				select.requiredMedalsLabel = Ui.Label(button.transform, "RequiredMedals", "0");
			}
		}

		static DescriptionPanel AddDescription(Transform panel)
		{
			DescriptionPanel description = Ui.Add<DescriptionPanel>(panel, "DescriptionPanel");
			description.gameObject.AddComponent<TweenPosition>().duration = 0.5f;
			Transform t = description.transform;
			description.missionTitleLabel = Ui.Label(t, "MissionTitle");
			description.missionDescLabel = Ui.Label(t, "MissionDescription");
			description.mainObjectiveLabel = Ui.Label(t, "MainObjective");
			description.secondaryObjectiveLabel = Ui.Label(t, "SecondaryObjective");
			description.medalObjectives = new DescriptionPanel.MedalObjective[3];
			for (int i = 0; i < description.medalObjectives.Length; i++)
			{
				description.medalObjectives[i] = new DescriptionPanel.MedalObjective();
				description.medalObjectives[i].descriptionLabel = Ui.Label(t, "MedalGoal" + (i + 1));
				description.medalObjectives[i].medalIconSprite = Ui.Sprite(t, "MedalGoalIcon" + (i + 1));
			}
			description.showLeaderBoard = Ui.Button(t, "Leaderboard_btn", "ID_LEADERBOARD");
			// The panel starts inactive; only a mission button's ShowWindow brings it up.
			description.gameObject.SetActive(false);
			return description;
		}

		// HUD: score, bucks, lives, multiplier, the wave or time left, the medal goals, the wave banner,
		// the mission's opening numbers, the respawn countdown and the pause button.
		static void AddHud(Transform uiRoot)
		{
			HUD hud = Ui.Window<HUD>(uiRoot, "HUD");
			Transform t = hud.transform;
			hud.scoreLabel = Ui.Label(t, "Score", "0");
			hud.bucksLabel = Ui.Label(t, "Bucks", "0");
			hud.lifesLabel = Ui.Label(t, "Lifes", "X 0");
			hud.waveLabel = Ui.Label(t, "Wave");
			hud.waveMeter = Ui.Add<UISlider>(t, "WaveMeter");

			MultiplierElement multiplier = Ui.Add<MultiplierElement>(t, "Multiplier");
			TweenScale pulse = multiplier.gameObject.AddComponent<TweenScale>();
			pulse.to = Vector3.one * 1.5f;
			pulse.duration = 0.25f;
			// When the pulse finishes, the tween calls OnTweenFinished on the multiplier by name.
			// It scales to 1.5 over 0.25 seconds.
			pulse.onFinished.Add(new EventDelegate(multiplier, "OnTweenFinished"));
			multiplier.label = Ui.Label(multiplier.transform, "MultiplierLabel", "1");
			multiplier.progressSlider = Ui.Sprite(multiplier.transform, "MultiplierProgress", "MultiplierBar");
			hud.multiplierLabel = multiplier;

			UILabel banner = Ui.Label(t, "WaveStartingInfo");
			banner.gameObject.AddComponent<Animation>().SetClipLength("WaveIncoming", 2f);
			hud.waveStartingInfo = banner.gameObject;

			MissionBeginText begin = Ui.Add<MissionBeginText>(t, "MissionBeginText");
			UIPanel numbers = Ui.Add<UIPanel>(begin.transform, "MissionNumbers");
			numbers.gameObject.AddComponent<Animation>().SetClipLength("NumbersLeftToRight", 3f);
			begin.numberAnimation = numbers;
			hud.missionBeginText = begin;
			hud.missionNumberAnimation = numbers;

			UITimer respawn = Ui.Add<UITimer>(t, "RespawnTimer");
			respawn.time = 3f;
			// The HUD's respawnFill and the timer's foreground are one and the same sprite, so the
			// HUD sees the fill the three-second timer drives.
			hud.respawnFill = respawn.foreground = Ui.Sprite(respawn.transform, "RespawnFill", "RespawnBar");
			hud.respawnTimer = respawn.gameObject;

			hud.firstObjectiveIconBG = Ui.Sprite(t, "MedalGoalBG1");
			hud.firstObjectiveIcon = Ui.Sprite(t, "MedalGoal1");
			hud.secondObjectiveIconBG = Ui.Sprite(t, "MedalGoalBG2");
			hud.secondObjectiveIcon = Ui.Sprite(t, "MedalGoal2");
			hud.thirdObjectiveIconBG = Ui.Sprite(t, "MedalGoalBG3");
			hud.thirdObjectiveIcon = Ui.Sprite(t, "MedalGoal3");

			hud.pause_btn = Ui.Button(t, "Pause_btn", "ID_PAUSE").gameObject;
			// This adds the two sticks and then, through AddHudButtons, the special, nuke and
			// build buttons. Their Configurable components are what the settings window gathers
			// for layout editing.
			AddHudControls(t);
		}
	}
}
