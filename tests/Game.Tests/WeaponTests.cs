// Issue 28's jobs: the weapons and projectiles of a mission, their damage, their blasts and their pools.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.GameDriver;

namespace Game.Tests
{
	public class WeaponTests
	{
		static PlayerShip Ship { get { return SessionManager.Instance.PlayerShip; } }

		// An enemy held still at a point of the shield, with a shield of its own.
		static AI Hold(AI enemy, Vector3 at, float shield)
		{
			enemy.enabled = false;
			enemy.CachedTransform.position = SessionManager.Instance.CurrentPlanet.CalculatePosition(at);
			enemy.GetStats().shield = shield;
			return enemy;
		}

		static T Active<T>() where T : Component
		{
			return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().FirstOrDefault(c => c.transform.parent == null);
		}

		// The tesla gun (upgraded once: two bolts) burns each enemy in its reach by its damage a second; its boost ball
		// zaps the enemies it meets with bolts of a sixtieth of its damage a step, and hides the bolts of those that left.
		[Fact]
		public void TeslaBeamBurnsEachTargetInReachAndItsBallZapsWithItsBolts()
		{
			string output = CombatTests.Mission(1, false, 100000, "tap WeaponTab", "wait 2", "tap Teslagun", "wait 2", "tap Buy_btn", "wait 1", "tap Buy_btn", "wait 1");
			TeslaWeapon tesla = (TeslaWeapon)Ship.mainWeapon;
			Ship.GetStats().isImmortal = true;
			AI first = CombatTests.WaitFor(ai => true, ref output);
			AI second = CombatTests.WaitFor(ai => ai != first, ref output);
			Vector3 ship = Ship.CachedTransform.position, ahead = Ship.CachedHullHolderTransform.forward * 2f, side = Ship.CachedHullHolderTransform.right;
			AI[] enemies = { Hold(first, ship + ahead + side, 1000f), Hold(second, ship + ahead - side, 1000f) };
			output += Run("press ShootStick", "drag 80 0", "wait 0.5");
			float[] shields = enemies.Select(e => e.GetStats().shield).ToArray();
			output += Run("wait 1");
			for (int i = 0; i < enemies.Length; i++)
			{
				Assert.InRange(shields[i] - enemies[i].GetStats().shield, tesla.damagePerBullet * 0.9f, tesla.damagePerBullet * 1.1f);
			}
			output += Run("release");
			foreach (AI enemy in enemies)
			{
				Hold(enemy, -ship, 1000f);
			}

			BonusTests.PickUp("WeaponUpgradeBox");
			output += Run("press ShootStick", "drag 80 0", "wait 0.1", "release");
			BallLighting ball = Active<BallLighting>();
			// Carried along with the ball: after the hits of its coming in, a sixtieth of its damage a step.
			for (int i = 0; i < 15; i++)
			{
				Vector3 at = ball.CachedTransform.position, across = ball.CachedTransform.right * 0.3f;
				enemies[0].CachedTransform.position = at + across;
				enemies[1].CachedTransform.position = at - across;
				output += Run("wait 0.03");
				shields = i == 2 ? enemies.Select(e => e.GetStats().shield).ToArray() : shields;
			}
			for (int i = 0; i < enemies.Length; i++)
			{
				Assert.InRange(shields[i] - enemies[i].GetStats().shield, ball.defaultDamage / 60f * 11f, ball.defaultDamage / 60f * 13f);
			}
			Assert.Equal(2, ball.GetComponentsInChildren<TeslaProjectile>().Length);
			Hold(enemies[1], -ship, 1000f);
			output += Run("wait 0.1");
			Assert.Single(ball.GetComponentsInChildren<TeslaProjectile>());
			Hold(enemies[0], -ship, 1000f);
			output += Run("wait 0.1");
			Assert.Empty(ball.GetComponentsInChildren<TeslaProjectile>());
			Assert.DoesNotContain("Error", output);
		}

		// A bazooka missile that blows up among three enemies hits each of them, though those before die of it.
		[Fact]
		public void MissileBlastHitsEveryEnemyInReachThoughTheOthersDie()
		{
			string output = CombatTests.Mission(1, false, 1500, "tap WeaponTab", "wait 2", "tap Bazooka", "wait 2", "tap Buy_btn", "wait 1");
			Ship.GetStats().isImmortal = true;
			AI first = CombatTests.WaitFor(ai => true, ref output);
			AI second = CombatTests.WaitFor(ai => ai != first, ref output);
			AI third = CombatTests.WaitFor(ai => ai != first && ai != second, ref output);
			output += Run("press ShootStick", "drag 80 0", "wait 0.1", "release");
			MissleProjectile missile = Active<MissleProjectile>();
			Vector3 from = missile.CachedTransform.position;
			output += Run("wait 0.03");
			// Around where it is next, in the reach of its blast and out of its own: all three come in at once.
			Vector3 next = missile.CachedTransform.position * 2f - from, ahead = (next - missile.CachedTransform.position).normalized;
			Vector3 across = Vector3.Cross(next.normalized, ahead).normalized;
			AI[] enemies = { first, second, third };
			Vector3[] around = { across, -across, ahead };
			for (int i = 0; i < enemies.Length; i++)
			{
				enemies[i].enabled = false;
				enemies[i].CachedTransform.position = next + around[i] * 0.9f;
				enemies[i].GetStats().shield = 1f;
			}
			output += Run("wait 1");
			Assert.All(enemies, e => Assert.False(e.gameObject.activeSelf, e.name + " was not hit"));
			Assert.DoesNotContain("Error", output);
		}

		// The special bomb hits an enemy that survives it once, and is gone after it blew up.
		[Fact]
		public void SpecialBombHitsASurvivorOnceAndIsGone()
		{
			UnityEngine.Random.seed = 14;
			new GameDriver().Play(BonusTests.IntoMission1);
			BonusTests.PickUp("SpecialBombBox");
			AI enemy = BonusTests.StillEnemy(new Vector3(1f, 1f, 0f));
			enemy.GetStats().shield = 10000f;
			Run("press Special_btn");
			string output = BonusTests.DragTo<SpecialBomb>(enemy.transform.position);
			SpecialBomb bomb = UnityEngine.Object.FindObjectOfType<SpecialBomb>();
			float damage = bomb.damage;
			output += Run("wait 3");
			Assert.True(bomb == null);
			Assert.Equal(10000f - damage, enemy.GetStats().shield);
			Assert.DoesNotContain("Error", output);
		}

		// A grenade of the grenade turret that bursts beside an enemy hurts it and goes back to its pool; its arc, asked
		// for twice while the first is still reckoned step by step, is the second one alone.
		[Fact]
		public void GrenadeBurstsOnceAndItsArcIsReckonedAnew()
		{
			UnityEngine.Random.seed = 14;
			new GameDriver().Play("tap JoinPgButton", "wait 3");
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, 5000);
			Run("tap DefencesTab", "wait 2", "tap Grenade_Turret", "wait 2", "tap Buy_btn", "wait 1");
			string output = Run(BonusTests.IntoMission1.Skip(1).ToArray());
			AI enemy = BonusTests.StillEnemy(new Vector3(0.58f, 0.82f, 0f));
			enemy.GetStats().shield = 10000f;
			Run("press BuildDefence1");
			output += BonusTests.DragTo<BuildableWeapon>(SessionManager.Instance.CurrentPlanet.CalculatePosition(new Vector3(1f, 0.55f, 0f)));
			GrenadeProjectile grenade = null;
			for (int i = 0; i < 100 && grenade == null; i++)
			{
				output += Run("wait 0.03");
				grenade = Active<GrenadeProjectile>();
			}
			Assert.NotNull(grenade);

			ArcLine arc = grenade.GetComponent<ArcLine>();
			arc.calculateInAsync = true;
			arc.target = Ship.CachedTransform;
			for (int i = 0; i < 60 && grenade.projectileHolder.activeSelf; i++)
			{
				enemy.CachedTransform.position = grenade.CachedTransform.position + grenade.CachedTransform.right * 1.2f;
				output += (i == 0 || i == 3 ? Run("key Space") : "") + Run("wait 0.03");
			}
			Assert.False(grenade.projectileHolder.activeSelf);
			output += Run("wait 0.2");
			Assert.False(grenade.gameObject.activeSelf);
			Assert.True(enemy.GetStats().shield < 10000f);

			// Each step of one arc falls by gravity times the step squared more than the one before it.
			List<Vector3> path = arc.GetTrajectoryPath();
			Assert.True(path.Count >= 3);
			for (int i = 0; i + 2 < path.Count; i++)
			{
				Vector3 bend = path[i + 2] - path[i + 1] * 2f + path[i];
				Assert.True((bend - Vector3.down * arc.gravity * arc.constTime * arc.constTime).magnitude < 0.01f, "step " + i + " bends by " + bend);
			}
			Assert.DoesNotContain("Error", output);
		}

		// The queen's left hand hurts what comes into its swing once as it comes in.
		[Fact]
		public void QueensSwingHitsOnceAsAnEnemyComesIn()
		{
			string output = CombatTests.Mission(10);
			Ship.GetStats().isImmortal = true;
			QueenBoss queen = null;
			for (int i = 0; i < 600 && queen == null; i++)
			{
				output += Run("wait 0.2");
				foreach (AI ai in UnityEngine.Object.FindObjectsOfType(typeof(AI)).Cast<AI>().Where(ai => ai.enabled && !ai.IsInState(AI.STATE.WAIT_WAVE_MANAGER)))
				{
					ai.CheckCollision(Ship.gameObject, 10000f, false);
				}
				queen = UnityEngine.Object.FindObjectOfType<QueenBoss>();
			}
			Assert.NotNull(queen);
			AI baby = Hold(CombatTests.WaitFor(ai => true, ref output), queen.leftHandSwing.transform.position, 10000f);
			output += Run("wait 0.1");
			Assert.Equal(10000f - queen.leftHandSwing.damageOnHit, baby.GetStats().shield);
			Assert.DoesNotContain("Error", output);
		}

		// The enemies' guns share the WeaponPool's ammo pools: a gun destroyed leaves its pool whole for the next, and a
		// pool filled again keeps nothing of its old fill.
		[Fact]
		public void SharedAmmoPoolsOutliveTheirGunsAndRefillWithoutLeftovers()
		{
			string output = CombatTests.Mission(1);
			AI enemy = CombatTests.WaitFor(ai => ai.weapons.Any(w => w != null && w.useSharedWeaponPool && w.defaultAmmo != null), ref output);
			WeaponBase gun = enemy.weapons.First(w => w != null && w.useSharedWeaponPool && w.defaultAmmo != null);
			string name = gun.name;
			ProjectileBase ammo = gun.defaultAmmo.GetComponent<ProjectileBase>();
			float rate = gun.CurrentFirerate;
			int factor = gun.AmmoCountFactor;
			UnityEngine.Object.Destroy(enemy.gameObject);
			output += Run("wait 0.03");
			AmmoPool pool = WeaponPool.Instance.GetWeaponPool(name);
			Assert.True(pool != null, "the pool went with the gun");

			pool.FillupCache(ammo, rate, ammo.TTL, factor);
			output += Run("wait 0.03");
			int count = pool.transform.childCount;
			pool.FillupCache(ammo, rate, ammo.TTL, factor);
			output += Run("wait 0.03");
			Assert.Equal(count, pool.transform.childCount);
			Assert.DoesNotContain("Error", output);
		}
	}
}
