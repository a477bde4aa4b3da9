// The rules that the jobs rest on (issues 2-6, 18), each called as the game calls it, in a booted game.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RulesTests
	{
		static readonly string[] IntoMission1 = { "tap JoinPgButton", "wait 3", "tap Map_btn", "wait 1", "tap Mission1", "wait 1",
			"tap StartMission_btn", "wait 3", "tap LoadingScreen", "wait 1" };

		// Issue 2: the thresholds at which the session hands out health, life and multiplier boxes.
		[Fact]
		public void BoxesComeAtTheRulesThresholds()
		{
			new GameDriver().Play();
			Rules rules = Rules.Instance;
			Assert.True(rules.CanGiveHealthBox(50f, 100f));
			Assert.False(rules.CanGiveHealthBox(51f, 100f));
			Assert.False(rules.CanGiveLifeBox(99999));
			Assert.True(rules.CanGiveLifeBox(100000));
			Assert.False(rules.CanGiveMultiplier(29999, 3));
			Assert.True(rules.CanGiveMultiplier(30000, 3));
		}

		static int[] Report(LocalHighscore board, int score)
		{
			board.ReportScore(score);
			for (int i = 0; i < 300 && (i == 0 || board.IsReportingScore()); i++)
			{
				EngineHost.Frame();
			}
			Assert.False(board.IsReportingScore());
			return board.GetScoreBoard();
		}

		// Issue 2: the ten best scores, best first, kept in PlayerPrefs for the next run.
		[Fact]
		public void LocalHighscoreKeepsTheTopTenAcrossRuns()
		{
			GameDriver first = new GameDriver();
			first.Play();
			LocalHighscore board = new GameObject("HighScores").AddComponent<LocalHighscore>();
			foreach (int score in new[] { 30, 100, 10, 60, 80, 20, 90, 40, 70, 50 })
			{
				Report(board, score);
			}
			Assert.Equal(new[] { 100, 90, 80, 70, 60, 50, 40, 30, 20, 10 }, Report(board, 5));

			new GameDriver(first.DataDir).Play();
			board = new GameObject("HighScores").AddComponent<LocalHighscore>();
			Assert.Equal(new[] { 100, 90, 80, 70, 60, 55, 50, 40, 30, 20 }, Report(board, 55));

			// A report made while another runs waits for it; both are kept.
			board.ReportScore(95);
			Assert.Equal(new[] { 100, 95, 90, 80, 70, 65, 60, 55, 50, 40 }, Report(board, 65));
			Assert.Equal(40, PlayerPrefs.GetInt(Application.loadedLevelName + "Local_HighScore_9"));
		}

		// Issue 5: a ship under way stays on the sphere just outside the planet's shield, upright to it.
		[Fact]
		public void ShipMovesOverTheShieldSphere()
		{
			new GameDriver().Play(IntoMission1);
			PlayerShip ship = SessionManager.Instance.PlayerShip;
			Planet planet = SessionManager.Instance.CurrentPlanet;
			float radius = SessionManager.Instance.CurrentPlanetShield.radius * planet.transform.localScale.x + 0.09f;
			Vector3 start = ship.transform.position;
			ship.SetAcceleration(true);
			for (int i = 0; i < 60; i++)
			{
				EngineHost.Frame();
				Vector3 fromCenter = ship.transform.position - planet.GetCenter();
				Assert.Equal(radius, fromCenter.magnitude, 3);
				Assert.Equal(1f, Vector3.Dot(ship.transform.up, fromCenter.normalized), 3);
			}
			Assert.True(Vector3.Distance(start, ship.transform.position) > 1f);
		}

		// Issue 5: a TriggerCollector gains a target whose collider comes inside its trigger and loses it when it leaves.
		[Fact]
		public void TriggerCollectorGainsAndLosesATarget()
		{
			new GameDriver().Play(IntoMission1);
			DestroyableObject colony = SessionManager.Instance.CurrentPlanet.colony;
			Vector3 away = new Vector3(0f, 0f, -100f);
			GameObject range = new GameObject("Range");
			range.transform.position = away;
			SphereCollider sphere = range.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = 2f;
			TriggerCollector collector = range.AddComponent<TriggerCollector>();
			List<DestroyableObject> added = new List<DestroyableObject>();
			List<DestroyableObject> removed = new List<DestroyableObject>();
			collector.TargetAddEvent += added.Add;
			collector.TargetRemoveEvent += removed.Add;

			range.transform.position = colony.transform.position;
			EngineHost.Frame();
			Assert.Contains(colony, collector.collectedList);
			Assert.Single(added, colony);

			range.transform.position = away;
			EngineHost.Frame();
			Assert.DoesNotContain(colony, collector.collectedList);
			Assert.Single(removed, colony);
		}

		// Issue 6: a star counts into the medals once, and the progress comes back in the next run.
		[Fact]
		public void StarsCountOnceAndProgressSurvivesARestart()
		{
			GameDriver first = new GameDriver();
			first.Play();
			ProgressManager progress = ProgressManager.singleton;
			progress.SelectMission(ProgressManager.MissionType.CAMPAIGN, 0);
			// As SessionManager.CheckStars marks a star met, then counts the pass.
			progress.selectedMission.stars[2].isPassed = true;
			progress.UpdateSelectedMissionPassedStatus(true);
			progress.UpdateSelectedMissionPassedStatus(true);
			Assert.Equal(1, progress.GetCurrentStarCount());
			progress.UpdateMissionStatus(ProgressManager.MissionType.CAMPAIGN, 1);
			progress.Save();

			new GameDriver(first.DataDir).Play();
			progress = ProgressManager.singleton;
			List<ProgressManager.MissionConfig.Mission> campaign = progress.SelectMissionSet(ProgressManager.MissionType.CAMPAIGN);
			Assert.Equal(1, progress.GetCurrentStarCount());
			Assert.True(campaign[0].isPassed);
			Assert.False(campaign[0].stars[0].isPassed);
			Assert.True(campaign[0].stars[2].isPassed);
			Assert.False(campaign[1].isLocked);
			Assert.True(campaign[2].isLocked);
			progress.SelectMission(ProgressManager.MissionType.CAMPAIGN, 0);
			progress.UpdateSelectedMissionPassedStatus(true);
			Assert.Equal(1, progress.GetCurrentStarCount());
		}

		// Issue 6: a volume change reaches the audio of the Sounds playing and of those played after it.
		[Fact]
		public void VolumeChangesReachTheSoundsThatPlay()
		{
			new GameDriver().Play();
			SoundManager sounds = SoundManager.singleton;
			Sound playing = sounds.PlayPool("Explosion", Vector3.zero);
			sounds.ChangeSFXVolume(0.4f);
			sounds.ChangeMusicVolume(0.25f);
			Sound later = sounds.Play("Shoot");
			Sound music = sounds.PlayFromPlayList("BossFight");
			EngineHost.Frame();
			Assert.Equal(0.4f, playing.audio.volume, 3);
			Assert.Equal(0.4f, later.audio.volume, 3);
			Assert.Equal(0.25f, music.audio.volume, 3);
		}

		// A sound faded out plays again at its volume; one that fades in on play and goes when complete plays on
		// after its fade-in; a sound pool not filled yet gives no sound.
		[Fact]
		public void FadedSoundsPlayOnAtTheirVolume()
		{
			new GameDriver().Play();
			SoundManager sounds = SoundManager.singleton;
			sounds.ChangeSFXVolume(0.4f);
			Sound faded = sounds.Play("Shoot");
			faded.FadeOut(0.5f);
			EngineHost.Run(1f);
			faded.Play();
			EngineHost.Frame();
			Assert.Equal(0.4f, faded.audio.volume, 3);

			Sound fadedIn = sounds.Play("Shoot");
			fadedIn.fadeInOnPlay = fadedIn.removeOnComplete = true;
			fadedIn.Play();
			EngineHost.Run(0.7f);
			Assert.True(fadedIn != null && fadedIn.IsPlaying());
			Assert.Equal(0.4f, fadedIn.audio.volume, 3);

			SoundPool pool = new GameObject("SoundPool").AddComponent<SoundPool>();
			pool.FillUpCache("Explosion_Bomb", 1);
			Assert.Null(pool.GetSound(0));
		}

		// A mission camera waits without error for a session with a planet (the hangar's has none), and a shake
		// puts it back where it was.
		[Fact]
		public void CamerasWaitForThePlanetAndComeBackFromAShake()
		{
			new GameDriver().Play();
			GameObject cameraObject = new GameObject("Main Camera");
			cameraObject.AddComponent<MainCamera>();
			cameraObject.AddComponent<CameraShake>();
			Vector3 start = cameraObject.transform.position;
			string output = GameDriver.Run("key Space", "wait 1");
			Assert.NotEqual(start, cameraObject.transform.position);
			output += GameDriver.Run("wait 5");
			Assert.Equal(start, cameraObject.transform.position);
			Assert.DoesNotContain("Exception", output);
		}

		// A part levels up one level from the level it started at.
		[Fact]
		public void APartLevelsUpOneLevel()
		{
			new GameDriver().Play();
			GameObject engine = (GameObject)Object.Instantiate(Resources.Load("Items/Engines/Engine50cyl"));
			UpgradeInfo upgrade = engine.GetComponent<UpgradeInfo>();
			upgrade.currentLevel = 2;
			EngineHost.Frame();
			Assert.Equal(3, upgrade.LevelUpLevel());
			upgrade.LevelUp();
			Assert.Equal(3, upgrade.currentLevel);
		}

		// A sheet's numbers, written with a dot, read the same on a machine whose culture writes a comma.
		[Fact]
		public void SheetNumbersReadAlikeInEveryCulture()
		{
			new GameDriver().Play();
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				GoogleFu.WeaponsStatsRow row = new GoogleFu.WeaponsStatsRow("Brewster", "6.5", "190");
				Assert.Equal(6.5f, row._DMG);
				Assert.Equal(190f, row._RPM);
				// An upgrade's stats are read back from a shop row as UpgradeInfo.Initialize reads them.
				GoogleFu.ShopItemStatsRow shopRow = new GoogleFu.ShopItemStatsRow("6.5", "190", "0", "0", "0", "0", "0", "0", "SPACE_BUCK", "0");
				Assert.Equal(6.5f, System.Convert.ToSingle(shopRow.GetStringData("DMG")));
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		// Issue 18: below its health part a ship's health follows its shield, so one shot down has none left: the
		// tesla counts the kill towards Zzap, and the hive boss shot as its shield closes stops attacking and dies
		// instead of closing it again.
		[Fact]
		public void AShipShotDownHasNoHealthLeft()
		{
			string output = CombatTests.Mission(7, true, 1000, "tap WeaponTab", "wait 2", "tap Teslagun", "wait 2", "tap Buy_btn", "wait 1");
			PlayerPrefs.SetInt("TeslaKill_ID", 499);
			PlayerShip ship = SessionManager.Instance.PlayerShip;
			ship.GetStats().isImmortal = true;
			AI fighter = CombatTests.WaitFor(a => !(a is HiveBoss), ref output);
			fighter.enabled = false;
			fighter.CachedTransform.position = ship.CachedTransform.position + ship.CachedHullHolderTransform.forward * 2f;
			GameDriver.Run("press ShootStick", "drag 80 0");
			for (int i = 0; i < 60 && fighter.gameObject.activeSelf; i++)
			{
				EngineHost.Frame();
			}
			// Counted as it dies (its debris, zapped after, count on their own).
			Assert.False(fighter.IsAlive());
			Assert.Equal(500, PlayerPrefs.GetInt("TeslaKill_ID"));
			GameDriver.Run("release");
			bool zapped = false;
			Social.Active.LoadAchievements(all => zapped = all.Any(a => a.id == GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Zzap) && a.percentCompleted >= 100.0));
			Assert.True(zapped);

			HiveBoss hive = (HiveBoss)CombatTests.WaitFor(a => a is HiveBoss, ref output);
			for (int i = 0; i < 300 && !hive.hullGraphics.animation.IsPlaying("HiveBoss_EndLoad"); i++)
			{
				GameDriver.Run("wait 0.1");
			}
			hive.CheckCollision(ship.gameObject, hive.GetStats().shield, false);
			GameDriver.Run("wait 0.5");
			Assert.True(hive.GetStats().health <= 0f);
			Assert.False(hive.IsInState(AI.STATE.MOVE) || hive.IsInState(AI.STATE.ATTACK));
			Assert.False(hive.shieldObject.activeSelf || hive.GetStats().isImmortal);
			Assert.True(hive.hullGraphics.animation.IsPlaying("HiveBoss_Death"));
		}

		// Issue 18: when the first target leaves a bomber's reach, its bombs turn to the first one left; one destroyed
		// in its reach (as a spent mine or decoy goes) is passed over.
		[Fact]
		public void BomberTurnsToTheFirstTargetLeftInItsReach()
		{
			string output = CombatTests.Mission(4);
			BomberAI bomber = (BomberAI)CombatTests.WaitFor(a => a is BomberAI, ref output);
			bomber.enabled = false;
			bomber.CachedTransform.position = Vector3.up * (Host.Scenes.MissionScene.ShieldRadius + 0.5f);
			Planet planet = SessionManager.Instance.CurrentPlanet;
			DestroyableObject[] targets = { SessionManager.Instance.PlayerShip, planet.shieldGenerator, planet.colony };
			foreach (DestroyableObject target in targets)
			{
				target.gameObject.layer = Host.Scenes.MissionScene.PlayerHitLayer;
				target.CachedTransform.position = bomber.CachedTransform.position;
				GameDriver.Run("wait 0.1");
			}
			TriggerCollector collector = bomber.closestTargetsCollector;
			Assert.Equal(targets, collector.collectedList);
			targets[0].CachedTransform.position = -bomber.CachedTransform.position;
			GameDriver.Run("wait 0.1");
			Assert.Equal(targets.Skip(1), collector.collectedList);
			Assert.Equal(targets[1].gameObject, bomber.weapons[1].GetTarget);

			Object.Destroy(targets[2].gameObject);
			output = GameDriver.Run("wait 0.01");
			targets[1].CachedTransform.position = -bomber.CachedTransform.position;
			output += GameDriver.Run("wait 0.01", "wait 0.1");
			Assert.Empty(collector.collectedList);
			Assert.DoesNotContain("Error", output);
		}
	}
}
