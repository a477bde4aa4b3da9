// Issue 13's jobs: flying and dying, shooting, the enemies and the bosses, played through the sticks and the map.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GoogleFu;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.GameDriver;

namespace Game.Tests
{
	public class CombatTests
	{
		// The error lines, but for GameCenter's note that a new player has no achievements yet.
		static string Errors(string output)
		{
			return string.Join("\n", output.Split('\n').Where(l => l.StartsWith("Error:") && !l.StartsWith("Error: no achievements found")));
		}

		static PlayerShip Ship { get { return SessionManager.Instance.PlayerShip; } }

		// Starts a new game (signed in if asked, every mission open, with IGC to spend), does what is asked in the
		// hangar and plays campaign mission n from the map.
		internal static string Mission(int n, bool signIn = false, ulong igc = 0, params string[] inHangar)
		{
			string output = new GameDriver().Play(signIn ? new[] { "tap Settings_btn", "tap SignIn_btn", "tap SettingsBack_btn" } : new string[0]);
			ProgressManager.singleton.openAllMissions = true;
			foreach (ProgressManager.MissionConfig.Mission mission in ProgressManager.singleton.SelectMissionSet(ProgressManager.MissionType.CAMPAIGN))
			{
				mission.isLocked = false;
			}
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.IGC, igc);
			output += Run("tap JoinPgButton", "wait 3") + Run(inHangar);
			return output + Run("tap Map_btn", "wait 1", "tap Mission" + n, "wait 1", "tap StartMission_btn", "wait 3", "tap LoadingScreen", "wait 2");
		}

		static AI[] Enemies()
		{
			return UnityEngine.Object.FindObjectsOfType(typeof(AI)).Cast<AI>().Where(ai => ai.enabled && ai.GetStats().shield > 0f).ToArray();
		}

		// Runs until an enemy that the test wants has landed on the shield and flies on it (or the time is up), and
		// returns it.
		internal static AI WaitFor(Func<AI, bool> wanted, ref string output)
		{
			Func<AI, bool> landed = ai => wanted(ai) && (ai.IsInState(AI.STATE.MOVE) || ai.IsInState(AI.STATE.ATTACK));
			for (int i = 0; i < 300 && !Enemies().Any(landed); i++)
			{
				output += Run("wait 0.2");
			}
			return Enemies().FirstOrDefault(landed);
		}

		// A hit as a player's shot gives it.
		static void Hit(DestroyableObject target, float damage)
		{
			target.CheckCollision(Ship.gameObject, damage, target.GetStats().isImmortal);
		}

		// The railgun, bought and upgraded twice in the hangar.
		static readonly string[] Railgun = { "tap WeaponTab", "wait 2", "tap Railgun", "wait 2", "tap Buy_btn", "wait 1", "tap Buy_btn", "wait 1", "tap Buy_btn", "wait 1" };

		// Shoots at the enemy as a player does, until done (or the time is up): the shoot stick held far out toward it on
		// the screen, ahead of it as it moves (a shot flies 30 units a second), turned by what the shots miss it by. Out
		// of reach, or where nothing lands for a while (something in the way), the ship flies to it or round it first:
		// one touch is held at a time.
		static string ShootAt(DestroyableObject enemy, Func<bool> done)
		{
			Transform target = enemy.GetComponentsInChildren<CollisionInfo>(true)[0].transform;
			Stats stats = enemy.GetStats();
			string output = "";
			Vector3 held = Vector3.zero, last = target.position;
			float turn = 0f, shield = stats.shield;
			for (int i = 0; i < 150 && !done(); i++)
			{
				Camera camera = SessionManager.Instance.MainCamera;
				Vector3 ship = Ship.CachedTransform.position;
				Vector3 ahead = target.position + (target.position - last) / 0.2f * Vector3.Distance(target.position, ship) / 30f;
				Vector3 way = (camera.WorldToScreenPoint(ahead) - camera.WorldToScreenPoint(ship)).normalized;
				bool far = Vector3.Distance(target.position, ship) > 10f, stuck = i % 15 == 14 && stats.shield >= shield && !stats.isImmortal;
				shield = i % 15 == 14 ? stats.shield : shield;
				last = target.position;
				if (i == 0 || far || stuck)
				{
					output += Run("release") + (i == 0 ? "" : Run("press MoveStick", Drag((far ? way : new Vector3(-way.y, way.x, 0f)) * 60f), "wait 0.5", "release"));
					output += Run("press ShootStick");
					held = Vector3.zero;
					last = target.position;
					continue;
				}
				Vector3 aim = Quaternion.Euler(0f, 0f, turn) * way * 200f;
				output += Run(Drag(aim - held), "wait 0.2");
				held = aim;
				Vector3 gun = Ship.mainWeapon.barrell.transform.forward;
				turn -= Mathf.Atan2(Vector3.Dot(ship.normalized, Vector3.Cross(gun, ahead - ship)), Vector3.Dot(gun, ahead - ship)) * Mathf.Rad2Deg;
			}
			return output + Run("release");
		}

		// Shot down through the shoot stick: the kill is counted and scored, and it leaves debris.
		static string ShootDown(AI enemy)
		{
			int kills = PlayerPrefs.GetInt("Bugs_Killed");
			ulong score = SessionManager.Instance.GetCurrentScore();
			string output = ShootAt(enemy, () => !enemy.gameObject.activeSelf) + Run("wait 1");
			Assert.False(enemy.gameObject.activeSelf, enemy.name + " was not shot down");
			Assert.True(PlayerPrefs.GetInt("Bugs_Killed") > kills);
			Assert.True(SessionManager.Instance.GetCurrentScore() > score);
			Assert.Contains(EngineHost.SceneObjects(), g => g.activeSelf && g.GetComponent<DebrisCollector>() != null);
			return output;
		}

		static Vector3 Ahead(AI enemy, float distance)
		{
			return (enemy.CachedTransform.position + enemy.CachedHullHolderTransform.forward * distance).normalized * (Host.Scenes.MissionScene.ShieldRadius + 0.09f);
		}

		static string Drag(Vector3 by)
		{
			return string.Format(CultureInfo.InvariantCulture, "drag {0} {1}", by.x, by.y);
		}

		static bool Reported(AchievementID.rowIds id)
		{
			bool reported = false;
			Social.Active.LoadAchievements(all => reported = all.Any(a => a.id == GameCenter.Achievement(id) && a.percentCompleted >= 100.0));
			return reported;
		}

		[Fact]
		public void MoveStickFliesTheShipAndADeadShipComesBackAfterItsDelay()
		{
			string output = Mission(1);
			Ship.GetStats().isImmortal = true;
			Vector3 start = Ship.CachedTransform.position;
			Vector3 heading = Ship.CachedHullHolderTransform.forward;
			output += Run("press MoveStick", "drag 0 60", "wait 1");
			Assert.True(Ship.GetCurrentSpeed() > 1f);
			Assert.True(Vector3.Distance(start, Ship.CachedTransform.position) > 3f);
			Assert.True(Vector3.Angle(heading, Ship.CachedHullHolderTransform.forward) > 30f);
			Assert.Equal(Host.Scenes.MissionScene.ShieldRadius + 0.09f, Ship.CachedTransform.position.magnitude, 2);
			// A second finger shoots while the first flies; each stick lets go on its own.
			output += Run("press ShootStick", "drag 80 0", "wait 0.3");
			Assert.True(Ship.GetCurrentSpeed() > 1f);
			Assert.Contains(EngineHost.SceneObjects(), g => g.activeSelf && g.GetComponent<ProjectileBase>() != null && g.transform.parent == null);
			output += Run("release ShootStick", "wait 1");
			Assert.True(Ship.GetCurrentSpeed() > 1f);
			output += Run("release", "wait 3");
			Assert.True(Ship.GetCurrentSpeed() < 0.1f);

			// Shot down: the ship explodes and loses a life, then comes back, invulnerable for a while.
			int lives = Ship.GetStats().CurrentLifes;
			Ship.CheckCollision(Ship.gameObject, 1000f, false);
			output += Run("wait 1");
			Assert.False(Ship.IsAlive());
			Assert.False(Ship.shipHullHolder.activeSelf);
			Assert.Equal(lives - 1, Ship.GetStats().CurrentLifes);
			Assert.Contains("label Lifes: X " + (lives - 1), Run("screen"));
			Assert.Contains(EngineHost.SceneObjects(), g => g.name == "Explosion(Clone)" && g.activeSelf);
			output += Run("wait 2.5");
			Assert.True(Ship.IsAlive());
			Assert.True(Ship.shipHullHolder.activeSelf);
			Assert.True(Ship.GetStats().isImmortal);
			Assert.Equal(Ship.GetStats().GetMaxShieldValue(), Ship.GetStats().shield);
			output += Run("wait 5");
			Assert.False(Ship.GetStats().isImmortal);
			Assert.Equal("", Errors(output));
		}

		// A move stick that measures the knob in its image's box gives the speed by how far the knob is from the centre,
		// on either side.
		[Fact]
		public void MoveStickMeasuredInItsImageGivesSpeedByTheKnobsOffset()
		{
			string output = Mission(1);
			UnityEngine.Object.FindObjectOfType<MoveStick>().distanceFromImage = true;
			output += Run("press MoveStick", "drag 10 0", "wait 3");
			float part = Ship.GetCurrentSpeed();
			output += Run("drag 40 0", "wait 3");
			float full = Ship.GetCurrentSpeed();
			Assert.Equal(0.2f, part / full, 1);
			output += Run("drag -90 0", "wait 3");
			Assert.Equal(0.8f, Ship.GetCurrentSpeed() / full, 1);
			Assert.Equal("", Errors(output));
		}

		[Fact]
		public void ShootStickFiresTheFittedWeaponItsWayAndItsKillsAreCounted()
		{
			// The bazooka, bought and fitted in the hangar.
			string output = Mission(1, false, 1500, "tap WeaponTab", "wait 2", "tap Bazooka", "wait 2", "tap Buy_btn", "wait 1");
			Assert.Equal("Bazooka", Ship.mainWeapon.name);
			Ship.GetStats().isImmortal = true;
			AI enemy = WaitFor(ai => ai.name == "Hunter_Fighter", ref output);
			output += Run("press ShootStick", "drag 80 0", "wait 0.3");
			// The weapon turns to where the stick points from the ship on the screen: its right.
			Transform barrel = Ship.mainWeapon.barrell.transform;
			Assert.InRange(Vector3.Dot(barrel.forward, SessionManager.Instance.MainCamera.transform.right), 0.98f, 1f);
			Assert.Contains(EngineHost.SceneObjects(), g => g.activeSelf && g.GetComponent<ProjectileBase>() != null && g.transform.parent == null);

			// An enemy held in the line of fire is shot down, and the kill is counted, the bazooka's too.
			int kills = PlayerPrefs.GetInt("Bugs_Killed");
			int bazookaKills = PlayerPrefs.GetInt("Bazooka_KillID");
			enemy.enabled = false;
			enemy.CachedTransform.position = (barrel.position + barrel.forward * 4f).normalized * Host.Scenes.MissionScene.ShieldRadius;
			output += Run("wait 1", "release");
			Assert.True(enemy.GetStats().shield <= 0f);
			Assert.False(enemy.gameObject.activeSelf);
			Assert.Equal(kills + 1, PlayerPrefs.GetInt("Bugs_Killed"));
			// The debris of the kill, in the line of fire too, counts for the bazooka as well.
			Assert.True(PlayerPrefs.GetInt("Bazooka_KillID") > bazookaKills);
			Assert.True(SessionManager.Instance.GetCurrentScore() > 0);
			Assert.Equal("", Errors(output));
		}

		[Fact]
		public void EachEnemyKindComesWithItsRowsSeeksItsTargetAttacksAndDies()
		{
			string[][] missions = { new[] { "3", "Hunter_Diver", "Kamikaze", "Hunter_Fighter" }, new[] { "4", "Bomber", "Defender_Basic" }, new[] { "5", "Fregate_Ringular" }, new[] { "6", "Bug_Builder", "Fregate_Modular" } };
			foreach (string[] mission in missions)
			{
				string output = Mission(int.Parse(mission[0]), false, 4400, Railgun);
				for (int k = 1; k < mission.Length; k++)
				{
					// Those seen before (and the builder's turrets) are shot down as they land, so that this one's wave
					// comes and it alone fights. A kamikaze spots the ship from 20 units: the ship keeps to the far side
					// of the planet until one has landed.
					string kind = mission[k];
					Func<AI, bool> landed = ai => ai.name == kind && (ai.IsInState(AI.STATE.MOVE) || ai.IsInState(AI.STATE.ATTACK))
						&& (!(ai is KamiKazeAI) || ((KamiKazeAI)ai).animator.GetCurrentAnimatorStateInfo(0).IsName("Kamikaze_idle"));
					for (int i = 0; i < 300 && !Enemies().Any(landed); i++)
					{
						Vector3 kamikazes = kind != "Kamikaze" ? Vector3.zero : Enemies().Where(ai => ai is KamiKazeAI && !ai.IsInState(AI.STATE.WAIT_WAVE_MANAGER))
							.Aggregate(Vector3.zero, (sum, ai) => sum + ai.CachedTransform.position.normalized);
						if (kamikazes != Vector3.zero)
						{
							Ship.CachedTransform.position = -kamikazes.normalized * (Host.Scenes.MissionScene.ShieldRadius + 0.09f);
						}
						foreach (DestroyableObject other in Enemies().Where(ai => Array.IndexOf(mission, ai.name, 1, k - 1) >= 0 && !ai.IsInState(AI.STATE.WAIT_WAVE_MANAGER))
							.Concat<DestroyableObject>(UnityEngine.Object.FindObjectsOfType(typeof(EnemyTurret)).Cast<EnemyTurret>()))
						{
							Hit(other, 10000f);
						}
						output += Run("wait 0.2");
					}
					AI enemy = Enemies().FirstOrDefault(landed);
					Assert.True(enemy != null, kind + " did not come");
					EnemyStatsRow row = EnemyStats.Instance.GetRow(kind + "_Level0");
					Assert.Equal(row._HEALTH + row._SHIELD, enemy.GetStats().GetMaxShieldValue());
					Assert.Equal(row._SPEED, enemy.GetStats().speed);
					foreach (WeaponBase weapon in enemy.weapons)
					{
						Assert.Equal(EnemyWeaponStats.Instance.GetRow(weapon.name + "_Level0")._DMG, weapon.damagePerBullet);
					}

					// A kamikaze brakes as it spots the ship, and is shot down then; the other of its wave rams the ship.
					Ship.GetStats().SetShield(100000f);
					if (enemy is KamiKazeAI)
					{
						AI other = Enemies().First(ai => ai is KamiKazeAI && ai != enemy);
						Ship.CachedTransform.position = Ahead(enemy, 6f);
						output += ShootDown(enemy);
						// A ram leaves its shield at zero, a shot below.
						Assert.True(enemy.GetStats().shield < 0f, "the kamikaze was not shot down but rammed");
						enemy = other;
					}

					// Met ahead, it goes for the ship (the bomber for the shield generator, the builder builds
					// turrets) and hurts it.
					Ship.CachedTransform.position = Ahead(enemy, 4f);
					DestroyableObject target = enemy is BomberAI ? SessionManager.Instance.CurrentPlanet.shieldGenerator : Ship;
					Func<bool> aimed = () => enemy is BomberAI || enemy is KamiKazeAI || enemy is FregateBuilder || enemy.weapons.All(w => w.GetTarget == Ship.gameObject);
					for (int i = 0; i < 100 && (target.GetStats().shield == target.GetStats().GetMaxShieldValue() || !aimed()) && !(enemy is FregateBuilder && UnityEngine.Object.FindObjectOfType(typeof(EnemyTurret)) != null); i++)
					{
						output += Run("wait 0.2");
					}
					Assert.True(target.GetStats().shield < target.GetStats().GetMaxShieldValue() || enemy is FregateBuilder, kind + " did not attack");
					Assert.True(aimed(), kind + " did not aim at the ship");
					// Then shot down; a kamikaze dies in its ram.
					if (enemy is KamiKazeAI)
					{
						output += Run("wait 1");
						Assert.False(enemy.gameObject.activeSelf, kind + " did not die in its ram");
					}
					else
					{
						output += ShootDown(enemy);
					}
				}
				Assert.Contains(EngineHost.SceneObjects(), g => g.activeSelf && g.GetComponent<MoneyBonusBox>() != null);
				Assert.Equal("", Errors(output));
			}
		}

		// The frigate flies to its point 10 units to the ship's right and keeps to it.
		[Fact]
		public void FrigateKeepsToItsPointBesideTheShip()
		{
			string output = Mission(5);
			Ship.GetStats().isImmortal = true;
			AI frigate = WaitFor(ai => ai is Fregate, ref output);
			Planet planet = SessionManager.Instance.CurrentPlanet;
			Func<float> fromPoint = () => Vector3.Distance(frigate.CachedTransform.position, planet.CalculatePosition(Ship.CachedTransform.position + Ship.CachedTransform.right * 10f));
			output += Run("wait 5");
			Assert.True(fromPoint() < 1f, "the frigate is " + fromPoint() + " from its point");
			output += Run("wait 3");
			Assert.True(fromPoint() < 1f, "the frigate is " + fromPoint() + " from its point");
			Assert.Equal("", Errors(output));
		}

		// The angle on the shield between where the ship heads and a point.
		static float OffHeading(Ship ship, Vector3 point)
		{
			Vector3 up = ship.CachedTransform.up, to = point - ship.CachedTransform.position;
			return Vector3.Angle(ship.CachedHullHolderTransform.forward, to - up * Vector3.Dot(to, up));
		}

		// Sets a ship on the shield above the planet's center in direction up, its frame turned to forward.
		static void Place(Ship ship, Vector3 up, Vector3 forward)
		{
			ship.CachedTransform.position = up.normalized * ship.CachedTransform.position.magnitude;
			ship.CachedTransform.rotation = Quaternion.LookRotation(forward, up);
		}

		// A diver leader far from the ship heads for it. Its wave made a squadron, as a wave with one builds it: in a
		// vertical line the first follower heads for its point behind the leader, one without a slot claims its own
		// in the leader's list, and the follower in the last slot leaves the list as it dies.
		[Fact]
		public void DiversHeadForTheShipAndKeepTheirSquadron()
		{
			string output = Mission(3);
			Ship.GetStats().isImmortal = true;
			for (int i = 0; i < 100 && Enemies().Count(ai => ai is HunterDiverAI && ai.IsInState(AI.STATE.MOVE)) < 3; i++)
			{
				output += Run("wait 0.2");
			}
			AI[] divers = Enemies().Where(ai => ai is HunterDiverAI).ToArray();
			AI leader = divers[0], first = divers[1], last = divers[2];
			Place(leader, Vector3.up, Vector3.right);
			Place(Ship, new Vector3(0f, -1f, 0.6f), Vector3.right);
			output += Run("wait 0.5");
			Assert.True(OffHeading(leader, Ship.CachedTransform.position) < 5f, "the leader heads " + OffHeading(leader, Ship.CachedTransform.position) + " degrees off the ship");

			leader.enabled = false;
			leader.squadron.formation = AI.Squadron_Formation.VERTICAL_LINE;
			foreach (AI follower in new[] { first, last })
			{
				follower.isLeader = false;
				follower.squardonLeader = leader;
				leader.squadron.list.Add(follower);
			}
			first.SetSlotPosition(0);
			Place(first, leader.CachedTransform.up - leader.CachedHullHolderTransform.forward, Vector3.right);
			output += Run("wait 0.3");
			Vector3 behind = leader.CachedTransform.position - leader.CachedHullHolderTransform.forward * leader.squadron.distanceToNext;
			Assert.True(OffHeading(first, behind) < 5f, "the follower heads " + OffHeading(first, behind) + " degrees off its point");

			Hit(last, 10000f);
			output += Run("wait 0.5");
			Assert.Equal(new Ship[] { first }, leader.squadron.list);
			Assert.Equal("", Errors(output));
		}

		// A kamikaze that has not spotted the ship wanders: every 10 s it turns to a new heading and keeps it.
		[Fact]
		public void KamikazeWandersOnANewHeadingEveryTenSeconds()
		{
			string output = Mission(9);
			Ship.GetStats().isImmortal = true;
			// The ship keeps to the far side of the planet, out of their sight.
			Func<AI, bool> idle = ai => ai is KamiKazeAI && ai.IsInState(AI.STATE.MOVE) && ((KamiKazeAI)ai).animator.GetCurrentAnimatorStateInfo(0).IsName("Kamikaze_idle");
			for (int i = 0; i < 300 && !Enemies().Any(idle); i++)
			{
				Vector3 kamikazes = Enemies().Where(ai => ai is KamiKazeAI && !ai.IsInState(AI.STATE.WAIT_WAVE_MANAGER)).Aggregate(Vector3.zero, (sum, ai) => sum + ai.CachedTransform.position.normalized);
				if (kamikazes != Vector3.zero)
				{
					Ship.CachedTransform.position = -kamikazes.normalized * (Host.Scenes.MissionScene.ShieldRadius + 0.09f);
				}
				output += Run("wait 0.2");
			}
			AI kamikaze = Enemies().First(idle);
			// Its heading on the shield: the hull's turn from the frame that it carries over the planet.
			Func<Vector3> heading = () => new Vector3(Vector3.Dot(kamikaze.CachedHullHolderTransform.forward, kamikaze.CachedTransform.right), 0f,
				Vector3.Dot(kamikaze.CachedHullHolderTransform.forward, kamikaze.CachedTransform.forward));
			Vector3 first = heading();
			float turned = 0f;
			for (int i = 0; i < 75; i++)
			{
				Ship.CachedTransform.position = -kamikaze.CachedTransform.position.normalized * (Host.Scenes.MissionScene.ShieldRadius + 0.09f);
				// From 11 s on it flies the heading taken at 10 s, at most 45 degrees to either side of the first.
				Vector3 before = heading();
				output += Run("wait 0.2");
				turned += i >= 55 ? Vector3.Angle(before, heading()) : 0f;
			}
			Assert.True(kamikaze.IsInState(AI.STATE.MOVE) && turned < 1f, "the kamikaze turned " + turned + " degrees");
			Assert.InRange(Vector3.Angle(first, heading()), 0.1f, 45.1f);
			Assert.Equal("", Errors(output));
		}

		// The snake's death waits for its death clip (2 s) to play out, and so does a removal made while it plays.
		[Fact]
		public void SnakeDiesAndRemovesAfterItsDeathClip()
		{
			string output = Mission(9);
			Ship.GetStats().isImmortal = true;
			SnakeBoss snake = (SnakeBoss)WaitFor(ai => ai is SnakeBoss, ref output);
			GameObject tail = snake.tailParts[0].gameObject;
			foreach (DestroyableObject part in snake.tailParts.ToArray())
			{
				Hit(part, 10000f);
			}
			Hit(snake, 10000f);
			AnimDestroy remover = new GameObject("Remover").AddComponent<AnimDestroy>();
			remover.animator = snake.animator;
			remover.destroyList = new[] { tail };
			remover.RemoveObject(0);
			output += Run("wait 1.5");
			Assert.True(snake.enabled, "the snake died before its death clip ended");
			Assert.True(tail != null, "the removal came before the clip ended");
			output += Run("wait 1");
			Assert.False(snake.enabled);
			Assert.True(tail == null);
			Assert.Equal("", Errors(output));
		}

		// An escort in its bomber's diamond, sent to fight the ship (as a hit does), goes for it but keeps near its
		// leader: past 5 units it drifts back, and back inside 3 it goes for the ship again.
		[Fact]
		public void EscortFightsNearItsLeader()
		{
			string output = Mission(4);
			Ship.GetStats().isImmortal = true;
			BomberAI bomber = (BomberAI)WaitFor(ai => ai is BomberAI, ref output);
			DefenderAI escort = (DefenderAI)WaitFor(ai => ai is DefenderAI, ref output);
			bomber.enabled = false;
			bomber.squadron.formation = AI.Squadron_Formation.DIAMOND;
			bomber.squadron.list.Add(escort);
			escort.isLeader = false;
			escort.squardonLeader = bomber;
			escort.SetSlotPosition(0);
			escort.RemoveStates(AI.STATE.ATTACK);
			escort.SetStates(AI.STATE.MOVE);
			Place(escort, bomber.CachedTransform.position + bomber.CachedTransform.right * 2f, bomber.CachedTransform.forward);
			Place(Ship, bomber.CachedTransform.position - bomber.CachedTransform.right * 8f, bomber.CachedTransform.forward);
			output += Run("wait 3");

			escort.AddTarget(Ship);
			escort.RemoveStates(AI.STATE.MOVE);
			escort.SetStates(AI.STATE.ATTACK);
			float nearest = float.MaxValue, farthest = 0f;
			for (int i = 0; i < 40; i++)
			{
				output += Run("wait 0.2");
				float distance = Vector3.Distance(escort.CachedTransform.position, bomber.CachedTransform.position);
				nearest = i >= 15 ? Mathf.Min(nearest, distance) : nearest;
				farthest = Mathf.Max(farthest, distance);
			}
			Assert.True(escort.IsInState(AI.STATE.ATTACK));
			Assert.True(nearest > 2.5f && farthest < 6f, "the escort kept " + nearest + " to " + farthest + " from its leader");
			Assert.Equal("", Errors(output));
		}

		// A hunter in reach of the ship fights inside its band: it closes in to 5 units and backs off to half its attack
		// range (15), strafing on the way.
		[Fact]
		public void HunterFightsInsideItsBandAroundTheShip()
		{
			string output = Mission(1);
			Ship.GetStats().isImmortal = true;
			AI hunter = WaitFor(ai => ai is HunterAI, ref output);
			Place(hunter, Vector3.up, Vector3.right);
			Place(Ship, new Vector3(0f, 1f, -1.2f), Vector3.right);
			float nearest = float.MaxValue, farthest = 0f;
			for (int i = 0; i < 12; i++)
			{
				output += Run("wait 0.5");
				float distance = Vector3.Distance(hunter.CachedTransform.position, Ship.CachedTransform.position);
				nearest = Mathf.Min(nearest, distance);
				farthest = Mathf.Max(farthest, distance);
			}
			Assert.True(nearest < 5.5f && farthest < 10f, "the hunter kept " + nearest + " to " + farthest + " from the ship");
			Assert.Equal("", Errors(output));
		}

		[Fact]
		public void BossesComeLastFightAndTheirDeathIsReportedAndWinsTheMission()
		{
			object[][] bosses =
			{
				new object[] { 7, AchievementID.rowIds.FirstBoss }, new object[] { 8, AchievementID.rowIds.SecondBoss },
				new object[] { 9, AchievementID.rowIds.ThirdBoss }, new object[] { 10, AchievementID.rowIds.QueenBoss },
			};
			foreach (object[] boss in bosses)
			{
				string output = Mission((int)boss[0], true, 4400, Railgun);
				Ship.GetStats().isImmortal = true;
				// The first wave is shot down as it lands; the boss comes with the last.
				DestroyableObject bossObject = null;
				for (int i = 0; i < 600 && bossObject == null; i++)
				{
					output += Run("wait 0.2");
					foreach (AI ai in Enemies().Where(ai => !ai.name.StartsWith("Boss_") && !ai.IsInState(AI.STATE.WAIT_WAVE_MANAGER)))
					{
						Hit(ai, 10000f);
					}
					bossObject = UnityEngine.Object.FindObjectsOfType(typeof(DestroyableObject)).Cast<DestroyableObject>().FirstOrDefault(d => d.name.StartsWith("Boss_") && !(d is DestroyablePart));
				}
				Assert.Equal(WaveManager.Instance.WaveCount(), WaveManager.Instance.CurrentWave());
				bool music = false;
				for (int i = 0; i < 75; i++)
				{
					output += Run("wait 0.2");
					music |= SoundManager.singleton.IsMusicPlaying("BossFight");
				}
				Assert.True(music || bossObject is QueenBoss, bossObject.name + " without its music");
				Assert.False(Reported((AchievementID.rowIds)boss[1]));

				// Each dies as its code says: the hive only while its shield is open, the snake's tail part by part
				// before its head, the queen's arms before her head.
				DestroyablePart[] parts = bossObject.GetComponentsInChildren<DestroyablePart>();
				for (int i = 0; i < 10 && !Reported((AchievementID.rowIds)boss[1]); i++)
				{
					DestroyableObject next = parts.FirstOrDefault(p => p.GetStats().shield > 0f && (!(bossObject is QueenBoss) || p.collider.enabled)) ?? bossObject;
					output += ShootAt(next, () => next.GetStats().shield <= 0f || Reported((AchievementID.rowIds)boss[1]));
				}
				output += Run("wait 5");
				Assert.True(Reported((AchievementID.rowIds)boss[1]), bossObject.name);
				Assert.Equal(SessionManager.GameState.GameEnd_Win, SessionManager.Instance.SessionEndState);
				Assert.Equal("", Errors(output));
			}
		}
	}
}
