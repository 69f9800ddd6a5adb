/*
 * Tests that drive the world map through the running host, as a player does. Each test gets a new
 * instance, so the base constructor first starts a reset player past the intro at Home, and
 * Dispose then stops the host. Progress is made without play: ItemsPlay.Win enters and wins a
 * dungeon through the campaign service and updates the local player. The assertions then read the
 * map's view-model contexts and the player's copy fetched from the server. The map loads and
 * animates over frames, so every check that waits for it polls with Until instead of asserting at
 * once.
 */
using System.Linq;
using Proto;
using Service;
using UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The world map from the start through the host: regions, locations, the info and enter
	/// dialogs (party, potions, ally), entering a dungeon, and the campaign's rewards and reset.
	/// </summary>
	[Collection("StandInServer")]
	public class MapTests : AtHomeTests
	{
		/// <summary>
		/// Map location ids. The first four make up the root region in this order, and
		/// FrozenPassGate is the gate into the region that holds IceCave.
		/// </summary>
		private const int OldCrypt = 101, GoblinCamp = 102, BanditFort = 103, FrozenPassGate = 110, IceCave = 201;
		/// <summary>
		/// Campaign id passed with direct dungeon entries and used to find the player's campaign
		/// progress; it matches the value ItemsPlay.Win uses.
		/// </summary>
		private const int Campaign = 1;

		/// <summary>
		/// The base constructor runs ItemsPlay.StartAtHome, so every test begins as a new player at
		/// Home.
		/// </summary>
		public MapTests(StandInServerFixture fixture) : base(fixture)
		{
		}

		/// <summary>
		/// Read fresh on each access, so it follows whichever map screen is current. It fails when
		/// no map screen exists, which is why the wait in the dungeon-exit test checks
		/// MapScreenModel.Instance first.
		/// </summary>
		private static MapScreenContext Map
		{
			get { return MapScreenModel.Instance.ViewModel.Context; }
		}

		private static MapLocationContext Location(int id)
		{
			// Searches only the region on screen; First throws when the id belongs to another
			// region, such as IceCave before the Frozen Pass opens.
			return Map.Region.Locations.Items.First(l => l.Location.Id == id);
		}

		/// <summary>Taps the location and waits for the dialog it opens.</summary>
		private static T Open<T>(int locationId) where T : DialogModel
		{
			// Tap runs the location's command and lets the host settle its requests; Shows then
			// waits up to ten seconds for a dialog of type T.
			ItemsPlay.Tap(Location(locationId).Open);
			return ItemsPlay.Shows<T>();
		}

		private static LocationCampaignDialogContext CampaignDialog
		{
			// The cast throws unless the current dialog is the campaign dialog, so use this only
			// after Open<LocationCampaignDialogModel>.
			get { return ((LocationCampaignDialogModel)ItemsPlay.Dialog).ViewModel.Context; }
		}

		[Fact]
		public void TheMapOpensAtTheRootRegionWithTheFirstDungeonOpen()
		{
			ItemsPlay.OpenMap();

			Assert.Equal("RegionGreenwood", Map.Region.Name);
			Assert.Equal(new[] { OldCrypt, GoblinCamp, BanditFort, FrozenPassGate }, Map.Region.Locations.Items.Select(l => l.Location.Id));
			// A new player has only the first dungeon unlocked, and the map marks it as the
			// current stop.
			Assert.True(Location(OldCrypt).Unlocked && Location(OldCrypt).Current);
			Assert.True(Location(GoblinCamp).Locked);
			// Back is hidden in the root region and appears only inside a child region.
			Assert.False(Map.BackVisible);
			Assert.NotNull(Map.Region.Backdrop.GetComponent<Maps.MapRegion>());
		}

		[Fact]
		public void ALockedRegionIsRefusedWithItsAlert()
		{
			ItemsPlay.OpenMap();
			// Tap is used instead of Open because a locked gate shows an alert rather than a typed
			// dialog.
			ItemsPlay.Tap(Location(FrozenPassGate).Open);

			Assert.Equal("MapRegionLockedDialogTitle", ItemsPlay.Alert.Title);
			// The refusal must not change the region.
			Assert.Equal("RegionGreenwood", Map.Region.Name);
		}

		[Fact]
		public void AnUnlockedRegionOpensThroughItsCampaignAndBackLeavesIt()
		{
			// Winning the three Greenwood dungeons is what unlocks the gate in this test.
			ItemsPlay.Win(OldCrypt);
			ItemsPlay.Win(GoblinCamp);
			ItemsPlay.Win(BanditFort);
			ItemsPlay.OpenMap();

			Open<LocationCampaignDialogModel>(FrozenPassGate);
			Assert.True(CampaignDialog.MainButtonEnabled);
			ItemsPlay.Press("LocationCampaignDialogContext.MainButtonPressed");
			// The region loads over frames, so this waits both for the name change and for loading
			// to end.
			ItemsPlay.Until(() => Map.Region.Name == "RegionFrozenPass" && !Map.LoadingRegion, "the region did not open");
			Assert.True(Location(IceCave).Unlocked);
			ItemsPlay.Until(() => Map.BackVisible, "no Back in a region");

			ItemsPlay.Press("MapScreenContext.Back");
			ItemsPlay.Until(() => Map.Region.Name == "RegionGreenwood" && !Map.LoadingRegion, "Back did not return to the root");
		}

		[Fact]
		public void ADungeonsInfoShowsItsScoreAndMinimapAndALockedOneOnlyGoesBack()
		{
			ItemsPlay.OpenMap();
			LocationInfoDialogContext info = Open<LocationInfoDialogModel>(OldCrypt).ViewModel.Context;
			Assert.Equal("MapLocationInfoDialogOK", info.MainButtonLabel);
			// The minimap is built after the dialog shows, so this polls until its map object
			// exists.
			ItemsPlay.Until(() => info.Location.Minimap != null && info.Location.Minimap.Map != null, "no minimap");
			Assert.Equal(3, info.Location.Minimap.Map.GetComponent<Dungeons.DungeonMinimap>().Rooms.Count);
			ItemsPlay.Press("LocationInfoDialogContext.CloseButtonPressed");

			// A locked dungeon still opens its info dialog, but its only button is Back, which
			// closes it with no dialog left.
			info = Open<LocationInfoDialogModel>(GoblinCamp).ViewModel.Context;
			Assert.Equal("MapLocationInfoDialogBack", info.MainButtonLabel);
			ItemsPlay.Press("LocationInfoDialogContext.MainButtonPressed");
			Assert.Null(ItemsPlay.Dialog);
		}

		[Fact]
		public void EnteringSpendsTheEnergyAndLoadsTheDungeonScene()
		{
			ItemsPlay.OpenMap();
			LocationEnterDialogContext enter = ItemsPlay.OpenEnterDialog(OldCrypt);
			Assert.Equal("ItemHealthPotion", enter.Potion1.Item.Item.Model.name);
			// Read before entering so that the later check can expect exactly two energy less.
			int energy = ItemsPlay.Balance(ItemsPlay.ServerPlayer(_fixture), Currency.ENERGY);

			ItemsPlay.Press("LocationEnterDialogContext.MainButtonPressed");
			ItemsPlay.Until(() => UnityEngine.Application.loadedLevelName == SceneManager.DungeonLevel, "the dungeon scene did not load");

			Assert.Equal(OldCrypt, SceneState.Instance.LocationId);
			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Assert.Equal(energy - 2, ItemsPlay.Balance(server, Currency.ENERGY));
			Assert.Equal(OldCrypt, server.dungeon.locationId);
			// The new dungeon run carries three room seeds and a copy of the player's saved party.
			Assert.Equal(3, server.dungeon.roomSeeds.Count);
			Assert.Equal(server.partyCharacterIds, server.dungeon.player.party.members.Select(m => m.character.id));
		}

		[Fact]
		public void LeavingAWonDungeonReturnsToTheMapWhichWalksOnToTheNextDungeon()
		{
			ItemsPlay.OpenMap();
			ItemsPlay.OpenEnterDialog(OldCrypt);
			ItemsPlay.Press("LocationEnterDialogContext.MainButtonPressed");
			ItemsPlay.Until(() => UnityEngine.Application.loadedLevelName == SceneManager.DungeonLevel, "the dungeon scene did not load");
			// The dungeon's victory as its screen reports it, then its Continue (back to the map).
			ItemsPlay.Call(ServiceManager.Instance.Campaign.BatchDungeonVictory(1, true, 60, new CompleteDungeonParams()), r => r.playerOrPatch);
			SceneManager.Instance.ExitDungeon();

			// Coming home from a dungeon reopens the map directly, so this waits for the Map state
			// and a visible region, not for Home.
			ItemsPlay.Until(() => SceneManager.Instance.IsHome && UIController.Instance.CurrentState == UIState.Map && MapScreenModel.Instance != null && Map.RegionVisible, "the map did not come back");
			Assert.True(SceneManager.Instance.MapOpenedFromDungeon);
			Assert.True(Location(OldCrypt).Completed);
			Assert.True(Location(GoblinCamp).Current && Location(GoblinCamp).Unlocked);
			// The player marker walks to the newly current dungeon; being within 0.01 of its
			// position and no longer Blocked means the walk has ended.
			ItemsPlay.Until(() => (Map.Region.Player.Position - Location(GoblinCamp).Position).magnitude < 0.01f && !Map.Blocked, "the player did not walk on");
		}

		[Fact]
		public void WithTooLittleEnergyTheNeedEnergyDialogShowsInsteadOfTheDungeon()
		{
			// Ten entries of the first dungeon spend the twenty energy points.
			for (int i = 0; i < 10; i++)
				ItemsPlay.Complete(ServiceManager.Instance.Campaign.EnterDungeon(new PlayerEnterDungeon { locationId = OldCrypt, campaignId = Campaign }, false));
			// The entries above used Complete alone, so only the server spent the energy. Loading
			// the player again brings the zero balance into the local player, which the tap below
			// checks.
			ItemsPlay.Call(ServiceManager.Instance.Player.LoadMe(true, UnityEngine.SystemInfo.deviceUniqueIdentifier), p => p);
			ItemsPlay.OpenMap();

			ItemsPlay.Tap(Location(OldCrypt).Open);
			Assert.Equal("NeedEnergyDialogTitle", ItemsPlay.Alert.Title);
			Assert.Equal(0, ItemsPlay.Balance(ItemsPlay.ServerPlayer(_fixture), Currency.ENERGY));
		}

		[Fact]
		public void APotionIsTakenOutOfItsSlotAndPutBack()
		{
			ItemsPlay.OpenMap();
			LocationEnterDialogContext enter = ItemsPlay.OpenEnterDialog(OldCrypt);
			string potion = enter.Potion1.Item.Item.Id;

			// The slot's picker opens on its potion: the main button takes it out.
			ItemsPlay.Tap(enter.Potion1.Click);
			ItemsPlay.Until(() => ItemsPlay.Dialog is EquipSelectItemDialogModel, "the potion picker did not show");
			ItemsPlay.Press("EquipSelectItemDialogContext.MainButtonPressed");
			// Unequipping is a request, so the slot empties over frames; the server copy then
			// confirms that the potion is no longer equipped.
			ItemsPlay.Until(() => enter.Potion1.Item == null, "the potion stayed in its slot");
			Assert.DoesNotContain(ItemsPlay.ServerPlayer(_fixture).equipped, p => p.item.id == potion);

			// On the empty slot the player picks the potion and puts it in.
			ItemsPlay.Tap(enter.Potion1.Click);
			ItemsPlay.Until(() => ItemsPlay.Dialog is EquipSelectItemDialogModel, "the potion picker did not show");
			ItemSelectDialogContext picker = ((ItemSelectDialogModel)ItemsPlay.Dialog).ViewModel.Context;
			// The picker fills its list asynchronously, so this waits until the removed potion is
			// listed before tapping it.
			ItemsPlay.Until(() => picker.Items.Items.Any(i => i.Item.Id == potion), "the potion is not listed");
			ItemsPlay.Tap(picker.Items.Items.First(i => i.Item.Id == potion).Click);
			ItemsPlay.Press("EquipSelectItemDialogContext.MainButtonPressed");
			ItemsPlay.Until(() => enter.Potion1.Item != null, "the potion did not go into its slot");
			// Checking the slot id proves that the potion went back into this slot, not just into
			// any equip slot.
			Assert.Contains(ItemsPlay.ServerPlayer(_fixture).equipped, p => p.item.id == potion && p.slotId == enter.Potion1.Slot.id);
		}

		[Fact]
		public void AnAllysHeroJoinsTheParty()
		{
			// Allies join from PLAYER_USE_ALLY_MIN_LEVEL (2): two dungeons won get there.
			ItemsPlay.Win(OldCrypt);
			ItemsPlay.Win(GoblinCamp);
			ItemsPlay.OpenMap();
			LocationEnterDialogContext enter = ItemsPlay.OpenEnterDialog(OldCrypt);
			Assert.True(enter.CanUseAlly);

			ItemsPlay.Press("LocationEnterDialogContext.SelectAlly");
			LocationAlliesDialogContext allies = ((LocationAlliesDialogModel)ItemsPlay.Dialog).ViewModel.Context;
			ItemsPlay.Until(() => allies.Allies.Count > 0, "no allies listed");
			AllyContext ally = allies.Allies.Items.First();
			ItemsPlay.Tap(ally.Use);
			ItemsPlay.Until(() => ItemsPlay.Dialog is LocationEnterDialogModel, "the enter dialog did not come back");
			// The ally's first hero takes the second party slot of the enter dialog.
			Assert.Equal(ally.Characters[0].Data.id, enter.Character2.Character.Data.id);

			ItemsPlay.Press("LocationEnterDialogContext.MainButtonPressed");
			ItemsPlay.Until(() => UnityEngine.Application.loadedLevelName == SceneManager.DungeonLevel, "the dungeon scene did not load");
			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			// The ally's hero joins the dungeon party but is not added to the player's saved party
			// ids.
			Assert.Equal(ally.Ally.playerId, server.dungeon.player.ally.playerId);
			Assert.Contains(server.dungeon.player.party.members, m => m.character.id == ally.Characters[0].Data.id);
			Assert.DoesNotContain(ally.Characters[0].Data.id, server.partyCharacterIds);
		}

		/// <summary>Every dungeon of the campaign won with full score, then its dialog on the map's region gate.</summary>
		private static MapCampaignContext CompletedCampaign()
		{
			// IceCave lies in the Frozen Pass region, and Win reaches it through the service, so
			// the map never has to open that region.
			foreach (int location in new[] { OldCrypt, GoblinCamp, BanditFort, IceCave })
				ItemsPlay.Win(location);
			ItemsPlay.OpenMap();
			// The campaign's rewards and reset are reached through the gate's campaign dialog in
			// the root region.
			Open<LocationCampaignDialogModel>(FrozenPassGate);
			MapCampaignContext campaign = CampaignDialog.Campaign;
			Assert.True(campaign.Completed && campaign.IsMaxScore);
			return campaign;
		}

		[Fact]
		public void ACompletedCampaignsRewardsAreClaimedOnce()
		{
			MapCampaignContext campaign = CompletedCampaign();
			// First is used, not Balance, so a player with no gem entry fails here instead of
			// counting as zero; the later check expects this value plus 20.
			int hard = ItemsPlay.ServerPlayer(_fixture).currencies.First(c => c.currency == Currency.HARD).value;

			// Each reward shows in its dialog, then the campaign's dialog comes back.
			ItemsPlay.Tap(campaign.ClaimCompletionReward);
			ItemsPlay.Until(() => ItemsPlay.Dialog is CurrencyDialogModel, "the gems were not shown");
			// The currency dialog is built on the alert, so Alert reads its title.
			Assert.Equal("CampaignRewardClaimedTitle", ItemsPlay.Alert.Title);
			ItemsPlay.Press("CurrencyDialogContext.RightButtonPressed");
			// Closing a reward's dialog brings the campaign dialog back, and its claim flag is
			// already cleared.
			ItemsPlay.Until(() => ItemsPlay.Dialog is LocationCampaignDialogModel, "the campaign dialog did not come back");
			Assert.False(campaign.CanClaimCompletionReward);
			ItemsPlay.Tap(campaign.ClaimMaxScoreReward);
			// The score reward is an item, shown in an item info dialog instead of a currency
			// dialog.
			ItemsPlay.Until(() => ItemsPlay.Dialog is ItemInfoDialogModel, "the amulet was not shown");
			Assert.False(campaign.CanClaimMaxScoreReward);

			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			PlayerCampaign progress = server.map.campaigns.First(c => c.campaignId == Campaign);
			Assert.Equal(PlayerCampaign.RewardStatus.CLAIMED, progress.completionRewardStatus);
			Assert.Equal(PlayerCampaign.RewardStatus.CLAIMED, progress.maxScoreRewardStatus);
			Assert.Equal(hard + 20, server.currencies.First(c => c.currency == Currency.HARD).value);
			Assert.Contains(server.inventory, i => i.modelId == 1010);
		}

		[Fact]
		public void ACompletedCampaignIsResetAfterTheConfirm()
		{
			MapCampaignContext campaign = CompletedCampaign();
			Assert.True(campaign.CanReset);

			ItemsPlay.Tap(campaign.Reset);
			// Reset asks first; nothing changes until its right button confirms.
			Assert.Equal("CampaignResetConfirmTitle", ItemsPlay.Alert.Title);
			ItemsPlay.Press("AlertDialogContext.RightButtonPressed");
			// The success alert follows the server's answer, so this polls for it.
			ItemsPlay.Until(() => ItemsPlay.Alert != null && ItemsPlay.Alert.Title == "CampaignResetSuccessTitle", "the reset was not confirmed");

			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			PlayerCampaign progress = server.map.campaigns.First(c => c.campaignId == Campaign);
			// One reset starts the second playthrough, clears completion and relocks every
			// location except the first dungeon.
			Assert.Equal(2, progress.currentPlaythrough);
			Assert.False(progress.completed);
			Assert.Equal(new[] { OldCrypt }, progress.mapLocations.Where(l => l.unlocked).Select(l => l.mapLocation));
			Assert.False(campaign.Completed);
		}
	}
}
