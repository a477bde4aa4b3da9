using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class CombatTests
	{
		readonly ITestOutputHelper log;
		public CombatTests(ITestOutputHelper log) { this.log = log; }

		static readonly string[] IntoMission1 = { "tap JoinPgButton", "wait 3", "tap Map_btn", "wait 1", "tap Mission1", "wait 1", "tap StartMission_btn", "wait 3", "tap LoadingScreen", "wait 2" };

		string Run(params string[] commands)
		{
			StringWriter output = new StringWriter();
			foreach (string command in commands) Commands.Run(command, output);
			return output.ToString();
		}

		void Dump(string title)
		{
			PlayerShip ship = SessionManager.Instance.PlayerShip;
			log.WriteLine(title + " t=" + Time.time + " ship " + ship.transform.position + " |" + ship.transform.position.magnitude + " fwd " + ship.shipHullHolder.transform.forward + " speed " + ship.GetCurrentSpeed() + " shield " + ship.GetStats().shield + " lives " + ship.GetStats().CurrentLifes);
			foreach (AI ai in Object.FindObjectsOfType(typeof(AI)).Cast<AI>())
				log.WriteLine("  ai " + ai.name + " " + ai.transform.position + " |" + ai.transform.position.magnitude + " shield " + ai.GetStats().shield + " active " + ai.gameObject.activeSelf);
			int shots = EngineHost.SceneObjects().Count(g => g.activeSelf && g.GetComponent<ProjectileBase>() != null);
			log.WriteLine("  shots " + shots + " score " + SessionManager.Instance.GetCurrentScore() + " state " + SessionManager.Instance.CurrentSessionState);
		}

		[Fact]
		public void Probe()
		{
			string o = new GameDriver().Play(IntoMission1);
			Dump("start");
			o += Run("press MoveStick", "drag 0 60", "wait 1");
			Dump("moving");
			o += Run("wait 1", "release", "wait 1");
			Dump("released");
			o += Run("press ShootStick", "drag 0 50", "wait 1");
			Dump("shooting");
			for (int i = 0; i < 6; i++) { o += Run("wait 3"); Dump("w"); }
			o += Run("release", "wait 20");
			Dump("end");
			foreach (string l in o.Split('\n')) if (!l.StartsWith("Sound:")) log.WriteLine(l);
		}
	}
}
