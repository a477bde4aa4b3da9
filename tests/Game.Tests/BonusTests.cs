// Issue 14's jobs: specials, nukes, bonus boxes, defences built on the planet, debris, colony and shield.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BonusTests
	{
		static readonly string[] IntoMission1 = { "tap JoinPgButton", "wait 3", "tap Map_btn", "wait 1", "tap Mission1", "wait 1", "tap StartMission_btn", "wait 3", "tap LoadingScreen", "wait 4" };

		static string Run(params string[] commands)
		{
			StringWriter output = new StringWriter();
			foreach (string command in commands)
			{
				Commands.Run(command, output);
			}
			return output.ToString();
		}

		static PlayerShip Ship { get { return SessionManager.Instance.PlayerShip; } }

		// A box of the pool let out next to the ship: it jumps, lands on the shield and is drawn into the ship.
		static BonusBox Drop(string name)
		{
			BonusBox box = BonusBoxManager.Instance.GetBonusBox(name);
			box.CachedTransform.position = Ship.CachedTransform.position + Ship.CachedTransform.forward;
			box.CachedTransform.rotation = Ship.CachedTransform.rotation;
			box.CachedGameObject.SetActive(true);
			return box;
		}

		// Drags from the pressed button to the screen point of a world position, in steps, then releases.
		static string DragTo(Vector3 world)
		{
			Vector3 target = SessionManager.Instance.MainCamera.WorldToScreenPoint(world);
			Vector2 delta = new Vector2(target.x, target.y) - UICamera.currentTouch.pos;
			return Run("drag " + delta.x / 2 + " " + delta.y / 2, "drag " + delta.x / 2 + " " + delta.y / 2, "release");
		}

		// An enemy of the waves, held still at a point of the shield away from the ship.
		static AI StillEnemy(Vector3 direction)
		{
			AI enemy = null;
			for (int i = 0; i < 20 && enemy == null; i++)
			{
				Run("wait 1");
				enemy = Object.FindObjectsOfType(typeof(AI)).Cast<AI>().FirstOrDefault(a => a.gameObject.activeInHierarchy && a.enabled);
			}
			Assert.NotNull(enemy);
			enemy.enabled = false;
			enemy.transform.position = SessionManager.Instance.CurrentPlanet.CalculatePosition(direction * 100f);
			return enemy;
		}

		[Fact]
		public void SpecialsAimedWithTheButtonBombStunAndDraw()
		{
			new GameDriver().Play(IntoMission1);
			Assert.False(Object.FindObjectOfType<ShootSpecialButton>().targetButton.isEnabled);
			BonusBoxManager.Instance.GetBonusBox("SpecialBombBox").OnBonus();
			string output = Run("wait 1");
			Assert.Equal("SpecialBomb", Ship.specialWeapon.name);
			Assert.Contains("sprite SpecialIcon: Icon_SpecialBomb", Run("screen"));

			AI enemy = StillEnemy(new Vector3(1f, 1f, 0f));
			float shield = enemy.GetStats().shield;
			Run("press Special_btn");
			output += DragTo(enemy.transform.position);
			SpecialBomb bomb = Object.FindObjectOfType<SpecialBomb>();
			System.Console.WriteLine("DBG bomb " + bomb.transform.position + " enemy " + enemy.transform.position + " ship " + Ship.transform.position + " cam " + SessionManager.Instance.MainCamera.transform.position + " fw " + SessionManager.Instance.MainCamera.transform.forward + " touch " + UICamera.currentTouch.pos + " state " + bomb.CurrentState + "\n" + output);
			Assert.True((bomb.transform.position - enemy.transform.position).magnitude < 3f);
			Assert.Null(Ship.specialWeapon);
			output += Run("wait 3");
			Assert.True(enemy.GetStats().shield < shield || !enemy.gameObject.activeSelf);
			Assert.Null(Object.FindObjectOfType<SpecialBomb>());

			Ship.specialWeapon = BonusBoxManager.Instance.GetBonusBox("SpecialEmpBox").GetComponent<SpecialBonusBox>().specialWeaponObject;
			AI stunned = StillEnemy(new Vector3(-1f, 1f, 0f));
			output += Run("press Special_btn");
			output += DragTo(stunned.transform.position);
			SpecialEmp dbgEmp = Object.FindObjectOfType<SpecialEmp>();
			System.Console.WriteLine("DBG emp " + dbgEmp.transform.position + " enemy " + stunned.transform.position + " list " + string.Join(",", dbgEmp.triggerCollector.collectedList.Select(d => d.GetType().Name + "/" + d.name + "/" + (d == stunned))) + " state " + dbgEmp.CurrentState);
			output += Run("wait 2");
			System.Console.WriteLine("DBG2 " + output + " emp alive " + (dbgEmp != null) + " comps " + string.Join(",", stunned.gameObject.GetComponentsInChildren<MonoBehaviour>(true).Select(c => c.GetType().Name)));
			Assert.NotNull(stunned.GetComponent<AIStunned>());

			Ship.shipHull.gameObject.AddComponent<MeshFilter>(); Ship.mainWeapon.transform.parent.parent.gameObject.AddComponent<MeshFilter>(); // TEMP until hull prefab has them
			Ship.specialWeapon = BonusBoxManager.Instance.GetBonusBox("SpecialDecoyBox").GetComponent<SpecialBonusBox>().specialWeaponObject;
			AI drawn = StillEnemy(Vector3.down);
			output += Run("press Special_btn");
			output += DragTo(SessionManager.Instance.CurrentPlanet.CalculatePosition(new Vector3(0f, 1f, -1f)));
			output += Run("wait 2");
			Decoy decoy = Object.FindObjectOfType<Decoy>();
			Assert.Same(decoy, SessionManager.Instance.decoyShip);
			drawn.transform.position = decoy.transform.position;
			output += Run("wait 0.2");
			Assert.Same(decoy, drawn.Decoy);
			Assert.DoesNotContain("Error", output);

			ProgressManager.MissionStar star = new ProgressManager.MissionStar();
			star.starType = ProgressManager.StarType.DONT_USE_SPECIALS;
			ProgressManager.singleton.selectedMission.stars[2] = star;
			SessionManager.Instance.CheckStars();
			Assert.False(star.isPassed);
		}

		[Fact]
		public void NukeHitsEveryEnemyInReachThenCoolsDownAndOpensTheStoreWhenNoneAreLeft()
		{
			new GameDriver().Play(IntoMission1);
			AI enemy = StillEnemy(Vector3.down);
			int nukes = Ship.nukeCount;
			Assert.Contains("label NukeCount: " + nukes, Run("screen"));
			TriggerCollector dbgReach = Object.FindObjectOfType<NukemButton>().triggerCollector;
			System.Console.WriteLine("DBG list " + string.Join(",", dbgReach.collectedList.Select(d => d.name)) + " shipcolliders " + string.Join(",", Ship.GetComponentsInChildren<Collider>(true).Select(c => c.name)));
			string output = Run("tap Nuke_btn", "wait 1");
			System.Console.WriteLine("DBG nuke " + output + " colony " + SessionManager.Instance.CurrentPlanet.colony.GetStats().shield + " enemy " + enemy.gameObject.activeSelf + " " + enemy.GetStats().shield);
			Assert.False(enemy.gameObject.activeSelf);
			Assert.Equal(nukes - 1, Ship.nukeCount);
			Assert.Contains("label NukeCount: " + (nukes - 1), Run("screen"));
			UISprite cooldown = Object.FindObjectOfType<NukemButton>().background;
			Assert.InRange(cooldown.fillAmount, 0.1f, 0.5f);
			Run("tap Nuke_btn");
			Assert.Equal(nukes - 1, Ship.nukeCount);

			Ship.nukeCount = 0;
			Run("wait 5", "tap Nuke_btn");
			Assert.Contains("NukeStore", Run("screen"));
			Assert.Equal(0f, Time.timeScale);
			Run("tap NukeStoreExit_btn");
			Assert.Equal(1f, Time.timeScale);
			Assert.DoesNotContain("NukeStore", Run("screen"));
			Assert.DoesNotContain("Error", output);
		}
	}
}
