// Issue 14's jobs: specials, nukes, bonus boxes, defences built on the planet, debris, colony and shield.
using System.IO;
using System.Linq;
using Host;
using Host.Scenes;
using UnityEngine;
using Xunit;
using static Game.Tests.GameDriver;

namespace Game.Tests
{
	public class BonusTests
	{
		/// <summary>
		/// Driver commands that go from the title screen to the mission HUD. Other tests reuse
		/// parts of it: Skip(1) leaves out the first tap when that tap has already been run, and
		/// Take(Length - 2) stops before the loading screen is tapped, so mission settings can be
		/// changed before play starts.
		/// </summary>
		internal static readonly string[] IntoMission1 = { "tap JoinPgButton", "wait 3", "tap Map_btn", "wait 1", "tap Mission1", "wait 1", "tap StartMission_btn", "wait 3", "tap LoadingScreen", "wait 4" };

		static PlayerShip Ship { get { return SessionManager.Instance.PlayerShip; } }

		// A box of the pool let out where the ship is, as from an enemy shot down there.
		static BonusBox Drop(string name)
		{
			// Position and rotation are set before SetActive(true), so the box is already at the
			// ship when it is enabled. The caller gets the box back to watch whether it is picked
			// up.
			BonusBox box = BonusBoxManager.Instance.GetBonusBox(name);
			box.CachedTransform.position = Ship.CachedTransform.position;
			box.CachedTransform.rotation = Ship.CachedTransform.rotation;
			box.CachedGameObject.SetActive(true);
			return box;
		}

		// Drags from the pressed button until what it holds sits over a world position, as a finger corrects its aim,
		// then releases.
		internal static string DragTo<T>(Vector3 world) where T : Component
		{
			// Needs a press just before, because the offset is measured from
			// UICamera.currentTouch.pos. It also takes the first object of type T found to be the
			// one being dragged. The gap is covered in two equal drags: a touch at (100, 100) and
			// a target at (500, 300) give two drags of (200, 100). Ten more drags then each move
			// by whatever still separates the held object's screen point from the target. All
			// driver output is joined and returned so the caller can look for errors.
			Camera camera = SessionManager.Instance.MainCamera;
			Vector3 target = camera.WorldToScreenPoint(world);
			Vector2 delta = new Vector2(target.x, target.y) - UICamera.currentTouch.pos;
			string output = Run("drag " + delta.x / 2 + " " + delta.y / 2, "drag " + delta.x / 2 + " " + delta.y / 2);
			for (int i = 0; i < 10; i++)
			{
				Vector3 held = camera.WorldToScreenPoint(Object.FindObjectOfType<T>().transform.position);
				output += Run("drag " + (target.x - held.x) + " " + (target.y - held.y));
			}
			return output + Run("release");
		}

		// An enemy of the waves, held still at a point of the shield away from the ship.
		internal static AI StillEnemy(Vector3 direction)
		{
			// Each try runs the game one more second, giving the waves up to 20 seconds to send an
			// enemy, and the first active, enabled AI found is taken. Because that enemy is then
			// disabled, a later call never picks it again.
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
			// A fixed seed makes the random parts of the game repeat on every run, so the enemies
			// and drops the asserts look at are the same each time. The other seeded tests rely on
			// this too.
			Random.seed = 14;
			new GameDriver().Play(IntoMission1);
			// No special is held yet, so its button starts off.
			Assert.False(Object.FindObjectOfType<ShootSpecialButton>().targetButton.isEnabled);
			PickUp("SpecialBombBox");
			string output = Run("wait 1");
			Assert.Equal("SpecialBomb", Ship.specialWeapon.name);
			Assert.Contains("sprite SpecialIcon: Icon_SpecialBomb", Run("screen"));

			AI enemy = StillEnemy(new Vector3(1f, 1f, 0f));
			float shield = enemy.GetStats().shield;
			// The press opens the touch that DragTo measures from.
			Run("press Special_btn");
			output += DragTo<SpecialBomb>(enemy.transform.position);
			SpecialBomb bomb = Object.FindObjectOfType<SpecialBomb>();
			// The bomb must end within 3 units of the enemy, and using it clears the held special.
			Assert.True((bomb.transform.position - enemy.transform.position).magnitude < 3f);
			Assert.Null(Ship.specialWeapon);
			output += Run("wait 3");
			// The bomb may either take shield off the enemy or deactivate it, so both outcomes
			// pass. Either way, after 3 seconds the bomb itself must be gone.
			Assert.True(enemy.GetStats().shield < shield || !enemy.gameObject.activeSelf);
			Assert.Null(Object.FindObjectOfType<SpecialBomb>());

			PickUp("SpecialEmpBox");
			AI stunned = StillEnemy(new Vector3(-1f, 1f, 0f));
			output += Run("press Special_btn");
			output += DragTo<SpecialEmp>(stunned.transform.position);
			output += Run("wait 2");
			// A stun shows as an AIStunned component on the enemy.
			Assert.NotNull(stunned.GetComponent<AIStunned>());

			PickUp("SpecialDecoyBox");
			AI drawn = StillEnemy(Vector3.down);
			output += Run("press Special_btn");
			// The decoy is dropped on a planet point rather than on an enemy, and it must become
			// the session's decoy ship.
			output += DragTo<SpecialDecoy>(SessionManager.Instance.CurrentPlanet.CalculatePosition(new Vector3(0f, 1f, -1f)));
			output += Run("wait 2");
			Decoy decoy = Object.FindObjectOfType<Decoy>();
			Assert.Same(decoy, SessionManager.Instance.decoyShip);
			// Moving the enemy onto the decoy and running 0.2 seconds must be enough for the enemy
			// to record it as its Decoy.
			drawn.transform.position = decoy.transform.position;
			output += Run("wait 0.2");
			Assert.Same(decoy, drawn.Decoy);
			Assert.DoesNotContain("Error", output);

			// A new DONT_USE_SPECIALS star replaces the third one, and CheckStars must leave it
			// unpassed after three specials were used.
			ProgressManager.MissionStar star = new ProgressManager.MissionStar();
			star.starType = ProgressManager.StarType.DONT_USE_SPECIALS;
			ProgressManager.singleton.selectedMission.stars[2] = star;
			SessionManager.Instance.CheckStars();
			Assert.False(star.isPassed);
		}

		[Fact]
		public void NukeStrikesTheEnemiesInReachThenCoolsDownAndOpensTheStoreWhenNoneAreLeft()
		{
			Random.seed = 14;
			new GameDriver().Play(IntoMission1);
			AI enemy = StillEnemy(new Vector3(-1f, 1f, 0f));
			int nukes = Ship.nukeCount;
			Assert.Contains("label NukeCount: " + nukes, Run("screen"));
			// The nuke button's trigger collector already holds the enemy and the special
			// collectable, so both are in reach before the tap.
			TriggerCollector reach = Object.FindObjectOfType<NukemButton>().triggerCollector;
			Assert.Contains(enemy, reach.collectedList);
			Assert.Contains(Object.FindObjectOfType<SpecialCollactable>(), reach.collectedList);
			float shield = enemy.GetStats().shield;
			string output = Run("tap Nuke_btn", "wait 1");
			Assert.True(enemy.GetStats().shield < shield);
			// The special collectable is struck down once, for one box.
			Assert.Single(Object.FindObjectsOfType(typeof(MultiplierBonusBox)));
			// The player's side is out of the nuke's reach.
			Assert.DoesNotContain(reach.collectedList, target => target != null && target.GetStats().isPlayer);
			Assert.Equal(Ship.GetStats().GetMaxShieldValue(), Ship.GetStats().shield);
			Assert.Equal(nukes - 1, Ship.nukeCount);
			Assert.Contains("label NukeCount: " + (nukes - 1), Run("screen"));
			UISprite cooldown = Object.FindObjectOfType<NukemButton>().background;
			// One second after the strike the button's fill stands between 0.1 and 0.5, and a tap
			// during this cooldown spends no nuke.
			Assert.InRange(cooldown.fillAmount, 0.1f, 0.5f);
			Run("tap Nuke_btn");
			Assert.Equal(nukes - 1, Ship.nukeCount);

			// After a 5-second wait, a tap with no nukes left opens the store and sets the time
			// scale to 0.
			Ship.nukeCount = 0;
			Run("wait 5", "tap Nuke_btn");
			Assert.Contains("NukeStore", Run("screen"));
			Assert.Equal(0f, Time.timeScale);
			// 500 IGC is credited so the purchase can go through. Buying from zero must leave
			// exactly 5 nukes, and leaving the store sets the time scale back to 1.
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.IGC, 500);
			Run("tap BuyNukes_btn");
			Assert.Equal(5, Ship.nukeCount);
			Assert.Contains("label NukeCount: 5", Run("screen"));
			Run("tap NukeStoreExit_btn");
			Assert.Equal(1f, Time.timeScale);
			Assert.DoesNotContain("NukeStore", Run("screen"));
			// Only the output of the strike itself is checked for errors.
			Assert.DoesNotContain("Error", output);
		}

		[Fact]
		public void BoxesDropWhereEnemiesDieAndTheShipPicksThemUp()
		{
			Random.seed = 14;
			new GameDriver().Play(IntoMission1);
			Stats stats = Ship.GetStats();
			// The ship is made immortal so it survives the ten seconds of waves below.
			stats.isImmortal = true;
			ulong bucks = SessionManager.Instance.GetCurrentBucks();
			ulong multiplier = SessionManager.Instance.GetScoreMultiplier();
			int lifes = stats.CurrentLifes;

			// A killed enemy lets out its money; the multiplier and life boxes come as Rules allow.
			AI enemy = StillEnemy(Vector3.up);
			// The score is first raised by Rules' giveLifeAtScore; with that, the kill must bring
			// exactly one more life.
			SessionManager.Instance.AddScore((ulong)Rules.Instance.giveLifeAtScore);
			// A hit from the ship as large as the enemy's whole shield kills it.
			enemy.CheckCollision(Ship.gameObject, enemy.GetStats().shield, false);
			string output = Run("wait 10");
			Assert.True(SessionManager.Instance.GetCurrentBucks() > bucks);
			Assert.True(SessionManager.Instance.GetScoreMultiplier() > multiplier);
			Assert.Equal(lifes + 1, stats.CurrentLifes);

			// With the shield down to 1, the health box must fill it back to the maximum.
			stats.shield = 1f;
			PickUp("HealthBox");
			Assert.Equal(stats.GetMaxShieldValue(), stats.shield);
			ulong score = SessionManager.Instance.GetCurrentScore();
			PickUp("ScoreBox");
			Assert.True(SessionManager.Instance.GetCurrentScore() > score);
			// The held special is cleared first, so the one held afterwards can only come from the
			// EMP box.
			Ship.specialWeapon = null;
			PickUp("SpecialEmpBox");
			Assert.Equal("SpecialEmp", Ship.specialWeapon.name);
			PickUp("DecoyBox");
			Assert.NotNull(Object.FindObjectOfType<Decoy>());
			// These last three boxes are only checked for being picked up without errors.
			PickUp("WeaponUpgradeBox");
			PickUp("AmmoBox");
			PickUp("EMPBox");
			output += Run("wait 1");
			Assert.DoesNotContain("Error", output);
		}

		// A box let out where the ship is, picked up within a few seconds.
		internal static void PickUp(string name)
		{
			BonusBox box = Drop(name);
			// Fifty waits of 0.2 seconds give up to 10 seconds of game time. The loop ends as soon
			// as the box is destroyed or deactivated, and either counts as picked up.
			for (int i = 0; i < 50 && box != null && box.gameObject.activeSelf; i++)
			{
				Run("wait 0.2");
			}
			Assert.True(box == null || !box.gameObject.activeSelf, name + " was not picked up");
		}

		// A box let out jumps once: its pickup time runs down with the clock.
		[Fact]
		public void ABoxLetOutLastsItsPickupTime()
		{
			new GameDriver().Play(IntoMission1);
			BonusBox box = BonusBoxManager.Instance.GetBonusBox("ScoreBox");
			// The box goes on the shield's left point with its up turned to point left, away from
			// the centre, rather than at the ship. After 5 seconds it must still be out, with its
			// timer between 15 and 20.
			box.CachedTransform.position = Vector3.left * MissionScene.ShieldRadius;
			box.CachedTransform.rotation = Quaternion.FromToRotation(Vector3.up, Vector3.left);
			box.CachedGameObject.SetActive(true);
			string output = Run("wait 5");
			Assert.True(box.gameObject.activeSelf);
			Assert.InRange(box.timer.CurrentTime, 15f, 20f);
			Assert.DoesNotContain("Error", output);
		}

		// The pools hand out their boxes in turn and take the money boxes back.
		[Fact]
		public void PoolsHandOutTheirBoxesInTurnAndTakeTheMoneyBack()
		{
			new GameDriver().Play(IntoMission1);
			BonusBoxManager boxes = BonusBoxManager.Instance;
			// Six requests for the same box: the first three must differ and the last three must
			// repeat them in the same order. This means the pool holds three boxes and hands them
			// out in turn.
			BonusBox[] taken = Enumerable.Range(0, 6).Select(i => boxes.GetBonusBox("ScoreBox")).ToArray();
			Assert.Equal(3, taken.Take(3).Distinct().Count());
			Assert.Equal(taken.Take(3), taken.Skip(3));

			System.Collections.Generic.List<MoneyBonusBox> money = new System.Collections.Generic.List<MoneyBonusBox>();
			// Drains the tiny money boxes until FindMoney gives null. A box pushed back must then
			// be the next one found.
			for (MoneyBonusBox box = boxes.FindMoney(MoneyBonusBox.Size.TINY); box != null; box = boxes.FindMoney(MoneyBonusBox.Size.TINY))
			{
				money.Add(box);
			}
			Assert.NotEmpty(money);
			boxes.PushMoneyPack(money[0]);
			Assert.Same(money[0], boxes.FindMoney(MoneyBonusBox.Size.TINY));
		}

		[Fact]
		public void DefencesDraggedOntoThePlanetAreBuiltAndFight()
		{
			Random.seed = 14;
			new GameDriver().Play("tap JoinPgButton", "wait 3");
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, 2500);
			// Two purchases are made on the defences tab, the second after Mine is chosen.
			Run("tap DefencesTab", "wait 2", "tap Buy_btn", "wait 1", "tap Mine", "wait 2", "tap Buy_btn", "wait 1");
			// The first tap of IntoMission1 has already run, so it is skipped.
			string output = Run(IntoMission1.Skip(1).ToArray());
			// The defence counter shows three marks, and each defence built takes one off, as the
			// "||" after the turret shows.
			Assert.Contains("label DefenceCount: |||", Run("screen"));

			// The cannon turret, dragged out of range of the ship but in range of an enemy, shoots it down.
			AI enemy = StillEnemy(new Vector3(1f, 1f, 0f));
			Run("press BuildDefence1");
			// The enemy must still be up before the drag, so its later loss comes from the turret.
			Assert.True(enemy.gameObject.activeSelf);
			// Dropped at the planet point toward (1, 0.55, 0), the turret must end activated and
			// at the shield's radius from the planet's centre, to 2 decimal places.
			output += DragTo<BuildableWeapon>(SessionManager.Instance.CurrentPlanet.CalculatePosition(new Vector3(1f, 0.55f, 0f)));
			BuildableWeapon turret = Object.FindObjectOfType<BuildableWeapon>();
			Assert.Equal(Buildable.STATE.ACTIVATED, turret.CurrentState);
			Assert.Equal(SessionManager.Instance.CurrentPlanet.GetCurrentShield().radius, (turret.transform.position - SessionManager.Instance.CurrentPlanet.GetCenter()).magnitude, 2);
			Assert.True(SessionManager.Instance.DidPlayerUsedDefeces);
			Assert.Contains("label DefenceCount: ||", Run("screen"));
			output += Run("wait 2");
			Assert.False(enemy.gameObject.activeSelf);

			// The mine, dropped on an enemy, arms and blows up.
			AI victim = StillEnemy(new Vector3(-1f, 1f, 0f));
			Run("press BuildDefence2");
			output += DragTo<Mine>(victim.transform.position);
			Mine mine = Object.FindObjectOfType<Mine>();
			// After 3 seconds the mine must be gone and its enemy inactive.
			output += Run("wait 3");
			Assert.True(mine == null);
			Assert.False(victim.gameObject.activeSelf);
			// Each defence built counts once toward the deployment achievements.
			Assert.Equal(2, PlayerPrefs.GetInt("DEBLOYID"));

			// A NO_TOWERS star put in third place must fail once defences have been built.
			ProgressManager.MissionStar star = new ProgressManager.MissionStar();
			star.starType = ProgressManager.StarType.NO_TOWERS;
			ProgressManager.singleton.selectedMission.stars[2] = star;
			SessionManager.Instance.CheckStars();
			Assert.False(star.isPassed);
			Assert.DoesNotContain("Error", output);
		}

		// After a progress reset the new HUD's build buttons, not the old ones (woken in layout editing), fill for a
		// mission; a slot holding a defence that is not in stock stays off and blank.
		[Fact]
		public void BuildButtonsFillAfterAProgressResetAndASlotWithoutStockStaysOff()
		{
			new GameDriver().Play("tap Settings_btn", "tap Controls_btn", "tap SettingsBack_btn", "tap Settings_btn", "tap ResetProgress_btn", "tap ResetYes_btn", "wait 2", "tap JoinPgButton", "wait 3");
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, 2500);
			// One defence is bought after the reset. The second slot is then given the Mine prefab
			// straight from Resources, a defence that was never bought.
			Run("tap DefencesTab", "wait 2", "tap Buy_btn", "wait 1");
			Ship.buildables[1] = (GameObject)Resources.Load("Items/Defences/Mine");
			string output = Run(IntoMission1.Skip(1).ToArray());
			string hud = Run("screen");
			// The HUD, not the loading screen, must be up once the mission starts.
			Assert.DoesNotContain("LoadingScreen", hud);
			Assert.Contains("label DefenceCount: |||", hud);
			Assert.False(GameObject.Find("BuildDefence2").GetComponent<UIButton>().isEnabled);
			Assert.Equal("", GameObject.Find("BuildDefence2").GetComponent<BuildDefenceButton>().countLabel.text);
			Assert.DoesNotContain("Error", output);
		}

		[Fact]
		public void KilledEnemiesScatterDebrisThatIsShotForScoreAndBoxes()
		{
			Random.seed = 14;
			new GameDriver().Play(IntoMission1);
			AI enemy = StillEnemy(new Vector3(1f, 1f, 0f));
			// A hit as large as its whole shield kills the enemy, and one second later exactly
			// four debris pieces must be out.
			enemy.CheckCollision(Ship.gameObject, enemy.GetStats().shield, false);
			string output = Run("wait 1");
			Debris[] pieces = Object.FindObjectsOfType(typeof(Debris)).Cast<Debris>().ToArray();
			Assert.Equal(4, pieces.Length);
			int boxes = Object.FindObjectsOfType(typeof(BonusBox)).Length;
			// Each piece, held in the line of fire of the shoot stick, is shot down for its hit score.
			output += Run("press ShootStick", "drag 80 0", "wait 0.3");
			Transform barrel = Ship.mainWeapon.barrell.transform;
			foreach (Debris piece in pieces)
			{
				// The piece lies on the shield sphere: its distance from the origin equals
				// ShieldRadius to 2 decimal places.
				Assert.Equal(MissionScene.ShieldRadius, piece.transform.position.magnitude, 2);
				ulong score = SessionManager.Instance.GetCurrentScore();
				for (int i = 0; i < 30 && piece.gameObject.activeSelf; i++)
				{
					// Each try moves the piece to the point 2 units ahead of the barrel, scaled
					// along its direction from the origin onto the shield sphere. With R the
					// radius, a barrel at (0, R, 0) facing (1, 0, 0) gives (2, R, 0) scaled to
					// length R. Thirty tries of 0.1 seconds allow up to 3 seconds.
					piece.transform.position = (barrel.position + barrel.forward * 2f).normalized * MissionScene.ShieldRadius;
					output += Run("wait 0.1");
				}
				// The score must rise by at least the piece's hit score, and more is allowed.
				Assert.True(SessionManager.Instance.GetCurrentScore() >= score + (ulong)piece.GetStats().score);
				Assert.False(piece.gameObject.activeSelf);
			}
			output += Run("release", "wait 0.5");
			// The pieces shot down must have let out more boxes.
			Assert.True(Object.FindObjectsOfType(typeof(BonusBox)).Length > boxes);

			// The special collectable, shot down, drops its multiplier box.
			SpecialCollactable collactable = Object.FindObjectOfType<SpecialCollactable>();
			boxes = Object.FindObjectsOfType(typeof(MultiplierBonusBox)).Length;
			// A hit as large as its health destroys the collectable; afterwards it must be gone
			// and there must be more multiplier boxes than before.
			collactable.CheckCollision(Ship.gameObject, collactable.health, false);
			output += Run("wait 0.5");
			Assert.True(collactable == null);
			Assert.True(Object.FindObjectsOfType(typeof(MultiplierBonusBox)).Length > boxes);
			Assert.DoesNotContain("Error", output);
		}

		[Fact]
		public void EnemiesThatReachTheColonyAndShieldDamageThemSoundTheAlarmAndCostTheStars()
		{
			Random.seed = 14;
			// The last two commands are held back so the second and third stars can be replaced
			// before the loading screen is tapped and the mission starts.
			new GameDriver().Play(IntoMission1.Take(IntoMission1.Length - 2).ToArray());
			ProgressManager.MissionStar[] stars = ProgressManager.singleton.selectedMission.stars;
			stars[1] = new ProgressManager.MissionStar();
			stars[1].starType = ProgressManager.StarType.NO_DAMAGE_TO_SHIELD;
			stars[1].starPassValue = "90";
			stars[2] = new ProgressManager.MissionStar();
			stars[2].starType = ProgressManager.StarType.NO_DAMAGE_TO_COLONY;
			stars[2].starPassValue = "90";
			string output = Run("tap LoadingScreen", "wait 4");
			Planet planet = SessionManager.Instance.CurrentPlanet;
			// The colony must sit on the shield sphere, to 1 decimal place, and be counted among
			// the session's buildables.
			Assert.Equal(MissionScene.ShieldRadius, planet.colony.transform.position.magnitude, 1);
			Assert.Contains(planet.colony, SessionManager.Instance.BuildablesList);

			HUD hud = Object.FindObjectOfType<HUD>();
			// The second and third objective icons start filled, and the damage below must empty
			// them.
			Assert.True(hud.thirdObjectiveIcon.fillAmount > 0f);
			Assert.True(hud.secondObjectiveIcon.fillAmount > 0f);

			// Shots of the enemies that reach the shield generator and the colony.
			AI enemy = StillEnemy(Vector3.down);
			// The two hits below are made directly rather than through Run. Their log lines are
			// therefore caught by pointing EngineHost.Log at a StringWriter and are added to the
			// output checked for errors.
			StringWriter log = new StringWriter();
			EngineHost.Log = log.WriteLine;
			// The enemy deals 100 damage to the shield generator and to the colony, and the short
			// alarm must be playing right away.
			planet.shieldGenerator.CheckCollision(enemy.gameObject, 100f, false);
			planet.colony.CheckCollision(enemy.gameObject, 100f, false);
			Assert.True(GameObject.Find("Alarm_Short").GetComponent<Sound>().IsPlaying());
			output += log + Run("wait 1");
			Assert.True(hud.thirdObjectiveIcon.fillAmount <= 0f);
			Assert.True(hud.secondObjectiveIcon.fillAmount <= 0f);
			// With both icons empty, CheckStars must fail both stars.
			SessionManager.Instance.CheckStars();
			Assert.False(stars[1].isPassed);
			Assert.False(stars[2].isPassed);
			Assert.DoesNotContain("Error", output);
		}
	}
}

