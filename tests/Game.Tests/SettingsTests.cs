// Issue 10's jobs: the settings window's volumes, progress reset, HUD layout editing and sign-in.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using static Game.Tests.GameDriver;

namespace Game.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void VolumesApplyAndAreKeptAcrossRuns()
		{
			GameDriver first = new GameDriver();
			// The two drags leave the music slider at 0.5 and the SFX slider at 0.3.
			first.Play("tap Settings_btn", "press MusicVolume", "drag -50 0", "release", "press SFXVolume", "drag -70 0", "release");
			// Each Sound found in the scene after the drags reads the SFX level of 0.3.
			Object[] sounds = Object.FindObjectsOfType(typeof(Sound));
			Assert.NotEmpty(sounds);
			foreach (Sound sound in sounds)
			{
				Assert.Equal(0.3f, sound.volume, 3);
			}

			// A second driver on the first one's DataDir boots from the same saves, so the sliders
			// and SoundManager.musicVolume read back the values set above.
			new GameDriver(first.DataDir).Play("tap Settings_btn");
			SettingsWindow settings = Object.FindObjectOfType<SettingsWindow>();
			Assert.Equal(0.5f, settings.musicVolumeSlider.value, 3);
			Assert.Equal(0.3f, settings.sfxVolumeSlider.value, 3);
			Assert.Equal(0.5f, SoundManager.singleton.musicVolume, 3);
		}

		[Fact]
		public void ResetProgressBootsAfresh()
		{
			GameDriver first = new GameDriver();
			first.Play();
			// The bank and nuke count are saved explicitly so the second boot shows them before
			// the reset.
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.IGC, 1500);
			ProgressManager.singleton.Save();
			PlayerShip ship = Object.FindObjectOfType<PlayerShip>();
			ship.nukeCount = 5;
			ship.Save();

			string before = new GameDriver(first.DataDir).Play("tap JoinPgButton", "wait 2", "screen");
			Assert.Contains("label IGC: 1500", before);
			Assert.Contains("label Nukes: 5", before);
			// The window opened twice, as a player may before confirming.
			Run("tap Settings_btn", "tap SettingsBack_btn", "tap Settings_btn", "tap ResetProgress_btn");
			// After ResetYes_btn and two seconds, the game is back on the start menu, with the IGC
			// bank at 0 and nukes at 3.
			string after = Run("tap ResetYes_btn", "wait 2", "screen", "tap JoinPgButton", "screen");
			Assert.Contains("Start Menu", after);
			Assert.Contains("label IGC: 0", after);
			Assert.Contains("label Nukes: 3", after);
			Assert.Equal(0, ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.IGC).bank);
			// The reboot after the reset leaves a single UIRoot, ProgressManager and PlayerShip,
			// not old copies beside new ones.
			Assert.Single(Object.FindObjectsOfType(typeof(UIRoot)));
			Assert.Single(Object.FindObjectsOfType(typeof(ProgressManager)));
			Assert.Single(Object.FindObjectsOfType(typeof(PlayerShip)));
		}

		[Fact]
		public void LayoutEditingMovesAStickThatStaysMovedNextTime()
		{
			GameDriver first = new GameDriver();
			string output = first.Play("tap JoinPgButton", "wait 2", "tap Settings_btn", "tap Controls_btn");
			// A stick, a HUD button and the build buttons' grid (its buttons are off until a mission fills them).
			Component[] dragged = { Object.FindObjectOfType<MoveStick>(), Object.FindObjectOfType<NukemButton>(), Object.FindObjectOfType<ConfigurableGrid>() };
			Vector3[] moved = new Vector3[dragged.Length];
			for (int i = 0; i < dragged.Length; i++)
			{
				// Each follows the finger on the screen, the build buttons together with their grid.
				Transform[] parts = dragged[i].GetComponentsInChildren<Transform>();
				// Every part's screen position is taken before the drag, so each one can be
				// checked to move by the drag's 100 by 50 pixels, to one decimal place.
				Vector3[] start = parts.Select(p => UICamera.currentCamera.WorldToScreenPoint(p.position)).ToArray();
				output += Run("press " + dragged[i].name, "drag 100 50", "release");
				for (int j = 0; j < parts.Length; j++)
				{
					Vector3 end = UICamera.currentCamera.WorldToScreenPoint(parts[j].position);
					Assert.Equal(100f, end.x - start[j].x, 1);
					Assert.Equal(50f, end.y - start[j].y, 1);
				}
				// The local position after the drag is kept to compare against the same object
				// after the reboot.
				moved[i] = dragged[i].transform.localPosition;
			}
			output += Run("tap SettingsBack_btn");
			Assert.DoesNotContain("Exception", output);

			// Booting again on the first DataDir must put all three back where they were dragged.
			new GameDriver(first.DataDir).Play("tap JoinPgButton", "wait 2", "tap Settings_btn", "tap Controls_btn");
			Assert.Equal(moved[0], Object.FindObjectOfType<MoveStick>().transform.localPosition);
			Assert.Equal(moved[1], Object.FindObjectOfType<NukemButton>().transform.localPosition);
			Assert.Equal(moved[2], Object.FindObjectOfType<ConfigurableGrid>().transform.localPosition);
		}

		[Fact]
		public void SignInOpensLeaderboardsAndAchievements()
		{
			// Once signed in, the Leaderboards and Achievements taps print "none", and the sign-in
			// button's label becomes "Sign out".
			string output = new GameDriver().Play("tap Settings_btn", "tap SignIn_btn", "tap Leaderboards_btn", "tap Achievements_btn", "screen");
			Assert.True(Social.Active.localUser.authenticated);
			Assert.Contains("Leaderboards: none", output);
			Assert.Contains("Achievements: none", output);
			Assert.Contains("label Label: Sign out", output);
		}

		// Friends asked for before sign-in are not waited for ever, and they load after it.
		[Fact]
		public void FriendsLoadBeforeAndAfterSignIn()
		{
			new GameDriver().Play();
			// Asked for before sign-in, friends leave no fetch pending; asked for again after
			// sign-in, the fetch has also finished by the time LoadFriends returns.
			GameCenter.Instance.LoadFriends();
			Assert.False(GameCenter.Instance.IsFetchingFriends);
			Run("tap Settings_btn", "tap SignIn_btn");
			GameCenter.Instance.LoadFriends();
			Assert.False(GameCenter.Instance.IsFetchingFriends);
		}
	}
}
