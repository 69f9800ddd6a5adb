using System;
using System.Collections.Generic;
using System.Linq;
using Service;
using UI;
using UnityStubs;
using Xunit;

namespace Game.Tests
{
	/// <summary>The shop, gacha, arena energy and shield, rewarded videos and reward reveals, from the start through the host.</summary>
	[Collection("StandInServer")]
	public class ShopTests : AtHomeTests
	{
		public ShopTests(StandInServerFixture fixture) : base(fixture)
		{
		}

		private static ProductDialogContext Products
		{
			// Throws InvalidCastException if a dialog other than the product dialog is on top.
			get { return ((ProductDialogModel)ItemsPlay.Dialog).ViewModel.Context; }
		}

		private static string AlertTitle
		{
			get { return ItemsPlay.Shows<AlertDialogModel>().ViewModel.context.Title; }
		}

		/// <summary>The shop on that tab ("Gacha", "Currency", "Item", "Package"), its products revealed.</summary>
		private static List<string> OpenTab(string tab)
		{
			ItemsPlay.Press("NavBarContext.Shop");
			ItemsPlay.Press("ShopScreenContext.Select" + tab + "Products");
			// Two seconds of frames give the products time to be revealed before they are read.
			Loop.Run(2f);
			ItemsPlay.Shows<ProductDialogModel>();
			// Names come back in the dialog's list order, which the tab tests compare exactly.
			return Products.Products.Items.Select(p => p.Product.Name).ToList();
		}

		private static ProductContext Product(string name)
		{
			// Single fails the test if the name matches no product or more than one.
			return Products.Products.Items.Single(p => p.Product.Name == name);
		}

		private Proto.Player Server
		{
			get { return ItemsPlay.ServerPlayer(_fixture); }
		}

		/// <summary>The player buys gold for 10 emeralds (setup).</summary>
		private static void BuyGold()
		{
			PlayerProduct gold = PlayerManager.Instance.LocalPlayer.Products.Single(p => p.Name == "ProductGold");
			// Together with the balances checked below, one call turns 10 of the starting 20
			// emeralds into 1000 gold.
			ItemsPlay.Call(ServiceManager.Instance.Item.PurchaseCurrency(gold.Id, gold.PreferredPrice.currency), p => p);
		}

		[Fact]
		public void TheShopTabsShowTheirProducts()
		{
			Assert.Equal(new[] { "ProductHeroChest", "ProductKeyChest" }, OpenTab("Gacha"));
			// The currency tab sells only for real money, which the store (LCD, off here) would price.
			Host.Game.Press("ProductDialogContext.SelectCurrencyProducts");
			Loop.Run(1f);
			// With LCD off, no real-money product has a price, so the currency tab is empty.
			Assert.Empty(Products.Products.Items);
			Host.Game.Press("ProductDialogContext.SelectItemProducts");
			Loop.Run(1f);
			Assert.Equal(new[] { "ProductGold", "ProductEnergy", "ProductArenaEnergy", "ProductArenaShield" }, Products.Products.Items.Select(p => p.Product.Name));
			Host.Game.Press("ProductDialogContext.SelectPackageProducts");
			Loop.Run(1f);
			ProductContext package = Products.Products.Items.Single();
			Assert.True(package.IsPackage);
			// These are the 500 gold and 5 emeralds the package test later finds added on the
			// server.
			Assert.Equal(new[] { 500, 5 }, package.Currencies.Items.Select(c => c.Value));
		}

		[Fact]
		public void GoldIsBoughtWithEmeralds()
		{
			OpenTab("Item");
			ItemsPlay.Tap(Product("ProductGold").Purchase);
			Assert.Equal("PurchaseConfirmTitle", AlertTitle);
			Host.Game.Press("AlertDialogContext.RightButtonPressed");

			CurrencyDialogModel reward = ItemsPlay.Shows<CurrencyDialogModel>();
			// The reward dialog shows the 1000 gold granted; with the starting 500, the server
			// then holds 1500.
			Assert.Equal(1000, ((CurrencyDialogContext)reward.ViewModel.context).Amount.Value);
			Host.Game.Press("CurrencyDialogContext.RightButtonPressed");
			ItemsPlay.Shows<ProductDialogModel>();
			Assert.Equal(1500, ItemsPlay.Balance(Server, Proto.Currency.SOFT));
			Assert.Equal(10, ItemsPlay.Balance(Server, Proto.Currency.HARD));
		}

		[Fact]
		public void APackageIsBoughtAndItsRewardsRevealed()
		{
			OpenTab("Package");
			ItemsPlay.Tap(Product("ProductStarterPackage").Purchase);
			Host.Game.Press("AlertDialogContext.RightButtonPressed");

			ItemsPlay.Shows<CurrencyDialogModel>();
			Host.Game.Press("CurrencyDialogContext.RightButtonPressed");
			ItemsPlay.Shows<CurrencyDialogModel>();
			Host.Game.Press("CurrencyDialogContext.RightButtonPressed");
			ItemsPlay.Shows<ItemInfoDialogModel>();
			Host.Game.Press("ItemInfoDialogContext.MainButtonPressed");
			ItemsPlay.Shows<ProductDialogModel>();

			Proto.Player server = Server;
			Assert.Equal(500 + 500, ItemsPlay.Balance(server, Proto.Currency.SOFT));
			// The package costs 15 of the 20 emeralds and gives 5 back.
			Assert.Equal(20 - 15 + 5, ItemsPlay.Balance(server, Proto.Currency.HARD));
		}

		[Fact]
		public void APurchaseIsRefusedWithoutTheCurrency()
		{
			// Two purchases spend all 20 emeralds for 2000 gold, leaving 2500 gold and no
			// emeralds.
			BuyGold();
			BuyGold();
			OpenTab("Item");
			ItemsPlay.Tap(Product("ProductEnergy").Purchase);
			// The energy product cannot be paid for with 0 emeralds, so the refusal alert shows
			// and the server balances stay unchanged.
			Assert.Equal("ProductCantAffordDialogTitle", AlertTitle);
			Host.Game.Press("AlertDialogContext.RightButtonPressed");

			ItemsPlay.Shows<ProductDialogModel>();
			Proto.Player server = Server;
			Assert.Equal(0, ItemsPlay.Balance(server, Proto.Currency.HARD));
			Assert.Equal(2500, ItemsPlay.Balance(server, Proto.Currency.SOFT));
		}

		[Fact]
		public void ARealMoneyPurchaseIsRefusedInLcdMode()
		{
			// The program starts again against the server in LCD mode (the enabled flag is read once
			// a run, from the content).
			Host.Game.Stop();
			// The game is stopped first so the restart below does not cut off a running client.
			RestartServer(true);
			try
			{
				ItemsPlay.StartAtHome(_fixture);
				Assert.True(LCDManager.Instance.IsReady);
				// The store's bundle prices the real-money product, so the shop lists it.
				Assert.Equal(new[] { "ProductEmeralds" }, OpenTab("Currency"));
				Assert.Equal(0, PlayerManager.Instance.LocalPlayer.Balance(Proto.Currency.HARD));

				// The store takes no money: nothing is granted, and the server refuses what is unverified.
				ItemsPlay.Tap(Product("ProductEmeralds").Purchase);
				ItemsPlay.Shows<ProductDialogModel>();
				// The store grants nothing, so the claim is sent directly to show that the server
				// refuses it.
				Foundation.Task<Proto.PlayerOrPatch> claim = ServiceManager.Instance.Advertising.PurchasedIap(Product("ProductEmeralds").Product.Id);
				ItemsPlay.Until(() => claim.IsCompleted, "the claim did not complete");
				Assert.True(claim.IsFaulted);
				Assert.Equal(0, PlayerManager.Instance.LocalPlayer.Balance(Proto.Currency.HARD));
				Proto.Player server = Server;
				// Still the starting 20 emeralds: the refused claim granted nothing on the server.
				Assert.Equal(20, ItemsPlay.Balance(server, Proto.Currency.HARD));
				Assert.Equal(0, server.products.Single(p => p.productId == Product("ProductEmeralds").Product.Id).stockPurchased);
			}
			finally
			{
				Host.Game.Stop();
				// Runs even when an assertion fails, so the server is back with LCD off for the
				// tests that follow.
				RestartServer(false);
			}
		}

		/// <summary>The server started again (a new game) with LCD on or off; the client's LCD flag is read again at the next start.</summary>
		private void RestartServer(bool lcd)
		{
			// The same port is reused because HTTP_PROXY, read once per process, still points at
			// it.
			int port = _fixture.Server.Port;
			_fixture.Server.Stop();
			_fixture.Server.Lcd = lcd;
			_fixture.Server.Start(port);
			// Clearing _enabledInit makes LCDManager read its enabled flag again at the next
			// start.
			typeof(LCDManager).GetField("_enabledInit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
			typeof(LCDManager).GetField("_enabled", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
		}

		private static GachaScreenContext Gacha
		{
			get { return GachaScreenModel.Instance.ViewModel.Context; }
		}

		/// <summary>Holds the lock until the box opens, then takes each reward's card as the spin reaches it.</summary>
		private static int Unlock()
		{
			Host.Game.Press("GachaScreenContext.StartUnlock");
			int cards = 0;
			// The loop ends when RunUntil times out or when the gacha can be bought again with no
			// card showing; each card that shows is counted and dismissed.
			while (Loop.RunUntil(() => ItemsPlay.Dialog is ItemInfoDialogModel || Gacha.CanPurchase, 10f) && ItemsPlay.Dialog is ItemInfoDialogModel)
			{
				cards++;
				Host.Game.Press("ItemInfoDialogContext.MainButtonPressed");
			}
			return cards;
		}

		[Fact]
		public void TheGachaBoxIsBoughtWithSpinsUnlockedAndReset()
		{
			BuyGold();
			OpenTab("Gacha");
			ItemsPlay.Tap(Product("ProductHeroChest").Purchase);
			ItemsPlay.Until(() => UIController.Instance.CurrentState == UIState.Gacha && UIController.Instance.CanSetState, "the gacha screen did not show");
			Assert.Equal("ProductHeroChest", Gacha.Product.Product.Name);

			Host.Game.Press("GachaScreenContext.Purchase");
			Assert.True(Gacha.Locked);
			// One open eliminates one of the pack's three entries, leaving two for the extra spin.
			Assert.Equal(1, Unlock());
			Assert.Equal(1, Gacha.Pack.Entries.Items.Count(e => e.Eliminated));

			// An extra spin opens the box twice more, for the two entries left.
			Host.Game.Press("GachaScreenContext.AddSpin");
			Assert.Equal(2, Gacha.Opens);
			// The second open costs 180 on top of the base 200, so the purchase costs 380.
			Assert.Equal(200 + 180, Gacha.Price.Cost);
			Host.Game.Press("GachaScreenContext.Purchase");
			Assert.Equal(2, Unlock());
			Assert.True(Gacha.Pack.Entries.Items.All(e => e.Eliminated));
			Assert.True(Gacha.CanReset);

			Host.Game.Press("GachaScreenContext.Reset");
			Assert.True(Gacha.Pack.Entries.Items.All(e => !e.Eliminated));
			Proto.Player server = Server;
			// 1500 gold after BuyGold, minus 200 for the first purchase and 380 for the second,
			// leaves 920.
			Assert.Equal(1500 - 200 - 380, ItemsPlay.Balance(server, Proto.Currency.SOFT));
			// The reset must also clear the eliminated flags on the server's copy of the pack.
			Assert.True(server.packs.Single(p => p.packId == Gacha.Product.Product.Pack.Id).entries.All(e => !e.eliminated));
		}

		/// <summary>Arena, then Ranked, then the dialog its button opens.</summary>
		private static void OpenFromRanked(string button)
		{
			ItemsPlay.Press("HomeNavContext.SelectArena");
			ItemsPlay.Press("ArenaScreenContext.ShowRanked");
			Host.Game.Press("RankedScreenContext." + button);
		}

		[Fact]
		public void ArenaEnergyIsBoughtFromItsDialog()
		{
			OpenFromRanked("AddEnergyCurrency");
			Host.Game.Press("ArenaEnergyDialogContext.Buy");
			Host.Game.Press("AlertDialogContext.RightButtonPressed");
			Assert.Equal(Proto.Currency.ARENA_ENERGY, ((CurrencyDialogContext)ItemsPlay.Shows<CurrencyDialogModel>().ViewModel.context).Amount.Currency);
			Host.Game.Press("CurrencyDialogContext.RightButtonPressed");
			ItemsPlay.Shows<ArenaEnergyDialogModel>();

			Proto.Player server = Server;
			// The starting 5 arena energy plus the 5 bought, for 3 emeralds.
			Assert.Equal(5 + 5, ItemsPlay.Balance(server, Proto.Currency.ARENA_ENERGY));
			Assert.Equal(20 - 3, ItemsPlay.Balance(server, Proto.Currency.HARD));
		}

		[Fact]
		public void AnArenaShieldIsBoughtFromItsDialog()
		{
			OpenFromRanked("AddShield");
			Host.Game.Press("ArenaShieldDialogContext.Buy");
			Host.Game.Press("AlertDialogContext.RightButtonPressed");
			ItemsPlay.Shows<ShieldRewardDialogModel>();
			Host.Game.Press("ShieldRewardDialogContext.RightButtonPressed");
			ItemsPlay.Shows<ArenaShieldDialogModel>();

			Proto.Player server = Server;
			// The shield must run for more than 23 hours from now; it costs 10 emeralds.
			Assert.True(server.shieldExpires > DateTimeOffset.UtcNow.AddHours(23).ToUnixTimeMilliseconds());
			Assert.Equal(20 - 10, ItemsPlay.Balance(server, Proto.Currency.HARD));
		}

		[Fact]
		public void NoRewardedVideoIsOfferedAndWatchingFindsNone()
		{
			OpenFromRanked("AddEnergyCurrency");
			VideoContext video = ((ArenaEnergyDialogContext)((ArenaEnergyDialogModel)ItemsPlay.Dialog).ViewModel.context).Video;
			// With no rewarded video offered, the watch button is hidden, yet pressing it still
			// shows the unavailable alert.
			Assert.False(video.Visible);
			Host.Game.Press("ArenaEnergyDialogContext.Watch");
			Assert.Equal("VideoUnavailableTitle", AlertTitle);
			Host.Game.Press("AlertDialogContext.RightButtonPressed");
			Assert.Null(ItemsPlay.Dialog);
			// Arena energy stays at its starting 5 because watching granted nothing.
			Assert.Equal(5, ItemsPlay.Balance(Server, Proto.Currency.ARENA_ENERGY));
		}
	}
}
