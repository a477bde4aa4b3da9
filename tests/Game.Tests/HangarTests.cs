using System.IO;
using Host;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class HangarTests
	{
		readonly ITestOutputHelper log;
		public HangarTests(ITestOutputHelper log) { this.log = log; }

		static string Run(params string[] commands)
		{
			StringWriter output = new StringWriter();
			foreach (string c in commands) { output.WriteLine("> " + c); Commands.Run(c, output); }
			return output.ToString();
		}

		static string Ship()
		{
			PlayerShip ship = Object.FindObjectOfType<PlayerShip>();
			return "ship: " + ship.shipHull.name + ":" + ship.shipHull.GetComponent<UpgradeInfo>().currentLevel + " " + ship.mainWeapon.name + ":" + ship.mainWeapon.GetComponent<UpgradeInfo>().currentLevel + " " + ship.armor.name + ":" + ship.armor.GetComponent<UpgradeInfo>().currentLevel + " " + ship.engine.name + ":" + ship.engine.GetComponent<UpgradeInfo>().currentLevel + " [" + ship.buildables[0] + "," + ship.buildables[1] + "," + ship.buildables[2] + "] nukes " + ship.nukeCount
				+ " bank " + ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.SPACE_BUCK).bank + "/" + ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.IGC).bank;
		}

		[Fact]
		public void Explore2()
		{
			GameDriver game = new GameDriver();
			game.Play("tap JoinPgButton", "wait 3");
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, 50000);
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.IGC, 5000);
			string o = Run("tap HullTab", "wait 2", "tap Daisy", "wait 2", "tap Buy_btn", "wait 2");
			log.WriteLine(o + Ship());
			new GameDriver(game.DataDir).Play("tap JoinPgButton", "wait 3");
			log.WriteLine("restart " + Ship());
			o = Run("tap EngineTab", "wait 2", "tap Buy_btn", "wait 2", "tap Engine70cyl", "wait 2", "tap Buy_btn", "wait 2");
			log.WriteLine(o + Ship());
			new GameDriver(game.DataDir).Play("tap JoinPgButton", "wait 3");
			log.WriteLine("restart " + Ship());
			o = Run("tap DefencesTab", "wait 2", "tap Buy_btn", "wait 2", "tap Mine", "wait 2", "tap Buy_btn", "wait 2", "tap Slot1_btn", "wait 1", "tap BuyNuke_btn", "wait 1");
			log.WriteLine(o + Ship());
			new GameDriver(game.DataDir).Play("tap JoinPgButton", "wait 3");
			log.WriteLine("restart " + Ship());
		}

		[Fact]
		public void Explore()
		{
			GameDriver game = new GameDriver();
			string o = game.Play("tap JoinPgButton", "wait 3");
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, 5000);
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.IGC, 5000);
			o += Run("tap WeaponTab", "wait 2", "tap Buy_btn", "wait 1", "screen", "tap Repeater", "wait 2", "tap Buy_btn", "wait 2", "screen",
				"tap HullTab", "wait 2", "tap Daisy", "wait 2", "tap Buy_btn", "wait 2", "screen",
				"tap EngineTab", "wait 2", "tap Buy_btn", "wait 1", "tap Engine50cyl", "wait 2", "tap Buy_btn", "wait 2", "screen",
				"tap ShieldsTab", "wait 2", "tap Shield_MKII", "wait 2", "tap Buy_btn", "wait 2", "screen",
				"tap DefencesTab", "wait 2", "tap Buy_btn", "wait 2", "tap Mine", "wait 2", "tap Buy_btn", "wait 2", "tap Slot1_btn", "wait 1", "screen",
				"tap BuyNuke_btn", "wait 1", "screen");
			PlayerShip ship = Object.FindObjectOfType<PlayerShip>();
			log.WriteLine(o);
			log.WriteLine("ship: " + ship.shipHull.name + " " + ship.mainWeapon.name + " " + ship.armor.name + " " + ship.engine.name + " " + ship.buildables[0] + ship.buildables[1] + ship.buildables[2]);
			o = new GameDriver(game.DataDir).Play("tap JoinPgButton", "wait 3", "tap WeaponTab", "wait 2", "screen");
			ship = Object.FindObjectOfType<PlayerShip>();
			log.WriteLine(o);
			log.WriteLine("ship: " + ship.shipHull.name + " " + ship.mainWeapon.name + " " + ship.armor.name + " " + ship.engine.name + " " + ship.buildables[0] + ship.buildables[1] + ship.buildables[2]);
		}
	}
}
