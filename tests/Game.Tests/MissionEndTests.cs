// Issue 12's jobs: a mission played to its end (waves, win and lose), the score, the end screens with the
// medals and the bank, the local high scores and the achievements, driven through the typed commands.
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MissionEndTests
	{
		static string[] Into(int mission)
		{
			return new[] { "tap JoinPgButton", "wait 3", "tap Map_btn", "wait 1", "tap Mission" + mission, "wait 1", "tap StartMission_btn", "wait 3", "tap LoadingScreen", "wait 1" };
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

		// Enemies shot down as a projectile hits them (the combat itself is issue 13's): the waves are
		// played through until the mission ends or the time runs out.
		static string KillWaves(float seconds)
		{
			StringWriter output = new StringWriter();
			for (float t = 0f; t < seconds && SessionManager.Instance.CurrentSessionState != SessionManager.GameState.GameSessionEnded; t += 0.5f)
			{
				foreach (AI ai in Object.FindObjectsOfType(typeof(AI)))
				{
					if (ai.gameObject.activeInHierarchy && ai.GetStats().shield > 0f)
					{
						ai.CheckCollision(SessionManager.Instance.PlayerShip.gameObject, ai.GetStats().shield, false);
					}
				}
				Commands.Run("wait 0.5", output);
			}
			return output.ToString();
		}

		[Fact]
		public void Explore()
		{
			string o = new GameDriver().Play(Into(1));
			o += KillWaves(120f);
			o += Run("screen", "wait 12", "screen", "wait 20", "screen");
			File.WriteAllText("/tmp/h12-explore.txt", o);
		}
	}
}
