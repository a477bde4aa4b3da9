// Issue 11's jobs: the mission map, starting a mission, the HUD and the pause window, driven through the typed commands.
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MissionTests
	{
		/// <summary>
		/// ToMap taps from the start menu into the hangar and on to the map. Each wait gives the
		/// screen change time to run before the next tap lands.
		/// </summary>
		static readonly string[] ToMap = { "tap JoinPgButton", "wait 3", "tap Map_btn", "wait 1" };
		/// <summary>
		/// IntoMission1 repeats ToMap, picks Mission1 and starts it. It stops on the loading
		/// screen, so a caller still has to tap LoadingScreen to begin play.
		/// </summary>
		static readonly string[] IntoMission1 = { "tap JoinPgButton", "wait 3", "tap Map_btn", "wait 1", "tap Mission1", "wait 1", "tap StartMission_btn", "wait 3" };

		/// <summary>
		/// Then returns a new array with first's commands followed by more's. For example,
		/// Then(ToMap, "tap Mission1") gives 4 + 1 = 5 commands. Neither input array is written, so
		/// the shared static sequences stay the same for every test.
		/// </summary>
		static string[] Then(string[] first, params string[] more)
		{
			string[] all = new string[first.Length + more.Length];
			first.CopyTo(all, 0);
			more.CopyTo(all, first.Length);
			return all;
		}

		/// <summary>
		/// Screen runs the "screen" command into a StringWriter and returns its text. The
		/// assertions search that text for panel names and for "label Name: text" and "sprite Name:
		/// ..." lines.
		/// </summary>
		static string Screen()
		{
			StringWriter output = new StringWriter();
			Commands.Run("screen", output);
			return output.ToString();
		}

		[Fact]
		public void MapShowsTheMissionsAndTheSelectedMissionsGoals()
		{
			// Each test builds its own GameDriver, and the Commands.Run calls after Play act on
			// the game it leaves running.
			new GameDriver().Play(ToMap);
			string map = Screen();
			Assert.Contains("MapPanel", map);
			Assert.DoesNotContain("HangarMenu", map);
			// A new game has no medals, so the first button has no lock and the second shows its
			// lock with 1 medal needed.
			Assert.Contains("label Medals: 0", map);
			MissionSelectButton[] buttons = Object.FindObjectOfType<MapWindow>().GetComponentsInChildren<MissionSelectButton>();
			Assert.Equal(33, buttons.Length);
			Assert.False(buttons[0].lockImage.activeSelf);
			Assert.True(buttons[1].lockImage.activeSelf);
			Assert.Equal("1", buttons[1].requiredMedalsLabel.text);

			// Tapping a locked mission selects nothing and shows the not-enough-medals text. Its
			// OK button has to close that text before Mission1 is tapped.
			Commands.Run("tap Mission2", TextWriter.Null);
			Assert.Null(ProgressManager.singleton.selectedMission);
			Assert.Contains("label NotEnoughMedalsText", Screen());

			Commands.Run("tap NotEnoughMedalsOk_btn", TextWriter.Null);
			Commands.Run("tap Mission1", TextWriter.Null);
			// After a second's wait, the screen carries the selected mission's title, main
			// objective and medal goals.
			Commands.Run("wait 1", TextWriter.Null);
			string description = Screen();
			Assert.Equal("mission_1", ProgressManager.singleton.selectedMission.sceneToLoad);
			Assert.Contains("label MissionTitle: ID_MISSION_1_TITLE", description);
			Assert.Contains("label MainObjective: ID_OBJECTIVE_DESTROY", description);
			// The 15000 score goal is the one whose gauge the HUD test later checks as a fill.
			Assert.Contains("label MedalGoal2: Score at least 15000", description);
			Assert.Contains("sprite MedalGoalIcon3: Icon_Medal_DONT_DIE", description);

			// MapBack_btn closes the map and shows the hangar again.
			Commands.Run("tap MapBack_btn", TextWriter.Null);
			string back = Screen();
			Assert.Contains("HangarMenu", back);
			Assert.DoesNotContain("MapPanel", back);
		}

		[Fact]
		public void EnoughMedalsUnlockAMission()
		{
			new GameDriver().Play(ToMap);
			// One medal meets the 1 shown on Mission2's lock, so the tap refused in the test above
			// now leaves campaign mission index 1 unlocked.
			ProgressManager.singleton.AddMedals(1);
			Commands.Run("tap Mission2", TextWriter.Null);
			Assert.False(ProgressManager.singleton.SelectMissionSet(ProgressManager.MissionType.CAMPAIGN)[1].isLocked);
			Assert.Contains("label Medals: 1", Screen());
		}

		[Fact]
		public void StartLoadsTheMissionBehindTheLoadingScreenAndATapStartsIt()
		{
			GameDriver game = new GameDriver();
			// "wait 0.8" stops before loading ends, so the intro object and the loading screen can
			// be seen mid-load. The "wait 2" below lets mission_1 finish loading.
			game.Play(Then(ToMap, "tap Mission1", "wait 1", "tap StartMission_btn", "wait 0.8"));
			Assert.NotNull(GameObject.Find("MissionIntro"));
			Assert.Contains("LoadingScreen", Screen());
			Commands.Run("wait 2", TextWriter.Null);
			Assert.Equal("mission_1", Application.loadedLevelName);
			// Starting a mission writes Player.txt to this driver's data directory. It also sets
			// the lowest bit of the first campaign mission's progress pref; "& 1" reads only that
			// bit.
			Assert.True(File.Exists(Path.Combine(game.DataDir, "Player.txt")));
			Assert.Equal(1, PlayerPrefs.GetInt("Progress_CAMPAIGN_0") & 1);
			string loading = Screen();
			Assert.Contains("LoadingScreen", loading);
			Assert.Contains("label PushToPlay", loading);
			// Until the loading screen is tapped, the session waits in PreWarmUp with time stopped
			// and the ship on its spawn point.
			Assert.Equal(SessionManager.GameState.PreWarmUp, SessionManager.Instance.CurrentSessionState);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(SessionManager.Instance.playerSpawnPosition.position, SessionManager.Instance.PlayerShip.transform.position);

			Commands.Run("tap LoadingScreen", TextWriter.Null);
			Commands.Run("wait 1", TextWriter.Null);
			string hud = Screen();
			Assert.Contains("HUD", hud);
			Assert.DoesNotContain("LoadingScreen", hud);
			Assert.NotEqual(SessionManager.GameState.PreWarmUp, SessionManager.Instance.CurrentSessionState);
		}

		[Fact]
		public void HudCountsTheWavesAndShowsScoreLivesAndGoals()
		{
			// Five seconds after tapping in, the first of two waves is announced as incoming, with
			// score, bucks and multiplier at their starting values.
			new GameDriver().Play(Then(IntoMission1, "tap LoadingScreen", "wait 5"));
			string first = Screen();
			Assert.Contains("label Wave: ID_WAVE 1/2", first);
			Assert.Contains("label WaveStartingInfo: ID_WAVE_INCOMING", first);
			Assert.Contains("label Score: 0", first);
			Assert.Contains("label Bucks: 0", first);
			// The lives label is checked against the ship's own stats rather than against a fixed
			// count.
			Assert.Contains("label Lifes: X " + SessionManager.Instance.PlayerShip.GetStats().CurrentLifes, first);
			Assert.Contains("label MultiplierLabel: 1", first);
			Assert.Contains("sprite MedalGoal2: Icon_Medal_SCORE_AT_LEAST", first);

			// The score is added directly, and the 20-second wait carries play into the second
			// wave.
			SessionManager.Instance.AddScore(1500);
			Commands.Run("wait 20", TextWriter.Null);
			string second = Screen();
			Assert.Contains("label Wave: ID_WAVE 2/2", second);
			Assert.Contains("label Score: 1500", second);
			// The score goal's gauge is drawn as a fill: 1500 of 15000.
			Assert.Contains("sprite MedalGoal2: Icon_Medal_SCORE_AT_LEAST (fill 0.10)", second);
		}

		// The mission's opening text and numbers show on each start, a restart amid the numbers too, and hide a while
		// after the numbers have run.
		[Fact]
		public void MissionBeginTextShowsOnEachStartAndHidesAfterItsNumbers()
		{
			// The HUD is looked up once, and the same reference is read again after each restart
			// below.
			new GameDriver().Play(Then(IntoMission1, "tap LoadingScreen", "wait 1"));
			HUD hud = Object.FindObjectOfType<HUD>();
			// Two passes, each of which pauses, restarts, waits out the reload and taps in. This
			// checks the opening text on a second restart as well as the first.
			for (int start = 0; start < 2; start++)
			{
				foreach (string command in new[] { "tap Pause_btn", "tap Restart_btn", "wait 2", "tap LoadingScreen", "wait 1" })
				{
					Commands.Run(command, TextWriter.Null);
				}
				Assert.True(hud.missionBeginText.gameObject.activeSelf);
				Assert.True(hud.missionNumberAnimation.gameObject.activeSelf);
				// Seven seconds is long enough for the numbers to run and for both objects to be
				// switched off.
				Commands.Run("wait 7", TextWriter.Null);
				Assert.False(hud.missionBeginText.gameObject.activeSelf);
				Assert.False(hud.missionNumberAnimation.gameObject.activeSelf);
			}
		}

		[Fact]
		public void PauseStopsTimeAndResumesRestartsOrGoesToTheMenu()
		{
			new GameDriver().Play(Then(IntoMission1, "tap LoadingScreen", "wait 5", "tap Pause_btn"));
			Assert.Contains("HUDPause", Screen());
			Assert.Equal(0f, Time.timeScale);
			// While paused, Time.time must not move across a two-second wait.
			float before = Time.time;
			Commands.Run("wait 2", TextWriter.Null);
			Assert.Equal(before, Time.time);

			Commands.Run("tap Resume_btn", TextWriter.Null);
			Assert.Equal(1f, Time.timeScale);
			Assert.Contains("HUD", Screen());

			// The old session is kept so the test can show that Restart reloads mission_1 with a
			// different SessionManager, back at the push-to-play prompt.
			SessionManager old = SessionManager.Instance;
			Commands.Run("tap Pause_btn", TextWriter.Null);
			Commands.Run("tap Restart_btn", TextWriter.Null);
			Commands.Run("wait 2", TextWriter.Null);
			Assert.Equal("mission_1", Application.loadedLevelName);
			Assert.NotSame(old, SessionManager.Instance);
			Assert.Contains("label PushToPlay", Screen());

			Commands.Run("tap LoadingScreen", TextWriter.Null);
			Commands.Run("wait 1", TextWriter.Null);
			Commands.Run("tap Pause_btn", TextWriter.Null);
			// Leaving through MainMenu_btn loads the Menu scene with the hangar showing and
			// timeScale back at 1, so the menu is not left frozen.
			Commands.Run("tap MainMenu_btn", TextWriter.Null);
			Commands.Run("wait 1", TextWriter.Null);
			string menu = Screen();
			Assert.Equal("Menu", Application.loadedLevelName);
			Assert.Contains("HangarMenu", menu);
			Assert.DoesNotContain("HUDPause", menu);
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
