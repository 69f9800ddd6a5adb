/*
 * Drives the whole game through the host against a server fixture shared by the test collection,
 * pressing buttons by their context names and then checking screen states, dialogs, the local
 * player and the server's copy of that player. Most tests begin with StartAtHome, and Dispose
 * stops the host after each one, so no test inherits another's screens. The private helpers absorb
 * the game's timing rules: the nav bar's rest after a tap, the back button's half-second lockout,
 * and reward dialogs that show one after another. One test builds a UIController without the host
 * to check the back stack, disabled states and back handlers on their own.
 */
using System;
using System.Linq;
using Proto;
using Service;
using UI;
using UnityEngine;
using UnityStubs;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The hub from the start through the host: the nav bar, the status bar and its currency
	/// dialogs, settings, profile, inbox and login rewards, the startup pop-ups, friends, quests,
	/// leaderboards, the arena screens, the back button and the busy overlay; then the rules they
	/// rest on (the back stack, state addresses, name change refusals).
	/// </summary>
	[Collection("StandInServer")]
	public class HubTests : IDisposable
	{
		/// <summary>
		/// Location id passed to Win and to EnterDungeon; a win here unlocks crafting in the nav
		/// bar test and completes the first-victory achievement in the quests test.
		/// </summary>
		private const int OldCrypt = 101;
		/// <summary>
		/// Campaign id sent with OldCrypt when a test enters the dungeon through the service
		/// directly.
		/// </summary>
		private const int Campaign = 1;

		/// <summary>
		/// Shared across the collection, so these tests run one at a time and each reads the same
		/// server's player records.
		/// </summary>
		private readonly StandInServerFixture _fixture;

		public HubTests(StandInServerFixture fixture)
		{
			_fixture = fixture;
		}

		/// <summary>
		/// xUnit builds a new instance per test and disposes it afterwards, so the host is stopped
		/// after every test and the next one starts its own game.
		/// </summary>
		public void Dispose()
		{
			Host.Game.Stop();
		}

		private static T DialogContext<T>() where T : AlertDialogContext
		{
			// Waiting lets a caller ask for a dialog that shows some frames after the tap; a
			// timeout fails with the dialog type's name.
			ItemsPlay.Until(() => ItemsPlay.Alert is T, typeof(T).Name + " did not show");
			return (T)ItemsPlay.Alert;
		}

		/// <summary>A fresh player at Home, the pop-ups of arriving (login rewards, the welcome message) put away with the back button's close.</summary>
		private void StartAtHome()
		{
			ItemsPlay.StartAtHome(_fixture);
			// Each pass gives one more pop-up up to 2 s to appear and closes it, so any number of
			// arrival pop-ups are cleared; the loop ends at the first 2 s with no dialog.
			while (Loop.RunUntil(() => ItemsPlay.Dialog != null, 2f))
			{
				ItemsPlay.Tap(() => ItemsPlay.Dialog.Back());
			}
		}

		/// <summary>The same device starting again (the program restarts; the server keeps its player).</summary>
		private static void Restart()
		{
			Host.Game.Stop();
			Host.Game.Start();
			// Waits up to 30 s until the controller exists, Home is showing and the local player
			// is set, so the caller can read saved state right away.
			ItemsPlay.Until(() => UIController.HasInstance && ItemsPlay.State == UIState.Home && PlayerManager.Instance.LocalPlayer != null, "Home was not reached again", 30f);
		}

		/// <summary>A tap on a nav bar button once the bar takes taps again (it rests 0.5 s after each).</summary>
		private static void NavTap(string button)
		{
			// The context is fetched once; the wait below polls its Enabled flag, which drops
			// during the bar's rest.
			NavBarContext bar = ItemsPlay.Find<NavBarModel>().ViewModel.Context;
			ItemsPlay.Until(() => bar.Enabled, "the nav bar stayed disabled");
			ItemsPlay.Press("NavBarContext." + button);
		}

		/// <summary>The back button, once its half-second lockout since the last press has passed.</summary>
		private static void Back()
		{
			// Running 0.6 s first clears the 0.5 s lockout from any earlier press; waiting on
			// CanSetState afterwards lets the screen change finish before the caller asserts on
			// the state.
			Loop.Run(0.6f);
			Host.Game.Execute("key Escape");
			ItemsPlay.Until(() => UIController.Instance.CanSetState, "the screens are still changing");
		}

		private static bool RewardShowing
		{
			// A claim's rewards show as either a currency dialog or an item info dialog.
			get { return ItemsPlay.Dialog is CurrencyDialogModel || ItemsPlay.Dialog is ItemInfoDialogModel; }
		}

		/// <summary>Closes the reward dialogs a claim reveals, one by one (half a second apart), until the screen is free again.</summary>
		private static void CloseRewards()
		{
			// Fails if the claim revealed nothing; the loop then closes each reward, giving the
			// next one up to 1 s to show.
			ItemsPlay.Until(() => RewardShowing, "no reward was shown");
			while (Loop.RunUntil(() => RewardShowing, 1f))
			{
				ItemsPlay.Tap(() => ItemsPlay.Dialog.Back());
			}
			// The last wait keeps the caller from pressing while the screen is still changing
			// after the final close.
			ItemsPlay.Until(() => UIController.Instance.CanSetState, "the screen stayed busy");
		}

		// The jobs.

		[Fact]
		public void NavBarTapsChangeTheScreenAndCraftOpensOnceUnlocked()
		{
			StartAtHome();
			NavTap("Equip");
			Assert.Equal(UIState.Equip, ItemsPlay.State);
			NavTap("Skills");
			Assert.Equal(UIState.Spells, ItemsPlay.State);
			NavTap("Shop");
			Assert.Equal(UIState.Shop, ItemsPlay.State);
			NavTap("Map");
			Assert.Equal(UIState.Map, ItemsPlay.State);
			NavTap("Home");
			Assert.Equal(UIState.Home, ItemsPlay.State);

			// Crafting is locked for a new player: the tap leaves Home in place and raises an
			// alert, which its right button dismisses.
			NavTap("Craft");
			Assert.Equal(UIState.Home, ItemsPlay.State);
			Assert.Equal("NavBarCraftingLockedTitle", ItemsPlay.Alert.Title);
			ItemsPlay.Press("AlertDialogContext.RightButtonPressed");

			// One win at OldCrypt sets the bar's CraftEnabled flag; the bar then marks Craft as
			// its selection at index 4.
			ItemsPlay.Win(OldCrypt);
			Assert.True(ItemsPlay.Find<NavBarModel>().ViewModel.Context.CraftEnabled);
			NavTap("Craft");
			Assert.Equal(UIState.Craft, ItemsPlay.State);
			Assert.Equal(4, ItemsPlay.Find<NavBarModel>().ViewModel.Context.SelectedIndex);
		}

		[Fact]
		public void StatusBarTapsOpenCurrencyDialogsWhoseButtonsGoWhereTheySay()
		{
			StartAtHome();
			// Each status bar currency opens its own dialog, and that dialog's button leads to a
			// screen; the null Dialog after Play shows the dialog closes when its screen is left.
			ItemsPlay.Press("StatusBarContext.AddSoftCurrency");
			Assert.IsType<CoinsDialogModel>(ItemsPlay.Dialog);
			ItemsPlay.Press("CoinsDialogContext.Play");
			Assert.Equal(UIState.Map, ItemsPlay.State);
			Assert.Null(ItemsPlay.Dialog);

			ItemsPlay.Press("StatusBarContext.AddHardCurrency");
			ItemsPlay.Press("EmeraldsDialogContext.Connect");
			Assert.Equal(UIState.Friends, ItemsPlay.State);
			// The emeralds dialog's Connect lands on the friends screen's tab 2.
			Assert.Equal(2, ItemsPlay.Find<FriendsScreenModel>().ViewModel.Context.TabIndex);

			ItemsPlay.Press("StatusBarContext.AddEnergyCurrency");
			ItemsPlay.Press("ScrollsDialogContext.Shop");
			Assert.Equal(UIState.Shop, ItemsPlay.State);
			// The scrolls dialog opens the shop already on its Items tab.
			Assert.Equal(UIShopState.Items, ItemsPlay.Find<ShopScreenModel>().State);

			ItemsPlay.Press("StatusBarContext.AddRating");
			ItemsPlay.Press("RatingDialogContext.Equip");
			Assert.Equal(UIState.Equip, ItemsPlay.State);
		}

		[Fact]
		public void SettingsAreSavedAndSurviveARestart()
		{
			StartAtHome();
			// The finally block puts settings and language back so that later tests start with the
			// defaults.
			try
			{
				ItemsPlay.Press("HomeScreenContext.Settings");
				SettingsDialogModel dialog = (SettingsDialogModel)ItemsPlay.Dialog;
				SettingsDialogContext settings = DialogContext<SettingsDialogContext>();
				ItemsPlay.Press("SettingsDialogContext.ToggleMusic");
				ItemsPlay.Press("SettingsDialogContext.ToggleSound");
				// The taps on a list's entries.
				ItemsPlay.Tap(() => settings.Qualities.SelectItem(settings.Qualities.Items.ToList().FindIndex(q => q.Level == Quality.Level.Low)));
				ItemsPlay.Tap(() => settings.Framerates.SelectItem(settings.Framerates.Items.ToList().FindIndex(f => f.Framerate == 30)));
				// The language list offers the languages of the localization (here only the current
				// one); a pick from it ends here.
				ItemsPlay.Tap(() => dialog.SetLanguage("French"));

				// After the restart each value must come back from saved settings, not from the
				// dialog's live state.
				Restart();
				Settings saved = SettingsManager.Instance.Settings;
				Assert.False(saved.Sound);
				Assert.False(saved.Music);
				Assert.Equal("French", saved.Language);
				Assert.Equal(Quality.Level.Low, Quality.QualityManager.Instance.CurrentLevel);
				// The chosen framerate is applied to Unity's target frame rate.
				Assert.Equal(30, Application.targetFrameRate);
				// The player's locale follows the setting to the server.
				ItemsPlay.Until(() => ItemsPlay.ServerPlayer(_fixture).localeName == "French", "the locale was not sent");

				ItemsPlay.Press("HomeScreenContext.Settings");
				settings = DialogContext<SettingsDialogContext>();
				// A reopened dialog shows the toggles off and the localization keys of the chosen
				// quality and framerate.
				Assert.False(settings.Sound);
				Assert.False(settings.MusicEnabled);
				Assert.Equal("QualityLow", settings.Quality);
				Assert.Equal("Framerate30Fps", settings.Framerate);
			}
			finally
			{
				// Reset only if the manager exists, because a failure before Restart may leave
				// none.
				if (SettingsManager.HasExistingInstance)
				{
					SettingsManager.Instance.ResetToDefault();
				}
				Localization.language = "English";
			}
		}

		[Fact]
		public void RenamingTheAccountIsCheckedByTheServerAndApplied()
		{
			StartAtHome();
			ItemsPlay.Press("HomeScreenContext.Profile");
			// A player's first rename is free.
			Assert.True(DialogContext<ProfileDialogContext>().PlayerNameChange.IsFree);
			Rename("Ashgrove");

			// Success is shown by the completion alert, and the new name is held both on the
			// server and by the local player.
			Assert.Equal("NameChangeHouseCompleteTitle", DialogContext<AlertDialogContext>().Title);
			Assert.Equal("Ashgrove", ItemsPlay.ServerPlayer(_fixture).name);
			Assert.Equal("Ashgrove", PlayerManager.Instance.LocalPlayer.Name);
			ItemsPlay.Press("AlertDialogContext.RightButtonPressed");
			// The profile again, with the next rename's price.
			NameChangeContext again = DialogContext<ProfileDialogContext>().PlayerNameChange;
			Assert.Equal("Ashgrove", again.Name);
			// The second rename costs emeralds, the price read from the content constant given
			// here.
			Assert.False(again.IsFree);
			Assert.Equal(ContentManager.GetIntConstant("NAME_CHANGE_EMERALDS_COST", 2), again.Cost.CurrencyAmount.value);

			// A hero is renamed through the character service.
			ProfileDialogContext profile = DialogContext<ProfileDialogContext>();
			// The hero list fills in after the profile shows, so its single entry is awaited
			// before its rename is tapped.
			ItemsPlay.Until(() => profile.CharacterNameChanges.Count == 1, "the hero is not listed");
			ItemsPlay.Tap(profile.CharacterNameChanges.Items.Single().Purchase);
			Type("Bran");
			Assert.Equal("NameChangeHeroCompleteTitle", DialogContext<AlertDialogContext>().Title);
			Assert.Equal("Bran", ItemsPlay.ServerPlayer(_fixture).characters.Single().name);
		}

		[Fact]
		public void InboxListsMessagesAndAGiftClaimAddsItsReward()
		{
			StartAtHome();
			ItemsPlay.Press("HomeScreenContext.SelectInbox");
			InboxScreenContext inbox = ItemsPlay.Find<InboxScreenModel>().ViewModel.Context;
			// A new player's inbox holds one welcome gift; its claim adds 10 emeralds on the
			// server and leaves no message with a reward pack.
			ItemsPlay.Until(() => inbox.Gifts.Count == 1, "the welcome gift is not listed");
			int emeralds = PlayerManager.Instance.LocalPlayer.Currencies[Currency.HardCurrency];
			ItemsPlay.Tap(inbox.Gifts.Items.Single().ClaimGift);
			CloseRewards();
			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Assert.Equal(emeralds + 10, ItemsPlay.Balance(server, Currency.HardCurrency));
			Assert.DoesNotContain(server.messages, m => m.rewardPackId != 0);
			// The list drops the claimed gift only after the reply, hence the wait.
			ItemsPlay.Until(() => inbox.Gifts.Count == 0, "the claimed gift is still listed");

			ItemsPlay.Press("InboxScreenContext.SelectMessages");
			ItemsPlay.Until(() => inbox.Messages.Count == 1, "the news is not listed");
			ItemsPlay.Tap(inbox.Messages.Items.Single().View);
			Assert.Equal("MessageNewsTitle", DialogContext<MessageDialogContext>().Title);
			// Its picture links to the shop's gacha.
			ItemsPlay.Press("MessageDialogContext.ImageLinkClicked");
			Assert.Equal(UIState.Shop, ItemsPlay.State);
			Assert.Equal(UIShopState.Gacha, ItemsPlay.Find<ShopScreenModel>().State);
		}

		[Fact]
		public void ArrivingHomeShowsTheLoginRewardsToClaimThenTheStartupMessage()
		{
			// ItemsPlay.StartAtHome is called directly instead of StartAtHome so that the arrival
			// pop-ups stay up to be checked.
			ItemsPlay.StartAtHome(_fixture);
			LoginRewardDialogContext rewards = DialogContext<LoginRewardDialogContext>();
			// The login reward dialog lists seven days; claiming the first adds 50 coins and marks
			// the first server record CLAIMED.
			ItemsPlay.Until(() => rewards.LoginRewards.Count == 7, "the week's rewards are not listed");
			int coins = PlayerManager.Instance.LocalPlayer.Currencies[Currency.SoftCurrency];
			Host.Game.Press("LoginRewardDialogContext.Claim");
			CloseRewards();
			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Assert.Equal(coins + 50, ItemsPlay.Balance(server, Currency.SoftCurrency));
			Assert.Equal(LoginReward.Status.CLAIMED, server.loginRewards.First().status);

			// The welcome message comes only after the rewards, and closing it leaves 2 s with no
			// further pop-up.
			Assert.Equal("MessageWelcomeTitle", DialogContext<MessageDialogContext>().Title);
			ItemsPlay.Press("MessageDialogContext.RightButtonPressed");
			Assert.False(Loop.RunUntil(() => ItemsPlay.Dialog != null, 2f), "another pop-up showed");
		}

		[Fact]
		public void BackFromADungeonWithEnoughCompletedHomeAsksToRate()
		{
			StartAtHome();
			try
			{
				// As if "Later" had been answered with one dungeon left to complete.
				PlayerPrefs.SetInt("RateDialogModel.ShowLater", 1);
				// The dungeon is won first, then entered through the campaign service and played
				// by scene, so returning from it counts as coming back from a completed dungeon.
				ItemsPlay.Win(OldCrypt);
				ItemsPlay.Call(ServiceManager.Instance.Campaign.EnterDungeon(new PlayerEnterDungeon { locationId = OldCrypt, campaignId = Campaign }, false), r => r);
				SceneManager.Instance.Play(OldCrypt);
				ItemsPlay.Until(() => Application.loadedLevelName == SceneManager.DungeonLevel && SceneManager.Instance.Loaded, "the dungeon did not load", 30f);
				SceneManager.Instance.ExitDungeon();
				ItemsPlay.Until(() => Application.loadedLevelName == SceneManager.HomeLevel && UIController.HasInstance && ItemsPlay.State == UIState.Map, "the map was not reached", 30f);
				// Arriving on the map asks nothing; the rate dialog waits for Home.
				Assert.Null(ItemsPlay.Dialog);

				NavTap("Home");
				Assert.Equal("RateDialogTitle", DialogContext<RateDialogContext>().Title);
				// Yes opens the content's RATE_URL and stores -1 under the key, so the request is
				// not repeated.
				ItemsPlay.Press("RateDialogContext.YesPressed");
				Assert.Equal(ContentManager.GetStringConstant("RATE_URL", null), HostApp.LastOpenedUrl);
				Assert.Equal(-1, PlayerPrefs.GetInt("RateDialogModel.ShowLater"));
			}
			finally
			{
				// Deleted so no later test is asked to rate.
				PlayerPrefs.DeleteKey("RateDialogModel.ShowLater");
			}
		}

		[Fact]
		public void LeaderboardsListTheServersPlayers()
		{
			StartAtHome();
			ItemsPlay.Press("HomeScreenContext.SelectArena");
			ItemsPlay.Press("ArenaScreenContext.ShowLeaders");
			LeadersScreenContext leaders = ItemsPlay.Find<LeadersScreenModel>().ViewModel.Context;
			// The top ranked list reaches five entries; the first four names come in the server's
			// order.
			ItemsPlay.Until(() => leaders.TopRanked.Count == 5, "the top ranked are not listed");
			Assert.Equal(new[] { "Orrin", "Tamsin", "Ysolde", "Brannoc" }, leaders.TopRanked.Items.Take(4).Select(a => a.Name));
			ItemsPlay.Press("LeadersScreenContext.SelectTopRated");
			// The other tab, chosen while the list is still being revealed, and back.
			ItemsPlay.Until(() => leaders.TopRated.Count > 0, "the top rated are not listed");
			ItemsPlay.Press("LeadersScreenContext.SelectTopRanked");
			ItemsPlay.Press("LeadersScreenContext.SelectTopRated");
			ItemsPlay.Until(() => leaders.TopRated.Count == 5, "the top rated are not listed");
		}

		[Fact]
		public void FriendsApproveGiftRequestRefuseAndAddByCode()
		{
			StartAtHome();
			ItemsPlay.Press("HomeScreenContext.SelectFriends");
			ItemsPlay.Press("FriendsScreenContext.SelectRequests");
			FriendsScreenContext friends = ItemsPlay.Find<FriendsScreenModel>().ViewModel.Context;
			// The requests tab holds one incoming request and two suggestions; one is approved,
			// one is sent a request and one is refused.
			ItemsPlay.Until(() => friends.Requests.Count == 3, "the request and the suggestions are not listed");
			Assert.Equal("Tamsin", friends.Requests.Items.First().Name);
			ItemsPlay.Tap(friends.Requests.Items.First().RequestApprove);
			ItemsPlay.Until(() => friends.Requests.Count == 2, "the approved request is still listed");
			ItemsPlay.Tap(friends.Requests.Items.First(a => a.Name == "Ysolde").RequestAdd);
			ItemsPlay.Tap(friends.Requests.Items.First(a => a.Name == "Brannoc").RequestRefuse);

			ItemsPlay.Press("FriendsScreenContext.SelectAllies");
			// Gift all becomes possible once the approved ally is listed, and is spent by one
			// press.
			ItemsPlay.Until(() => friends.Allies.Count == 1 && friends.CanGiftAll, "the new ally is not listed");
			ItemsPlay.Press("FriendsScreenContext.GiftAllAllies");
			Assert.False(friends.CanGiftAll);

			ItemsPlay.Press("FriendsScreenContext.SelectConnect");
			// The code is set on the context directly, as typed text would be.
			friends.EnteredCode = "standin-4";
			ItemsPlay.Press("FriendsScreenContext.AddFriendWithCode");
			Assert.Equal("FriendsCodeSentTitle", DialogContext<AlertDialogContext>().Title);

			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			// On the server the approved request is an ally, both sent requests are pending, the
			// refused suggestion is gone, and the gift adds one social currency.
			Assert.Equal(Ally.Status.APPROVED, server.allies.Single(a => a.name == "Tamsin").status);
			Assert.Equal(Ally.Status.PENDING, server.allies.Single(a => a.name == "Ysolde").status);
			Assert.Equal(Ally.Status.PENDING, server.allies.Single(a => a.playerId == "standin-4").status);
			Assert.DoesNotContain(server.allies, a => a.name == "Brannoc");
			Assert.Equal(1, ItemsPlay.Balance(server, Currency.SOCIAL));
		}

		[Fact]
		public void QuestsClaimACompletedAchievement()
		{
			StartAtHome();
			ItemsPlay.Win(OldCrypt);
			ItemsPlay.Press("HomeNavContext.SelectQuests");
			ItemsPlay.Press("QuestsScreenContext.SelectAchievements");
			QuestsScreenContext quests = ItemsPlay.Find<QuestsScreenModel>().ViewModel.Context;
			ItemsPlay.Until(() => quests.CanClaimAll, "the first victory cannot be claimed");
			int emeralds = PlayerManager.Instance.LocalPlayer.Currencies[Currency.HardCurrency];
			// ClaimAll covers the achievement that the win completed, achievement 1, which pays 5
			// emeralds.
			Host.Game.Press("QuestsScreenContext.ClaimAllAchievementRewards");
			CloseRewards();

			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Assert.True(server.achievements.Single(a => a.achievementId == 1).claimed);
			Assert.Equal(emeralds + 5, ItemsPlay.Balance(server, Currency.HardCurrency));
			// The flag clears only once the claim is back from the server.
			ItemsPlay.Until(() => !quests.CanClaimAll, "the claimed achievement can still be claimed");
		}

		[Fact]
		public void ArenaRankedAndUnrankedScreensOpenAndSwitchTabs()
		{
			StartAtHome();
			ItemsPlay.Press("HomeNavContext.SelectArena");
			Assert.NotNull(ItemsPlay.Find<ArenaScreenModel>().ViewModel.Context.RankedBackdrop);

			ItemsPlay.Press("ArenaScreenContext.ShowRanked");
			RankedScreenContext ranked = ItemsPlay.Find<RankedScreenModel>().ViewModel.Context;
			Assert.Equal(UIState.Ranked, ItemsPlay.State);
			// A new player's ranked screen shows the bronze league.
			Assert.Equal("LeagueBronze", ranked.League.Name);

			ItemsPlay.Press("RankedScreenContext.Back");
			ItemsPlay.Press("ArenaScreenContext.ShowUnranked");
			UnrankedScreenContext unranked = ItemsPlay.Find<UnrankedScreenModel>().ViewModel.Context;
			Assert.Equal(UIState.Unranked, ItemsPlay.State);
			ItemsPlay.Press("UnrankedScreenContext.SelectLeaderboard");
			// Waits for both the tab switch and the board's entries, which come from the server.
			ItemsPlay.Until(() => unranked.TabIndex == 1 && unranked.Leaderboard.Count > 0, "the board is not listed");
			ItemsPlay.Press("UnrankedScreenContext.SelectResults");
			Assert.Equal(2, unranked.TabIndex);
		}

		[Fact]
		public void TheBackButtonReturnsHomeAndThereAsksToQuit()
		{
			// Back from Inbox and from Play both return Home; at Home, Back asks to quit, the left
			// button stays and the right button quits.
			StartAtHome();
			ItemsPlay.Press("HomeScreenContext.SelectInbox");
			Back();
			Assert.Equal(UIState.Home, ItemsPlay.State);
			ItemsPlay.Press("HomeScreenContext.Play");
			Back();
			Assert.Equal(UIState.Home, ItemsPlay.State);

			Back();
			Assert.Equal("MainScreenQuitTitle", DialogContext<AlertDialogContext>().Title);
			ItemsPlay.Press("AlertDialogContext.LeftButtonPressed");
			Assert.False(Host.Game.QuitRequested);
			Back();
			ItemsPlay.Press("AlertDialogContext.RightButtonPressed");
			ItemsPlay.Until(() => Host.Game.QuitRequested, "the game did not quit");
		}

		[Fact]
		public void BackFromLeadersGoesToTheArenaHubThenHome()
		{
			StartAtHome();
			ItemsPlay.Press("HomeScreenContext.SelectArena");
			ItemsPlay.Press("ArenaScreenContext.ShowLeaders");
			// Leaders were opened from the arena hub, so Back goes there first and then Home.
			Back();
			Assert.Equal(UIState.Arena, ItemsPlay.State);
			Back();
			Assert.Equal(UIState.Home, ItemsPlay.State);
		}

		[Fact]
		public void TheBusyOverlayShowsWhileTheServerIsAskedAndTheLoadingScreenWhileHomeLoads()
		{
			StartAtHome();
			ConnectingContext connecting = ItemsPlay.Find<ConnectingModel>().ViewModel.Context;
			Assert.False(connecting.Busy);
			ItemsPlay.Press("HomeScreenContext.SelectInbox");
			MessageContext gift = ItemsPlay.Find<InboxScreenModel>().ViewModel.Context.Gifts.Items.Single();
			// ClaimGift is called directly, not through Tap, so the overlay can be checked at
			// once, before the reply arrives.
			gift.ClaimGift();
			Assert.True(connecting.Busy);
			Assert.Equal("ConnectingToServer", connecting.Message);
			ItemsPlay.Until(() => !connecting.Busy, "the overlay stayed");

			// A new Home scene: the loading screen shows until the player's Home does (here the
			// player is in at once). Its tips need the localization's text, which is not here.
			UIController old = UIController.Instance;
			// The old controller is kept so the wait knows the reloaded scene's own controller is
			// up; that controller starts in Loading and reaches Home later.
			SceneManager.Instance.Reload();
			ItemsPlay.Until(() => Application.loadedLevelName == SceneManager.HomeLevel && UIController.HasInstance && UIController.Instance != old, "Home did not load", 30f);
			LoadingScreenViewModel loading = ItemsPlay.Find<LoadingScreenModel>().ViewModel;
			Assert.Equal(UIState.Loading, ItemsPlay.State);
			Assert.True(loading.IsCurrent);
			ItemsPlay.Until(() => ItemsPlay.State == UIState.Home, "Home was not reached", 30f);
			Assert.False(loading.IsCurrent);
		}

		// The rules the jobs rest on.

		[Fact]
		public void TheBackStackKeepsFourScreensAndScreensThatIgnoreBackClearIt()
		{
			// The controller is built without the host, so its rules are checked with no screens
			// or server involved.
			Loop.Reset();
			UIController controller = new GameObject("UIController").AddComponent<UIController>();
			int noBack = 0;
			// Counts each Back that found no state to return to.
			controller.NoBackStateEvent += c => noBack++;

			// Loading is never a back state; Home (it ignores back) starts a fresh stack.
			controller.SetState(UIState.Home);
			// Home leaves the back state None, so Back there keeps Home and raises the event once.
			Assert.Equal(UIState.None, controller.BackState);
			controller.Back();
			Assert.Equal(UIState.Home, controller.CurrentState);
			Assert.Equal(1, noBack);

			// Map, Gacha, Upgrade and Salvage stack up; history goes on top of the screen left.
			controller.SetState(UIState.Map);
			// The list passed with Gacha is pushed over Map, so Upgrade becomes the back state
			// rather than Map.
			controller.SetState(UIState.Gacha, new System.Collections.Generic.List<UIState> { UIState.Upgrade });
			Assert.Equal(UIState.Upgrade, controller.BackState);
			controller.SetState(UIState.Salvage);
			controller.SetState(UIState.Upgrade);
			controller.SetState(UIState.Map);
			// The stack holds the sentinel and four screens: the pushes of Gacha and Upgrade were refused.
			var popped = new System.Collections.Generic.List<UIState>();
			// Popping until the sentinel reports what the stack kept; Salvage never comes back.
			while (controller.BackState != UIState.None)
			{
				controller.Back();
				popped.Add(controller.CurrentState);
			}
			Assert.Equal(new[] { UIState.Gacha, UIState.Upgrade, UIState.Map, UIState.Home }, popped);

			// A screen that ignores back clears the stack, and Back there does nothing.
			controller.SetState(UIState.Gacha);
			// Inbox ignores back: the Gacha entry is cleared and Back leaves Inbox showing.
			controller.SetState(UIState.Inbox);
			controller.Back();
			Assert.Equal(UIState.Inbox, controller.CurrentState);

			// While busy no state is set and Back pops nothing; a disabled state is refused.
			controller.SetState(UIState.Map);
			// The object is the key of the busy claim, and the same object must be passed to
			// release it.
			object blocker = new object();
			controller.SetBusy(blocker, true);
			controller.SetState(UIState.Gacha);
			controller.Back();
			Assert.Equal(UIState.Map, controller.CurrentState);
			controller.SetBusy(blocker, false);
			// A disabled state is refused even when the controller is not busy.
			controller.DisableState(UIState.Gacha);
			controller.SetState(UIState.Gacha);
			Assert.Equal(UIState.Map, controller.CurrentState);

			// Only the highest back handler is asked; a second one at its priority is dropped.
			int low = 0, high = 0, same = 0;
			controller.AddBackHandler(c => { low++; return true; });
			controller.AddBackHandler(c => { same++; return true; });
			// Priority 5 is above the others, so only it is asked; its false lets the controller's
			// own Back run, moving from Map to Inbox, the screen shown before Map.
			controller.AddBackHandler(c => { high++; return false; }, 5);
			controller.Back();
			Assert.Equal(new[] { 0, 1, 0 }, new[] { low, high, same });
			Assert.Equal(UIState.Inbox, controller.CurrentState);
		}

		[Fact]
		public void StateAddressesNameAStateAndAShopTab()
		{
			StartAtHome();
			UIController controller = UIController.Instance;
			// A state's name in lower case still opens that state.
			controller.SetState("map");
			ItemsPlay.Until(() => controller.CanSetState, "the map did not show");
			Assert.Equal(UIState.Map, ItemsPlay.State);

			// The shop opens its products on the tab.
			controller.SetState("Shop/Items");
			ItemsPlay.Until(() => controller.CanSetState, "the shop did not show");
			Assert.Equal(UIState.Shop, ItemsPlay.State);
			Assert.Equal(UIShopState.Items, ItemsPlay.Find<ShopScreenModel>().State);
			Assert.Equal(2, ItemsPlay.Shows<ProductDialogModel>().ViewModel.Context.TypeIndex);

			// Neither a name that is no state nor a deeper address goes anywhere.
			controller.SetState("Nowhere");
			controller.SetState("Shop/Gacha/Cheap");
			Assert.Equal(UIState.Shop, ItemsPlay.State);
			Assert.Equal(UIShopState.Items, ItemsPlay.Find<ShopScreenModel>().State);
		}

		[Fact]
		public void ATakenAnEmptyOrAnUnchangedNameIsRefused()
		{
			StartAtHome();
			string name = PlayerManager.Instance.LocalPlayer.Name;
			ItemsPlay.Press("HomeScreenContext.Profile");

			// Another player's name, in other letters' case.
			Rename("orrin");
			Assert.Equal("NameChangeTakenTitle", DialogContext<AlertDialogContext>().Title);
			ItemsPlay.Press("AlertDialogContext.RightButtonPressed");

			// An empty name is refused with the profane-name alert.
			Rename("");
			Assert.Equal("NameChangeProfaneTitle", DialogContext<AlertDialogContext>().Title);
			ItemsPlay.Press("AlertDialogContext.RightButtonPressed");

			// Confirming the name unchanged asks nothing: the profile shows again.
			Rename(name);
			Assert.IsType<ProfileDialogModel>(ItemsPlay.Dialog);

			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Assert.Equal(name, server.name);
			Assert.Equal(0, server.nameChanges);
			Assert.True(DialogContext<ProfileDialogContext>().PlayerNameChange.IsFree);
		}

		/// <summary>In the profile: the account's rename, the name typed and confirmed.</summary>
		private static void Rename(string desired)
		{
			// Opens the rename dialog from the profile's account entry; callers must have the
			// profile showing.
			ItemsPlay.Tap(DialogContext<ProfileDialogContext>().PlayerNameChange.Purchase);
			Type(desired);
		}

		/// <summary>In the rename dialog: the name typed into its input, then confirmed.</summary>
		private static void Type(string desired)
		{
			// The host's type command writes the text into the named input before the confirm
			// button is pressed.
			Host.Game.Execute("type NameChangeContext.DesiredName " + desired);
			ItemsPlay.Press("NameChangeDialogContext.RightButtonPressed");
		}
	}
}
