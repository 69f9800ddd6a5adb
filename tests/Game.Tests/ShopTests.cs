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
			Loop.Run(2f);
			ItemsPlay.Shows<ProductDialogModel>();
			return Products.Products.Items.Select(p => p.Product.Name).ToList();
		}

		private static ProductContext Product(string name)
		{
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
			ItemsPlay.Call(ServiceManager.Instance.Item.PurchaseCurrency(gold.Id, gold.PreferredPrice.currency), p => p);
		}

		[Fact]
		public void TheShopTabsShowTheirProducts()
		{
			Assert.Equal(new[] { "ProductHeroChest", "ProductKeyChest" }, OpenTab("Gacha"));
			Host.Game.Press("ProductDialogContext.SelectCurrencyProducts");
			Loop.Run(1f);
			Assert.Equal(new[] { "ProductGold", "ProductEnergy" }, Products.Products.Items.Select(p => p.Product.Name));
			Host.Game.Press("ProductDialogContext.SelectItemProducts");
			Loop.Run(1f);
			Assert.Equal(new[] { "ProductArenaEnergy", "ProductArenaShield" }, Products.Products.Items.Select(p => p.Product.Name));
			Host.Game.Press("ProductDialogContext.SelectPackageProducts");
			Loop.Run(1f);
			ProductContext package = Products.Products.Items.Single();
			Assert.True(package.IsPackage);
			Assert.Equal(new[] { 500, 5 }, package.Currencies.Items.Select(c => c.Value));
		}

		[Fact]
		public void GoldIsBoughtWithEmeralds()
		{
			OpenTab("Currency");
			ItemsPlay.Tap(Product("ProductGold").Purchase);
			Assert.Equal("PurchaseConfirmTitle", AlertTitle);
			Host.Game.Press("AlertDialogContext.RightButtonPressed");

			CurrencyDialogModel reward = ItemsPlay.Shows<CurrencyDialogModel>();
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
			Assert.Equal(20 - 15 + 5, ItemsPlay.Balance(server, Proto.Currency.HARD));
		}

		[Fact]
		public void APurchaseIsRefusedWithoutTheCurrency()
		{
			BuyGold();
			BuyGold();
			OpenTab("Currency");
			ItemsPlay.Tap(Product("ProductEnergy").Purchase);
			Assert.Equal("ProductCantAffordDialogTitle", AlertTitle);
			Host.Game.Press("AlertDialogContext.RightButtonPressed");

			ItemsPlay.Shows<ProductDialogModel>();
			Proto.Player server = Server;
			Assert.Equal(0, ItemsPlay.Balance(server, Proto.Currency.HARD));
			Assert.Equal(2500, ItemsPlay.Balance(server, Proto.Currency.SOFT));
		}

		[Fact]
		public void ARealMoneyPurchaseIsRefused()
		{
			// The store (the LCD stand-in) offers no bundle for the product's sku, so the product has no
			// price the player can pay and the shop leaves it out.
			Proto.Product emeralds = _fixture.Server.Content.products.Single(p => p.prices.Any(price => price.type == Proto.Price.Type.IAP));
			Assert.DoesNotContain(emeralds.name, OpenTab("Currency"));

			// Nor does the store take the money, and the server grants nothing unverified.
			Foundation.Task<bool> paid = LCDManager.Instance.Purchase(new LCD.Bank.VCBundle { sku = emeralds.prices[0].sku });
			Foundation.Task<Proto.PlayerOrPatch> claim = ServiceManager.Instance.Advertising.PurchasedIap(emeralds.id);
			Foundation.Task<Proto.PlayerOrPatch> unpaid = ServiceManager.Instance.Item.PurchaseCurrency(emeralds.id, null);
			ItemsPlay.Until(() => paid.IsCompleted && claim.IsCompleted && unpaid.IsCompleted, "the requests did not complete");
			Assert.False(paid.IsSuccess && paid.Result);
			Assert.True(claim.IsFaulted);
			Assert.True(unpaid.IsFaulted);
			Assert.Equal(20, ItemsPlay.Balance(Server, Proto.Currency.HARD));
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
			Assert.Equal(1, Unlock());
			Assert.Equal(1, Gacha.Pack.Entries.Items.Count(e => e.Eliminated));

			// An extra spin opens the box twice more, for the two entries left.
			Host.Game.Press("GachaScreenContext.AddSpin");
			Assert.Equal(2, Gacha.Opens);
			Assert.Equal(200 + 180, Gacha.Price.Cost);
			Host.Game.Press("GachaScreenContext.Purchase");
			Assert.Equal(2, Unlock());
			Assert.True(Gacha.Pack.Entries.Items.All(e => e.Eliminated));
			Assert.True(Gacha.CanReset);

			Host.Game.Press("GachaScreenContext.Reset");
			Assert.True(Gacha.Pack.Entries.Items.All(e => !e.Eliminated));
			Proto.Player server = Server;
			Assert.Equal(1500 - 200 - 380, ItemsPlay.Balance(server, Proto.Currency.SOFT));
			Assert.True(server.packs.Single().entries.All(e => !e.eliminated));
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
			Assert.True(server.shieldExpires > DateTimeOffset.UtcNow.AddHours(23).ToUnixTimeMilliseconds());
			Assert.Equal(20 - 10, ItemsPlay.Balance(server, Proto.Currency.HARD));
		}

		[Fact]
		public void NoRewardedVideoIsOfferedAndWatchingFindsNone()
		{
			OpenFromRanked("AddEnergyCurrency");
			VideoContext video = ((ArenaEnergyDialogContext)((ArenaEnergyDialogModel)ItemsPlay.Dialog).ViewModel.context).Video;
			Assert.False(video.Visible);
			Host.Game.Press("ArenaEnergyDialogContext.Watch");
			Assert.Equal("VideoUnavailableTitle", AlertTitle);
			Host.Game.Press("AlertDialogContext.RightButtonPressed");
			Assert.Null(ItemsPlay.Dialog);
			Assert.Equal(5, ItemsPlay.Balance(Server, Proto.Currency.ARENA_ENERGY));
		}
	}
}
