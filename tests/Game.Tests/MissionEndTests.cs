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
			output += Run("wait 0.02");
			Spawner spawner = WaveManager.Instance.waves[0].objectsList[0].spawner;
			Assert.All(Enemies(), ai => Assert.Equal(10f, Vector3.Distance(ai.transform.position, spawner.transform.position), 0));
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
	}
}
