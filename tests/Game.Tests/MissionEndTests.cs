// Issue 12's jobs: a mission played to its end (waves, win and lose), the score, the end screens with the
// medals and the bank, the local high scores and the achievements, driven through the typed commands.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MissionEndTests
	{
		static string[] Into(string button)
		{
			return new[] { "tap JoinPgButton", "wait 3", "tap Map_btn", "wait 1", "tap " + button, "wait 1", "tap StartMission_btn", "wait 3", "tap LoadingScreen", "wait 1" };
		}

		static string Run(params string[] commands)
		{
			StringWriter output = new StringWriter();
			foreach (string command in commands)
			{
				Commands.Run(command, output);
			}
			return output.ToString();
		}

		static AI[] Enemies()
		{
			return Object.FindObjectsOfType(typeof(AI)).Cast<AI>().Where(ai => ai.gameObject.activeInHierarchy && ai.GetStats().shield > 0f).ToArray();
		}

		// An enemy shot down as a projectile hits it (flying and shooting are issue 13's).
		static void Shoot(DestroyableObject target)
		{
			target.CheckCollision(SessionManager.Instance.PlayerShip.gameObject, target.GetStats().shield, false);
		}

		// Shoots every enemy in sight, half a second apart, until the session ends or the time is up.
		static string KillWaves(float seconds)
		{
			StringWriter output = new StringWriter();
			for (float t = 0f; t < seconds && SessionManager.Instance.CurrentSessionState != SessionManager.GameState.GameSessionEnded; t += 0.5f)
			{
				foreach (AI ai in Enemies())
				{
					Shoot(ai);
				}
				Commands.Run("wait 0.5", output);
			}
			return output.ToString();
		}

		static int Bank(ShopManager.CurrencyID id)
		{
			return ProgressManager.singleton.GetCurrency(id).bank;
		}

		static string Errors(string output)
		{
			return string.Join("\n", output.Split('\n').Where(l => l.StartsWith("Error")));
		}

		[Fact]
		public void WavesStartOnTheirTimerSpawnAtTheSpawnersAndKillingAllWins()
		{
			string output = new GameDriver().Play(Into("Mission1"));
			// The first wave starts once the mission has started, 3 s after the tap; its enemies are
			// placed around its spawner, 10 units out, and fly on from there.
			while (Enemies().Length == 0 && Time.time < 20f)
			{
				output += Run("wait 0.02");
			}
			AI[] spawned = Enemies();
			output += Run("wait 0.1");
			Spawner spawner = WaveManager.Instance.waves[0].objectsList[0].spawner;
			Assert.All(spawned, ai => Assert.Equal(10f, Vector3.Distance(ai.transform.position, spawner.transform.position), 0));
			output += Run("wait 3");
			WaveManager waves = WaveManager.Instance;
			Assert.Equal(1, waves.CurrentWave());
			Assert.Equal(5, waves.GetEnemysCount());
			AI[] first = Enemies();
			Assert.Equal(2, first.Length);

			foreach (AI ai in first)
			{
				Shoot(ai);
			}
			output += Run("wait 1");
			Assert.Equal(2, waves.waves[0].CurrentKillCount);
			Assert.Equal(1, waves.CurrentWave());
			Assert.NotEqual(SessionManager.GameState.GameSessionEnded, SessionManager.Instance.CurrentSessionState);

			// The second wave comes at its time, 20 s after the first.
			output += Run("wait 14");
			Assert.Equal(2, waves.CurrentWave());
			output += KillWaves(20f);
			Assert.Equal(3, waves.waves[1].CurrentKillCount);
			Assert.Equal(SessionManager.GameState.GameEnd_Win, SessionManager.Instance.SessionEndState);
			Assert.True(SessionManager.Instance.victoryElements.activeSelf);
			Assert.DoesNotContain("MissionEndScreen", Run("screen"));
			output += Run("wait 11");
			Assert.Contains("MissionEndScreen", Run("screen"));
			Assert.Equal("", Errors(output));
		}

		[Fact]
		public void KillCountWavesWaitForTheKillsOfTheWaveBefore()
		{
			GameDriver game = new GameDriver();
			game.Play();
			ProgressManager.singleton.AddMedals(1);
			ProgressManager.singleton.UpdateMissionStatus(ProgressManager.MissionType.CAMPAIGN, 1);
			ProgressManager.singleton.Save();
			string output = Run(Into("Mission2"));
			Assert.Equal("mission_2", Application.loadedLevelName);
			output += Run("wait 30");
			WaveManager waves = WaveManager.Instance;
			Assert.Equal(1, waves.CurrentWave());
			Assert.Equal(3, Enemies().Length);
			output += KillWaves(1f);
			output += Run("wait 5");
			Assert.Equal(2, waves.CurrentWave());
			output += KillWaves(30f);
			Assert.Equal(SessionManager.GameState.GameEnd_Win, SessionManager.Instance.SessionEndState);
			File.WriteAllText("/tmp/h12-m2.txt", output);
			Assert.Equal("", Errors(output));
		}

		[Fact]
		public void TimerMissionIsWonBySurviving()
		{
			GameDriver game = new GameDriver();
			game.Play();
			ProgressManager.singleton.SelectMissionSet(ProgressManager.MissionType.BONUS)[0].isLocked = false;
			ProgressManager.singleton.openAllMissions = true;
			string output = Run(Into("BonusMission1"));
			Assert.Equal("mission_bonus_1", Application.loadedLevelName);
			output += Run("wait 80");
			Assert.NotEqual(SessionManager.GameState.GameSessionEnded, SessionManager.Instance.CurrentSessionState);
			output += Run("wait 15");
			Assert.Equal(SessionManager.GameState.GameEnd_Win, SessionManager.Instance.SessionEndState);
		}
	
		[Fact]
		public void WinningMission1CountsTheMedalsBanksOnceAndOpensMission2()
		{
			GameDriver game = new GameDriver();
			string output = game.Play(Into("Mission1"));
			output += KillWaves(60f);
			ulong score = SessionManager.Instance.GetCurrentScore();
			Assert.True(score >= 1000UL);
			output += Run("wait 11");
			string end = Run("screen");
			Assert.Contains("MissionEndScreen", end);
			Assert.DoesNotContain("HUD", end);
			Assert.Contains("label MissionName: ID_MISSION_1_TITLE", end);
			// Three lives and the unharmed colony add their bonuses to the score reported and banked.
			Assert.Contains("label Value: 10000 X 3", end);
			Assert.Contains("label Total: 30000", end);
			Assert.Contains("label Value: 10000 X 100.0", end);
			int final = PlayerPrefs.GetInt("mission_1Local_HighScore_0");
			Assert.InRange((ulong)final, score + 40000, SessionManager.Instance.GetCurrentScore());
			int igc = final / 1000;
			Assert.Equal(igc, Bank(ShopManager.CurrencyID.IGC));
			Assert.Equal(igc, PlayerPrefs.GetInt("Progress_IGC"));
			Assert.Equal(3, ProgressManager.singleton.GetCurrentStarCount());
			Assert.True(ProgressManager.singleton.selectedMission.isPassed);

			output += Run("tap BonusScoreWindow", "wait 12");
			end = Run("screen");
			Assert.Contains("label IGCEarned: ", end);
			Assert.Contains("sprite MedalIcon: Icon_Medal_DONT_DIE", end);
			Assert.All(Object.FindObjectOfType<MissionEndScreen>().medals, m => Assert.Equal(Color.white, m.medalIcon.color));
			Assert.Contains("label RankScore: " + final, end);

			output += Run("tap MainMenu_btn", "wait 2");
			Assert.Equal("Menu", Application.loadedLevelName);
			string menu = Run("screen");
			Assert.Contains("HangarMenu", menu);
			Assert.Contains("label IGC: " + igc, menu);
			Assert.Equal(igc, Bank(ShopManager.CurrencyID.IGC));

			menu = Run("tap Map_btn", "wait 1", "screen");
			Assert.Contains("label Medals: 3", menu);
			Assert.Contains("sprite Planet: Planet_Gold_active", menu);
			// Enough medals: the first tap on mission 2 unlocks it, the next selects it.
			output += Run("tap Mission2", "wait 1");
			Assert.False(ProgressManager.singleton.SelectMissionSet(ProgressManager.MissionType.CAMPAIGN)[1].isLocked);
			Assert.False(Object.FindObjectOfType<MapWindow>().GetComponentsInChildren<MissionSelectButton>()[1].lockImage.activeSelf);
			output += Run("tap Mission2", "wait 1");
			Assert.Equal("mission_2", ProgressManager.singleton.selectedMission.sceneToLoad);
			Assert.Equal("", Errors(output));

			// A new start finds the bank, the medals and the high score saved.
			new GameDriver(game.DataDir).Play();
			Assert.Equal(igc, Bank(ShopManager.CurrencyID.IGC));
			Assert.Equal(3, ProgressManager.singleton.GetCurrentStarCount());
			Assert.Equal(final, PlayerPrefs.GetInt("mission_1Local_HighScore_0"));
			Assert.True(ProgressManager.singleton.SelectMissionSet(ProgressManager.MissionType.CAMPAIGN)[0].isPassed);
		}

		[Fact]
		public void RestartingAWonMissionDoesNotBankItAgain()
		{
			new GameDriver().Play(Into("Mission1"));
			KillWaves(60f);
			Run("wait 11");
			int igc = Bank(ShopManager.CurrencyID.IGC);
			Assert.True(igc >= 41);
			Run("tap RestartButton", "wait 3");
			Assert.Equal("mission_1", Application.loadedLevelName);
			Assert.Contains("label PushToPlay", Run("screen"));
			Assert.Equal(igc, Bank(ShopManager.CurrencyID.IGC));
			Run("tap LoadingScreen", "wait 5");
			Assert.Equal(0UL, SessionManager.Instance.GetCurrentScore());
			Assert.Equal(3, SessionManager.Instance.PlayerShip.GetStats().CurrentLifes);
		}
	
		// The player ship shot down, as an enemy projectile would, then the respawn awaited.
		static string LoseShip()
		{
			PlayerShip ship = SessionManager.Instance.PlayerShip;
			ship.CheckCollision(ship.gameObject, ship.GetStats().shield + ship.GetStats().health, false);
			return Run("wait 5");
		}

		[Fact]
		public void LosingTheLastLifeShowsTheFailScreenWithItsWaysOut()
		{
			string output = new GameDriver().Play(Into("Mission1"));
			output += Run("wait 5");
			output += LoseShip() + LoseShip();
			Assert.Equal(1, SessionManager.Instance.PlayerShip.GetStats().CurrentLifes);
			output += LoseShip();
			Assert.Equal(0, SessionManager.Instance.PlayerShip.GetStats().CurrentLifes);
			Assert.Contains("OutOfLifesPopup", Run("screen"));
			output += Run("tap No_btn", "wait 1");
			Assert.Equal(SessionManager.GameState.GameEnd_Lose, SessionManager.Instance.SessionEndState);
			Assert.DoesNotContain("MissionFailScreen", Run("screen"));
			output += Run("wait 3");
			string fail = Run("screen");
			Assert.Contains("MissionFailScreen", fail);
			Assert.DoesNotContain("MissionEndScreen", fail);
			Assert.DoesNotContain("HUD", fail);
			Assert.Contains("label MissionState:  Apparently getting destroyed is a bad thing, somehow ?", fail);
			Assert.Contains("button RestartButton", fail);
			Assert.Contains("button NextMission_btn", fail);
			Assert.Equal(0, Bank(ShopManager.CurrencyID.IGC));
			Assert.Equal(0, ProgressManager.singleton.GetCurrentStarCount());
			Assert.False(ProgressManager.singleton.selectedMission.isPassed);

			output += Run("tap NextMission_btn", "wait 2");
			string map = Run("screen");
			Assert.Equal("Menu", Application.loadedLevelName);
			Assert.Contains("MapPanel", map);
			Assert.DoesNotContain("MissionFailScreen", map);
			Assert.True(ProgressManager.singleton.SelectMissionSet(ProgressManager.MissionType.CAMPAIGN)[1].isLocked);
			Assert.Equal(0, Bank(ShopManager.CurrencyID.IGC));
			Assert.Equal("", Errors(output));
		}

		[Fact]
		public void LosingTheDefendedColonyLosesTheMission()
		{
			string output = new GameDriver().Play(Into("Mission1"));
			output += Run("wait 5");
			Colony colony = (Colony)SessionManager.Instance.CurrentPlanet.colony;
			colony.CheckCollision(Enemies()[0].gameObject, colony.GetStats().shield, false);
			output += Run("wait 1");
			Assert.Empty(WaveManager.Instance.winLoseConfig.objectToDefend);
			Assert.Equal(SessionManager.GameState.GameEnd_Lose, SessionManager.Instance.SessionEndState);
			output += Run("wait 3");
			string fail = Run("screen");
			Assert.Contains("label MissionState:  All Defendables are destroyed ! ", fail);

			output += Run("tap MainMenu_btn", "wait 2");
			Assert.Equal("Menu", Application.loadedLevelName);
			Assert.Contains("HangarMenu", Run("screen"));
			Assert.Equal("", Errors(output));
		}
	}
}
