// Issue 7's jobs: the boot, the start menu and the hangar home, driven through the typed commands.
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void BootSetsUpTheGameAndLoadsTheMenu()
		{
			// The boot alone must land on Menu with its start-up object gone and UIRoot,
			// ProgressManager and a "Duck"-hulled PlayerShip in place.
			string output = new GameDriver().Play("screen");
			Assert.Equal("Menu", Application.loadedLevelName);
			Assert.Null(Object.FindObjectOfType<InitializeGame>());
			Assert.NotNull(Object.FindObjectOfType<UIRoot>());
			Assert.NotNull(ProgressManager.singleton);
			PlayerShip ship = Object.FindObjectOfType<PlayerShip>();
			Assert.Equal("Duck", ship.shipHull.name);
			Assert.Contains("Start Menu", output);
		}

		[Fact]
		public void JoinOpensTheHangar()
		{
			string output = new GameDriver().Play("tap JoinPgButton", "screen");
			Assert.DoesNotContain("Start Menu", output);
			Assert.Contains("HangarMenu", output);
			// Joining starts the menu camera's animation.
			Assert.True(MainMenuCamera.Instance.animation.isPlaying);
		}

		[Fact]
		public void EscapeOnTheStartMenuExitsThroughBilling()
		{
			// Escape on the start menu goes through Billing's exit prompt, which is answered as
			// confirmed, and the host records a quit request.
			string output = new GameDriver().Play("key Escape", "screen");
			Assert.True(EngineHost.QuitRequested);
			Assert.Contains("Billing: exit the game? confirmed", output);
		}

		[Fact]
		public void HangarShowsTheSavedBankAndShip()
		{
			GameDriver first = new GameDriver();
			first.Play();
			// Both banks and the nuke count are saved before a second boot on the same DataDir
			// shows them in the hangar.
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.IGC, 1500);
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, 250);
			ProgressManager.singleton.Save();
			PlayerShip ship = Object.FindObjectOfType<PlayerShip>();
			ship.nukeCount = 5;
			ship.Save();

			string output = new GameDriver(first.DataDir).Play("tap JoinPgButton", "screen");
			Assert.Contains("label IGC: 1500", output);
			Assert.Contains("label Bucks: 250", output);
			Assert.Contains("label Nukes: 5", output);
		}

		[Fact]
		public void PartTabMovesTheMenuCamera()
		{
			// Entering the hangar brings the camera to the hull view, 4 to the side of and 1.5 above the hull.
			new GameDriver().Play("tap JoinPgButton", "wait 5");
			Vector3 hullView = new Vector3(-4f, 1.8f, 0f);
			Assert.True(Vector3.Distance(hullView, MainMenuCamera.Instance.transform.position) < 0.1f);
			// The engine tab takes the camera more than 1 away from the hull view, and the hull
			// tab brings it back within 0.1.
			Commands.Run("tap EngineTab", TextWriter.Null);
			Commands.Run("wait 3", TextWriter.Null);
			Assert.Equal(MainMenuCamera.TargetPoint.ENGINE, MainMenuCamera.Instance.Target);
			Assert.True(Vector3.Distance(hullView, MainMenuCamera.Instance.transform.position) > 1f);
			Commands.Run("tap HullTab", TextWriter.Null);
			Commands.Run("wait 3", TextWriter.Null);
			Assert.True(Vector3.Distance(hullView, MainMenuCamera.Instance.transform.position) < 0.1f);
		}

		[Fact]
		public void EscapeInTheHangarGoesBackToTheStartMenu()
		{
			// Unlike Escape on the start menu, Escape in the hangar returns to the start menu and
			// does not ask to quit.
			string output = new GameDriver().Play("tap JoinPgButton", "wait 3", "key Escape", "screen");
			Assert.False(EngineHost.QuitRequested);
			Assert.Contains("Start Menu", output);
			Assert.DoesNotContain("HangarMenu", output);
		}

		// Loading the save over the fitted parts, as the boot does, refits the ship with live copies of them;
		// a ship with no armour fitted starts as well.
		[Fact]
		public void LoadRefitsTheShipOverItsParts()
		{
			new GameDriver().Play();
			PlayerShip ship = Object.FindObjectOfType<PlayerShip>();
			StringWriter log = new StringWriter();
			// The host log is captured so that any exception thrown while the ship refits can be
			// found afterwards.
			EngineHost.Log = log.WriteLine;
			ship.Save();
			ship.Load();
			// Start is rerun by name so the ship refits over the parts Load put back, with a
			// second of frames to finish.
			ship.StartCoroutine("Start");
			EngineHost.Run(1f);
			Assert.True(ship.shipHull != null && ship.armor != null && ship.engine != null && ship.mainWeapon != null);
			// Each slot, and the weapon holder, holds exactly one child, so the refit does not
			// leave a second copy beside a part.
			Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { ship.partSlots.hullSlot.childCount, ship.partSlots.armorSlot.childCount,
				ship.partSlots.engineSlot.childCount, ship.mainWeaponHolder.transform.childCount, ship.partSlots.mainWeaponSlot.childCount });

			// The armour is destroyed at once and the field cleared before Start runs again,
			// giving a ship with no armour.
			Object.DestroyImmediate(ship.armor.gameObject);
			ship.armor = null;
			ship.StartCoroutine("Start");
			EngineHost.Run(1f);
			Assert.DoesNotContain("Exception", log.ToString());
		}
	}
}
