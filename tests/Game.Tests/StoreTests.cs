// Issue 9's jobs: the in-app purchase window and the out-of-lives offer, both on the billing stand-in.
using System;
using System.IO;
using System.Linq;
using GoogleFu;
using Host;
using MySDKCaller;
using UnityEngine;
using Xunit;
using static Game.Tests.GameDriver;

namespace Game.Tests
{
	public class StoreTests
	{
		static readonly string[] ToStore = { "tap JoinPgButton", "wait 3", "tap Store_btn", "wait 1" };
		static readonly string[] IntoMission1 = { "tap JoinPgButton", "wait 3", "tap Map_btn", "wait 1", "tap Mission1", "wait 1", "tap StartMission_btn", "wait 3", "tap LoadingScreen", "wait 3" };

		/// <summary>
		/// Saves joins the text of every file in the data directory, in name order, so two
		/// snapshots of the same saves compare equal as strings.
		/// </summary>
		static string Saves(GameDriver game)
		{
			return string.Join("\n", Directory.GetFiles(game.DataDir).OrderBy(f => f).Select(File.ReadAllText));
		}

		[Fact]
		public void UnpaidProductsShowTheFailedToastAndGiveNothing()
		{
			GameDriver game = new GameDriver();
			game.Play(ToStore);
			string store = Run("screen");
			Assert.DoesNotContain("HangarMenu", store);
			Assert.Contains("label Title: 40000 ID_SPACEBUCK [FF2D06]( 7.5折 )[-]", store);
			Assert.Contains("label Description: ID_BUCKS_DESC", store);
			Assert.Contains("label Price: 0.15 ¥", store);
			string saves = Saves(game);
			int nukes = SessionManager.Instance.PlayerShip.nukeCount;

			// Every INAPPS row is tapped. Each one must give its title followed by the failed
			// toast, log no error and leave the product unpurchased.
			foreach (INAPPS.rowIds id in Enum.GetValues(typeof(INAPPS.rowIds)))
			{
				string output = Run("tap " + id);
				Assert.Contains("Toast: " + INAPPS.Instance.GetRow(id)._TITLE + "ID_PAYMENT_FAILED", output);
				Assert.DoesNotContain("Error", output);
				Assert.False(StoreManager.instance.IsProductPurchased(INAPPS.Instance.GetRow(id)._MYGAMEZ));
			}
			// With nothing paid, the banks and stars stay at 0, the nukes stay unchanged, missions
			// stay closed and the save files are unchanged.
			Assert.Equal(0, ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.IGC).bank);
			Assert.Equal(0, ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.SPACE_BUCK).bank);
			Assert.Equal(0, ProgressManager.singleton.GetCurrentStarCount());
			Assert.Equal(nukes, SessionManager.Instance.PlayerShip.nukeCount);
			Assert.False(ProgressManager.singleton.openAllMissions);
			Assert.Equal(saves, Saves(game));

			// IAPBack_btn closes the purchase window and shows the hangar.
			string hangar = Run("tap IAPBack_btn", "screen");
			Assert.DoesNotContain("IAPWindow", hangar);
			Assert.Contains("HangarMenu", hangar);
		}

		[Fact]
		public void PaidProductsAreGivenOnceAndKept()
		{
			GameDriver game = new GameDriver();
			game.Play(ToStore);
			int nukes = SessionManager.Instance.PlayerShip.nukeCount;
			Assert.Equal(1ul, SessionManager.Instance.GetScoreMultiplier());
			string output;
			// Billing answers paid only inside this block. The finally resets AnswerPaid even if
			// Run throws, so later tests see unpaid answers.
			Billing.Instance.AnswerPaid = true;
			try
			{
				output = Run("tap BASIC_NUKE_SET", "tap ROOKIE_MEDALS", "tap HUGE_PILE_OF_BUCKS", "tap IGC", "tap OPEN_ALL_MISSIONS",
					"tap WORLD_IS_YOURS", "tap DOUBLE_MULTIPLIER", "tap DOUBLE_MONEY");
			}
			finally
			{
				Billing.Instance.AnswerPaid = false;
			}
			// The toast is the product's title followed by the payment-ok text.
			Assert.Contains("Toast: ID_NUKESID_PAYMENT_OK", output);
			Assert.Contains("GA business event: Purchase:buy_5_nukes 100 CNY", output);
			Assert.Contains("GA business event: Purchase:huge_pile_of_bucks 15 CNY", output);
			Assert.DoesNotContain("Error", output);

			// A later start finds everything given once.
			Assert.DoesNotContain("Error", new GameDriver(game.DataDir).Play());
			PlayerShip ship = SessionManager.Instance.PlayerShip;
			// Reading these after the reboot shows that each purchase was applied exactly once,
			// for example nukes + 5 from BASIC_NUKE_SET and a SPACE_BUCK bank of 450000.
			Assert.Equal(nukes + 5, ship.nukeCount);
			Assert.Equal(10, ProgressManager.singleton.GetCurrentStarCount());
			Assert.Equal(450000, ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.SPACE_BUCK).bank);
			Assert.Equal(1000, ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.IGC).bank);
			Assert.True(ProgressManager.singleton.openAllMissions);
			Assert.False(ProgressManager.singleton.SelectMissionSet(ProgressManager.MissionType.CAMPAIGN).Last().isLocked);
			ShopManager shop = SingletonMonoBehaviour<ShopManager>.singleton;
			foreach (Inventory.ITEM_TYPE type in Enum.GetValues(typeof(Inventory.ITEM_TYPE)))
			{
				// Every PLANETARY_GUARD shop item of each type must be in the ship's inventory. A
				// category that returns null counts as empty.
				foreach (ShopManager.ShopList.ShopItem.Item item in shop.GetItemsGategory(MissionFaction.PLANETARY_GUARD, type) ?? new System.Collections.Generic.List<ShopManager.ShopList.ShopItem.Item>())
				{
					Assert.NotNull(ship.GetInventory().GetItem(type, item.item.name));
				}
			}
			Assert.True(StoreManager.instance.IsProductPurchased("world_is_yours"));
			Assert.Equal(2ul, SessionManager.Instance.GetScoreMultiplier());
			// With DOUBLE_MONEY bought, adding 10 bucks counts as 20, and the score multiplier
			// reads 2.
			SessionManager.Instance.AddBucks(10);
			Assert.Equal(20ul, SessionManager.Instance.GetCurrentBucks());
		}

		[Fact]
		public void OutOfLivesLosesTheLifeAndTheMission()
		{
			new GameDriver().Play(IntoMission1);
			PlayerShip ship = SessionManager.Instance.PlayerShip;
			Stats stats = ship.GetStats();
			// Lives are brought down to 1 and the shield to 0, so one hit takes the last life and
			// opens the offer.
			while (stats.CurrentLifes > 1)
			{
				stats.DecreaseLife();
			}
			stats.shield = 0f;
			ship.OnHit(ship.transform, false);
			Run("wait 1");
			Assert.Equal(0, stats.CurrentLifes);
			string popup = Run("screen");
			Assert.Contains("OutOfLifesPopup", popup);
			Assert.Contains("label Price: ¥ 1", popup);
			// After a second, the offer's timer fill sits between 0.5 and 0.99, meaning it is
			// counting down.
			Assert.InRange(UnityEngine.Object.FindObjectOfType<UITimer>().foreground.fillAmount, 0.5f, 0.99f);

			// Yes_btn tries to buy a life. Unpaid, it shows the failed toast and lives stay at 0.
			string output = Run("tap Yes_btn");
			Assert.Contains("Billing: buy_more_lifes not paid", output);
			Assert.Contains("Toast: ID_EXTRA_LIFEID_PAYMENT_FAILED", output);
			Assert.Equal(0, stats.CurrentLifes);
			// Thirteen seconds lets the offer run out: lives drop to -1, the popup closes and the
			// session ends as lost.
			output += Run("wait 13");
			Assert.Equal(-1, stats.CurrentLifes);
			Assert.DoesNotContain("OutOfLifesPopup", Run("screen"));
			Assert.Equal(SessionManager.GameState.GameEnd_Lose, SessionManager.Instance.SessionEndState);
			Assert.DoesNotContain("Error", output);
		}
	}
}
