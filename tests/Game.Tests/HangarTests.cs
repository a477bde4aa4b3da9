// Issue 8's jobs: ship building, the defence loadout and nukes bought with game currency, driven through
// the typed commands, and what the game keeps of them after a restart.
using System.IO;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.GameDriver;

namespace Game.Tests
{
	public class HangarTests
	{
		static PlayerShip Ship()
		{
			return Object.FindObjectOfType<PlayerShip>();
		}

		static int Level(Component part)
		{
			return part.GetComponent<UpgradeInfo>().currentLevel;
		}

		static int Bucks()
		{
			return ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.SPACE_BUCK).bank;
		}

		[Fact]
		public void PartsAreBoughtUpgradedFittedAndKept()
		{
			GameDriver game = new GameDriver();
			game.Play("tap JoinPgButton", "wait 3");
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, 7000);

			string weapon = Run("tap WeaponTab", "wait 2", "screen");
			Assert.Contains("label PartName: ID_BREWSTER_NAME", weapon);
			Assert.Contains("label Stats_0: 6\n190\n", weapon);
			Assert.Contains("label Cost: 900", weapon);
			Assert.Contains("label Bank_Bucks: 7000", weapon);
			Assert.Contains("button Teslagun", weapon);
			string upgraded = Run("tap Buy_btn", "wait 1", "screen");
			Assert.Contains("label Level_0: ID_LEVEL2", upgraded);
			Assert.Contains("label Stats_0: 8\n220\n", upgraded);
			Assert.Contains("label Cost: 2250", upgraded);
			Assert.Contains("label Bank_Bucks: 6100", upgraded);

			// A new hull, the shield's upgrade and a new engine; then a hull the bank cannot pay for.
			string output = Run("tap HullTab", "wait 2", "tap Daisy", "wait 2", "tap Buy_btn", "wait 2",
				"tap ShieldsTab", "wait 2", "tap Buy_btn", "wait 1",
				"tap EngineTab", "wait 2", "tap Engine50cyl", "wait 2", "tap Buy_btn", "wait 2",
				"tap HullTab", "wait 2", "tap Goose", "wait 2", "tap Buy_btn", "wait 1", "screen");
			Assert.Equal(800, Bucks());
			Assert.Contains("label Text: ID_SHORT_OF_MONEY", output);
			Assert.DoesNotContain("OutOfMoneyPopup", Run("tap OutOfMoneyPopup", "screen"));
			Assert.DoesNotContain("Error", output);
			Assert.Equal("Daisy", Ship().shipHull.name);
			Assert.Equal("Engine50cyl", Ship().engine.name);

			output = new GameDriver(game.DataDir).Play("tap JoinPgButton", "wait 3", "tap WeaponTab", "wait 2", "screen");
			Assert.Contains("label Level_0: ID_LEVEL2", output);
			Assert.Contains("label Bank_Bucks: 800", output);
			PlayerShip ship = Ship();
			Assert.Equal("Daisy", ship.shipHull.name);
			Assert.Equal(1, Level(ship.mainWeapon));
			Assert.Equal(1, Level(ship.armor));
			Assert.Equal("Engine50cyl", ship.engine.name);

			// Back from a lost mission through its end screen, the part tab that was open lists its parts again.
			output = Run("tap Map_btn", "wait 1", "tap Mission1", "wait 1", "tap StartMission_btn", "wait 3", "tap LoadingScreen", "wait 1");
			Colony colony = (Colony)SessionManager.Instance.CurrentPlanet.colony;
			colony.CheckCollision(colony.gameObject, colony.GetStats().shield, false);
			output += Run("wait 6", "tap MainMenu_btn", "wait 2", "screen");
			Assert.Contains("WeaponSelection", output);
			Assert.Contains("button Railgun", output);
			Assert.DoesNotContain("Error", output);
		}

		[Fact]
		public void DefencesAreBoughtUpgradedEquippedAndKept()
		{
			GameDriver game = new GameDriver();
			game.Play("tap JoinPgButton", "wait 3");
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, 2500);

			// The turrets on show pick no target in the hangar, so they throw nothing.
			string output = Run("tap DefencesTab", "wait 2", "screen");
			Assert.Contains("label PartName: ID_CANNON_TURRET_NAME", output);
			Assert.Contains("label Cost: 1250", output);
			Assert.DoesNotContain("Error", output);
			output = Run("tap Buy_btn", "wait 1", "tap Mine", "wait 2", "tap Buy_btn", "wait 1", "screen");
			Assert.Contains("sprite Slot1_icon: Icon_Cannon_Turret", output);
			Assert.Contains("sprite Slot2_icon: Icon_Mine", output);
			// Equipping the shown Mine into slot 1 swaps it with the cannon; the next tap upgrades it.
			output = Run("tap Slot1_btn", "wait 1", "tap Buy_btn", "wait 1", "screen");
			Assert.Contains("sprite Slot1_icon: Icon_Mine", output);
			Assert.Contains("sprite Slot2_icon: Icon_Cannon_Turret", output);
			Assert.Contains("label Level_0: ID_LEVEL2", output);
			Assert.Equal(0, Bucks());
			Assert.DoesNotContain("Error", output);

			output = new GameDriver(game.DataDir).Play("tap JoinPgButton", "wait 3", "tap DefencesTab", "wait 2", "screen");
			Assert.Contains("sprite Slot1_icon: Icon_Mine", output);
			Assert.Contains("sprite Slot2_icon: Icon_Cannon_Turret", output);
			PlayerShip ship = Ship();
			Assert.Equal("Mine", ship.buildables[0].name);
			Assert.Equal("Cannon_Turret", ship.buildables[1].name);
			Assert.Null(ship.buildables[2]);
			Assert.Equal(1, ship.GetInventory().GetItem(Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, "Mine").currentLevel);
		}

		// A part picked while the stats of the one before are still being filled shows its own stats alone.
		[Fact]
		public void StatsShowOnlyThePartPickedLast()
		{
			new GameDriver().Play("tap JoinPgButton", "wait 3");
			string output = Run("tap WeaponTab", "wait 2", "tap Teslagun", "tap Railgun", "wait 1", "screen");
			Assert.Contains("label StatNames_0: ID_DMG\nID_RPM\n\n", output);
			Assert.Contains("label Stats_1: 25\n120\n\n", output);
			output = Run("tap DefencesTab", "wait 2", "tap Cannon_Turret", "wait 0.07", "tap Mine", "wait 1", "screen");
			Assert.Contains("label StatNames_0: ID_DMG\nID_SPEED\nID_INERTIA\nID_DAMAGERANGE\nID_RANGE\n\n", output);
			Assert.Contains("label Stats_1: 50\n28\n10\n1\n2\n\n", output);
		}

		// A part bought on preview stays fitted while the next one is looked at, and after the tab closes.
		[Fact]
		public void ABoughtPartStaysFittedWhenAnotherIsShown()
		{
			new GameDriver().Play("tap JoinPgButton", "wait 3");
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.IGC, 1200);
			string output = Run("tap WeaponTab", "wait 2", "tap Railgun", "wait 2", "tap Buy_btn", "wait 2",
				"tap Scattergun", "wait 2", "tap ShieldsTab", "wait 2");
			Assert.True(Ship().mainWeapon != null);
			Assert.Equal("Railgun", Ship().mainWeapon.name);
			Assert.DoesNotContain("Error", output);
		}

		// An owned hull picked just before the hangar is left for the map is still fitted when it arrives.
		[Fact]
		public void AHullPickedAsTheHangarClosesIsFitted()
		{
			new GameDriver().Play("tap JoinPgButton", "wait 3");
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, 5000);
			string output = Run("tap HullTab", "wait 2", "tap Daisy", "wait 2", "tap Buy_btn", "wait 2",
				"tap Duck", "tap Map_btn", "wait 2");
			Assert.Equal("Duck", Ship().shipHull.name);
			Assert.DoesNotContain("Error", output);
		}

		[Fact]
		public void NukesAreBoughtWithGameCurrencyAndKept()
		{
			GameDriver game = new GameDriver();
			game.Play();
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.IGC, 1200);
			string output = Run("tap JoinPgButton", "wait 3", "screen");
			Assert.Contains("label NukePrice: 500", output);
			Assert.Contains("label Nukes: 3", output);

			// Two sets of five; the third is more than the bank holds.
			output = Run("tap BuyNuke_btn", "tap BuyNuke_btn", "tap BuyNuke_btn", "screen");
			Assert.Contains("label IGC: 200", output);
			Assert.Contains("label Nukes: 13", output);

			output = new GameDriver(game.DataDir).Play("tap JoinPgButton", "wait 3", "screen");
			Assert.Contains("label IGC: 200", output);
			Assert.Contains("label Nukes: 13", output);
		}
	}
}
