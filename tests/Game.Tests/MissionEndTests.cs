// Issue 12's jobs: a mission played to its end (waves, win and lose), the score, the end screens with the
// medals and the bank, the local high scores and the achievements, driven through the typed commands.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.GameDriver;

namespace Game.Tests
{
	public class MissionEndTests
	{
		static string[] Into(string button)
		{
			return new[] { "tap JoinPgButton", "wait 3", "tap Map_btn", "wait 1", "tap " + button, "wait 1", "tap StartMission_btn", "wait 3", "tap LoadingScreen", "wait 1" };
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

		// Shoots every enemy in sight, half a second apart, until the session ends or the time is up; an
		// enemy is shot once its wave has placed it (it was there half a second before).
		static string KillWaves(float seconds)
		{
			StringWriter output = new StringWriter();
			AI[] seen = new AI[0];
			for (float t = 0f; t < seconds && SessionManager.Instance.CurrentSessionState != SessionManager.GameState.GameSessionEnded; t += 0.5f)
			{
				foreach (AI ai in Enemies().Intersect(seen))
				{
					Shoot(ai);
				}
				seen = Enemies();
				Commands.Run("wait 0.5", output);
			}
			return output.ToString();
		}

		// The player ship shot down, as an enemy projectile would, then the respawn awaited.
		static string LoseShip()
		{
			PlayerShip ship = SessionManager.Instance.PlayerShip;
			ship.CheckCollision(ship.gameObject, ship.GetStats().shield + ship.GetStats().health, false);
			return Run("wait 5");
		}

		static int Active<T>() where T : Component
		{
			return Object.FindObjectsOfType(typeof(T)).Cast<T>().Count(c => c.gameObject.activeInHierarchy);
		}

		static int Bank(ShopManager.CurrencyID id)
		{
			return ProgressManager.singleton.GetCurrency(id).bank;
		}

		static void NoErrors(string output)
		{
			// GameCenter logs an empty achievement list (a first sign-in) as "Error: no achievements found".
			int error = output.Replace("Error: no achievements found", "").IndexOf("Error:");
			Assert.True(error < 0, error < 0 ? "" : output.Replace("Error: no achievements found", "").Substring(error));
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
			NoErrors(output);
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
			output += Run("wait 10");
			WaveManager waves = WaveManager.Instance;
			Assert.Equal(1, waves.CurrentWave());
			Assert.Equal(3, Enemies().Length);
			output += KillWaves(1f);
			output += Run("wait 5");
			Assert.Equal(2, waves.CurrentWave());
			output += KillWaves(30f);
			Assert.Equal(SessionManager.GameState.GameEnd_Win, SessionManager.Instance.SessionEndState);
			NoErrors(output);
		}

		[Fact]
		public void TimerMissionIsWonBySurvivingItsTime()
		{
			GameDriver game = new GameDriver();
			game.Play();
			ProgressManager.singleton.SelectMissionSet(ProgressManager.MissionType.BONUS)[0].isLocked = false;
			string output = Run(Into("BonusMission1"));
			Assert.Equal("mission_bonus_1", Application.loadedLevelName);
			Assert.Equal(90f, WaveManager.Instance.winLoseConfig.survivalTimer);
			// Every wave shot down is no win here: the 90 s must pass.
			output += KillWaves(80f);
			Assert.Equal(3, WaveManager.Instance.CurrentWave());
			Assert.NotEqual(SessionManager.GameState.GameSessionEnded, SessionManager.Instance.CurrentSessionState);
			output += KillWaves(15f);
			Assert.Equal(SessionManager.GameState.GameEnd_Win, SessionManager.Instance.SessionEndState);
			NoErrors(output);
		}

		[Fact]
		public void WinningMission1CountsTheMedalsBanksOnceAndOpensMission2()
		{
			GameDriver game = new GameDriver();
			string output = game.Play(Into("Mission1"));
			// The colony bombed to half its shield.
			Colony colony = (Colony)SessionManager.Instance.CurrentPlanet.colony;
			colony.CheckCollision(colony.gameObject, colony.GetStats().shield / 2f, false);
			output += KillWaves(60f);
			ulong score = SessionManager.Instance.GetCurrentScore();
			Assert.True(score >= 1000UL);
			output += Run("wait 11");
			string end = Run("screen");
			Assert.Contains("MissionEndScreen", end);
			Assert.DoesNotContain("HUD", end);
			Assert.Contains("label MissionName: ID_MISSION_1_TITLE", end);
			// Three lives and the colony at about half (a shot or two more hit it in the fight) add their bonuses to
			// the score reported and banked.
			Assert.Contains("label Value: 10000 X 3", end);
			Assert.Contains("label Total: 30000", end);
			System.Text.RegularExpressions.Match defence = System.Text.RegularExpressions.Regex.Match(end, "label Value: 10000 X \\d+\\.\\d\\s+label Total: (\\d+)");
			Assert.True(defence.Success, end);
			ulong bonus = ulong.Parse(defence.Groups[1].Value);
			Assert.InRange(bonus, 4500UL, 5000UL);
			int final = PlayerPrefs.GetInt("mission_1Local_HighScore_0");
			Assert.InRange((ulong)final, score + 30000 + bonus, SessionManager.Instance.GetCurrentScore());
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
			NoErrors(output);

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
			Assert.True(igc >= 40);
			Run("tap RestartButton", "wait 3");
			Assert.Equal("mission_1", Application.loadedLevelName);
			Assert.Contains("label PushToPlay", Run("screen"));
			Assert.Equal(igc, Bank(ShopManager.CurrencyID.IGC));
			Run("tap LoadingScreen", "wait 5");
			Assert.Equal(0UL, SessionManager.Instance.GetCurrentScore());
			Assert.Equal(3, SessionManager.Instance.PlayerShip.GetStats().CurrentLifes);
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
			NoErrors(output);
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
			NoErrors(output);
		}

		[Fact]
		public void KillsScoreThroughTheHitAndScoreMultipliersAndRulesGiveTheBoxes()
		{
			string output = new GameDriver().Play(Into("Mission1"));
			while (Enemies().Length < 2 && Time.time < 30f)
			{
				output += Run("wait 0.1");
			}
			output += Run("wait 0.5");
			SessionManager session = SessionManager.Instance;
			Assert.Equal(0UL, session.GetCurrentScore());
			Assert.Equal(1UL, session.GetScoreMultiplier());
			AI[] enemies = Enemies();
			enemies[0].GetStats().score = 6000;
			enemies[1].GetStats().score = 6000;

			// 6000 passes the hit bucket (5000): hit x2, so 12000, which lifts the score multiplier to 2.
			Shoot(enemies[0]);
			Assert.Equal(12000UL, session.GetCurrentScore());
			Assert.Equal(2UL, session.GetScoreMultiplier());
			// The next 6000 at hit x2 passes 10000: hit x3 and score x2, so 36000 more.
			Shoot(enemies[1]);
			Assert.Equal(48000UL, session.GetCurrentScore());
			Assert.Equal(3UL, session.GetScoreMultiplier());
			output += Run("wait 0.5");
			string hud = Run("screen");
			Assert.Contains("label Score: " + session.GetCurrentScore(), hud);
			Assert.Contains("label MultiplierLabel: 3", hud);
			// Rules: a multiplier box for each 10000 x multiplier scored; no life box below 100000, no
			// health box while the shield holds.
			Assert.True(Active<MultiplierBonusBox>() >= 1);
			Assert.Equal(0, Active<LifeBonusBox>());
			Assert.Equal(0, Active<HealthBonusBox>());

			// Bucks: the ship flies onto a money box the kills dropped.
			output += Run("wait 2");
			MoneyBonusBox money = Object.FindObjectsOfType(typeof(MoneyBonusBox)).Cast<MoneyBonusBox>().First(b => b.gameObject.activeInHierarchy);
			SessionManager.Instance.PlayerShip.transform.position = money.transform.position;
			output += Run("wait 0.5");
			Assert.True(session.GetCurrentBucks() > 0UL);
			Assert.Contains("label Bucks: " + session.GetCurrentBucks(), Run("screen"));

			// The second wave. A kill's boxes are decided on the score before it: with the shield below
			// half a kill gives a health box, and one after 100000 scored a life box.
			while (Enemies().Length < 2 && Time.time < 60f)
			{
				output += Run("wait 0.1");
			}
			output += Run("wait 0.5");
			PlayerShip ship = session.PlayerShip;
			ship.CheckCollision(enemies[0].gameObject, ship.GetStats().shield * 0.6f, false);
			AI[] second = Enemies();
			second[0].GetStats().score = 20000;
			Shoot(second[0]);
			Assert.True(session.GetCurrentScore() >= 100000UL);
			Assert.Equal(1, Active<HealthBonusBox>());
			Assert.Equal(0, Active<LifeBonusBox>());
			Shoot(second[1]);
			Assert.Equal(1, Active<LifeBonusBox>());
			NoErrors(output);
		}

		[Fact]
		public void InfiniteModeRestartsTheWavesHarderAndEndsAsAWinWhenTheLivesRunOut()
		{
			GameDriver game = new GameDriver();
			game.Play();
			ProgressManager.singleton.SelectMissionSet(ProgressManager.MissionType.BONUS)[1].isLocked = false;
			string output = Run(Into("BonusMission2"));
			Assert.Equal("mission_bonus_2", Application.loadedLevelName);
			WaveManager waves = WaveManager.Instance;
			Assert.True(waves.infiniteMode.enabled);
			output += KillWaves(45f);
			Assert.True(waves.TotalWaves > waves.WaveCount());
			Assert.InRange(waves.waves[0].aiLevel, 1, 2);
			Assert.NotEqual(SessionManager.GameState.GameSessionEnded, SessionManager.Instance.CurrentSessionState);

			output += LoseShip() + LoseShip() + LoseShip();
			output += Run("tap No_btn", "wait 1");
			Assert.Equal(SessionManager.GameState.GameEnd_Win, SessionManager.Instance.SessionEndState);
			Assert.False(SessionManager.Instance.victoryElements.activeSelf);
			output += Run("wait 11");
			string end = Run("screen");
			Assert.Contains("MissionEndScreen", end);
			Assert.Contains("label Value: 10000 X 0", end);
			Assert.True(ProgressManager.singleton.selectedMission.isPassed);
			NoErrors(output);
		}

		// In infinite mode the waves start again from the one set, after that wave's own delay.
		[Fact]
		public void InfiniteModeRestartsAfterTheDelayOfTheWaveItRestartsFrom()
		{
			GameDriver game = new GameDriver();
			game.Play();
			ProgressManager.singleton.SelectMissionSet(ProgressManager.MissionType.BONUS)[1].isLocked = false;
			string output = Run(Into("BonusMission2"));
			WaveManager waves = WaveManager.Instance;
			waves.infiniteMode.resetWavesToIndex = 1;
			AI[] seen = new AI[0];
			for (float t = 0f; t < 60f && !(waves.TotalWaves == 2 && waves.CurrentWave() == 1); t += 0.5f)
			{
				foreach (AI ai in Enemies().Intersect(seen))
				{
					Shoot(ai);
				}
				seen = Enemies();
				output += Run("wait 0.5");
			}
			Assert.Equal(1, waves.CurrentWave());
			output += Run("wait 15");
			Assert.Equal(2, waves.TotalWaves);
			output += Run("wait 6");
			Assert.Equal(3, waves.TotalWaves);
			NoErrors(output);
		}

		// A mission's win and lose settings, as its scene sets them: kill targets do not end an infinite mission,
		// and a lose timer loses it when it runs out.
		[Fact]
		public void KillTargetsDoNotEndAnInfiniteMissionAndALoseTimerLosesIt()
		{
			GameDriver game = new GameDriver();
			game.Play();
			ProgressManager.singleton.SelectMissionSet(ProgressManager.MissionType.BONUS)[1].isLocked = false;
			string[] into = Into("BonusMission2");
			string output = Run(into.Take(7).ToArray());
			for (int i = 0; i < 300 && Application.loadedLevelName != "mission_bonus_2"; i++)
			{
				EngineHost.Frame();
			}
			WaveManager.WinLoseConfig config = Object.FindObjectOfType<WaveManager>().winLoseConfig;
			DestroyableObject generator = Object.FindObjectOfType<Planet>().shieldGenerator;
			config.winByKillinTarget = true;
			config.killingTargets.Add(generator.gameObject);
			config.timerCondition = WaveManager.WinLoseConfig.TimeBased.LOSE_BY_TIMER;
			config.survivalTimer = 20f;
			output += Run(into.Skip(7).ToArray()) + Run("wait 4");
			generator.CheckCollision(Enemies()[0].gameObject, generator.GetStats().shield + generator.GetStats().health, false);
			output += KillWaves(5f);
			Assert.False(generator.gameObject.activeSelf);
			Assert.Equal(SessionManager.GameState.GameStarted, SessionManager.Instance.CurrentSessionState);
			output += KillWaves(20f);
			Assert.Equal(SessionManager.GameState.GameEnd_Lose, SessionManager.Instance.SessionEndState);
			Assert.Equal(WaveManager.WinLoseConfig.WinLoseStates.LOSE_BY_TIMER, config.currentLoseStates);
			NoErrors(output);
		}

		// A squadron in line is placed one spacing out from its leader, and a wave that has let out all its
		// entries is done starting them.
		[Fact]
		public void SquadronsInLineSpawnBesideTheirLeaderAndAWaveEndsOnceAllAreOut()
		{
			string output = new GameDriver().Play(Into("Mission1"));
			Wave wave = WaveManager.Instance.waves[0];
			Wave.ObjectsToSpawn entry = wave.objectsList[0];
			entry.squadron.Add(entry.spawn);
			entry.squadronFormation = AI.Squadron_Formation.HORIZONTAL_LINE;
			AI minion = null;
			for (int i = 0; i < 600 && minion == null; i++)
			{
				EngineHost.Frame();
				minion = Object.FindObjectsOfType(typeof(AI)).Cast<AI>().FirstOrDefault(ai => ai.squardonLeader != null);
			}
			Assert.NotNull(minion);
			float spacing = minion.squardonLeader.hullGraphics.renderer.bounds.extents.x * 4;
			Assert.Equal(spacing, Vector3.Distance(minion.transform.position, minion.squardonLeader.transform.position), 2);
			Assert.False(wave.IsStarted);
			NoErrors(output);
		}

		[Fact]
		public void TheTopTenAndTheAchievementsAreKeptAndShown()
		{
			GameDriver game = new GameDriver();
			string output = game.Play("tap Settings_btn", "wait 1", "tap SignIn_btn", "wait 1", "tap SettingsBack_btn", "wait 1");
			Assert.True(GameCenter.Instance.IsUserAuthenticated());
			output += Run(Into("Mission1"));
			output += KillWaves(60f);
			output += Run("wait 11", "tap BonusScoreWindow", "wait 12");
			int first = PlayerPrefs.GetInt("mission_1Local_HighScore_0");

			// Played again with a life lost: a smaller life bonus, so the second score ranks second.
			output += Run("tap RestartButton", "wait 3", "tap LoadingScreen", "wait 4");
			output += LoseShip();
			output += KillWaves(60f);
			output += Run("wait 11", "tap BonusScoreWindow", "wait 12");
			int second = PlayerPrefs.GetInt("mission_1Local_HighScore_1");
			Assert.Equal(first, PlayerPrefs.GetInt("mission_1Local_HighScore_0"));
			Assert.InRange(second, 1000, first - 1);
			Assert.Equal(0, PlayerPrefs.GetInt("mission_1Local_HighScore_2"));
			HighScoreWindow list = Object.FindObjectOfType<HighScoreWindow>();
			Assert.Equal(10, list.rankingInfos.Length);
			Assert.Equal(first.ToString(), list.rankingInfos[0].scoreLabel.text);
			Assert.Equal(second.ToString(), list.rankingInfos[1].scoreLabel.text);
			Assert.Equal("0", list.rankingInfos[2].scoreLabel.text);

			output += Run("tap MainMenu_btn", "wait 2", "tap Settings_btn", "wait 1");
			string shown = Run("tap Leaderboards_btn", "tap Achievements_btn");
			// The board keeps the best score reported, as the end screen counted it.
			System.Text.RegularExpressions.Match board = System.Text.RegularExpressions.Regex.Match(shown, "Leaderboards: LEADERBOARD_ID_B01 Player (\\d+)");
			Assert.True(board.Success, shown);
			Assert.InRange(int.Parse(board.Groups[1].Value), first, first + 1000);
			Assert.Contains("YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_00 100%", shown);
			NoErrors(output);
		}
	}
}
