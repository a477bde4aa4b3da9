// The boot UIRoot's settings window: music and effects volumes, reset progress behind a confirmation
// popup, the HUD layout editing, sign-in with the leaderboard and achievement views; and the start
// menu's and hangar's buttons that open it.
using UnityEngine;

namespace Host.Scenes
{
	public static partial class BootScene
	{
		static void AddSettingsWindow(Transform uiRoot)
		{
			SettingsWindow settings = Ui.Window<SettingsWindow>(uiRoot, "SettingsWindow");
			Transform t = settings.transform;
			settings.musicVolumeSlider = Ui.Add<UISlider>(t, "MusicVolume");
			Ui.Label(settings.musicVolumeSlider.transform, "Label", "ID_MUSIC");
			settings.sfxVolumeSlider = Ui.Add<UISlider>(t, "SFXVolume");
			Ui.Label(settings.sfxVolumeSlider.transform, "Label", "ID_SFX");

			// Reset asks first; its Yes button is the window's resetProgress.
			Popup popup = Ui.Add<Popup>(t, "ResetProgressPopup");
			popup.textLabel = Ui.Label(popup.transform, "Text", "ID_RESET_PROGRESS_QUESTION");
			settings.resetProgress = Ui.Button(popup.transform, "ResetYes_btn", "ID_YES").gameObject;
			Shows(Ui.Button(popup.transform, "ResetNo_btn", "ID_NO").gameObject, popup.gameObject, false);
			popup.gameObject.SetActive(false);
			settings.resetProgressPopup = popup;
			Shows(Ui.Button(t, "ResetProgress_btn", "ID_RESET_PROGRESS").gameObject, popup.gameObject, true);

			GameObject back = Ui.Button(t, "SettingsBack_btn", "ID_BACK").gameObject;
			// Layout editing (the HUD is built before this window): the HUD shows over the hangar with its
			// sticks and buttons draggable, until Back.
			HUD hud = uiRoot.GetComponentsInChildren<HUD>(true)[0];
			Configurable[] configurables = hud.GetComponentsInChildren<Configurable>(true);
			settings.showControlConfig = Ui.Button(t, "Controls_btn", "ID_CONTROLS");
			LayoutEditing(settings.showControlConfig.gameObject, configurables, hud, true);
			LayoutEditing(back, configurables, hud, false);
			back.AddComponent<CloseWindow>().windowToClose = settings;

			SignGooglePlay signIn = Ui.Button(t, "SignIn_btn").gameObject.AddComponent<SignGooglePlay>();
			signIn.icon = Ui.Sprite(signIn.transform, "Icon", "games_controller");
			signIn.label = Ui.Label(signIn.transform, "Label");
			Ui.Button(t, "Leaderboards_btn", "ID_LEADERBOARDS").gameObject.AddComponent<ShowGameCenter>().show = ShowGameCenter.Type.LeaderBoards;
			Ui.Button(t, "Achievements_btn", "ID_ACHIEVEMENTS").gameObject.AddComponent<ShowGameCenter>().show = ShowGameCenter.Type.Achievements;

			foreach (WindowBehaviour menu in uiRoot.GetComponentsInChildren<WindowBehaviour>(true))
			{
				if (menu is StartMenu || menu is HangarMenu)
				{
					Shows(Ui.Button(menu.transform, "Settings_btn", "ID_SETTINGS").gameObject, settings.gameObject, true);
				}
			}
		}

		static void LayoutEditing(GameObject button, Configurable[] configurables, HUD hud, bool on)
		{
			EnableConfigurable enable = button.AddComponent<EnableConfigurable>();
			enable.enableConfig = on;
			enable.configurables = configurables;
			Shows(button, hud.gameObject, on);
		}
	}
}
