/*
 * Drives the item features end to end through the host against the fixture's server: each test
 * presses named buttons or taps item clicks through ItemsPlay, waits with Until for the UI to
 * reveal the expected state, then reads the server's copy of the player with ServerPlayer to
 * confirm the change was stored. Screen contexts are looked up again on every read through small
 * properties, so they follow whatever screen is current. Crafting tests first call UnlockCrafting.
 * Tests that need a player short of gold spend it through direct service calls before opening the
 * screen they check.
 */
using System;
using System.Linq;
using Service;
using UI;
using UnityStubs;
using Xunit;
using Item = Service.Item;

namespace Game.Tests
{
	/// <summary>Equip, item info, spells and crafting, from the start through the host.</summary>
	[Collection("StandInServer")]
	public class ItemsTests : AtHomeTests
	{
		/// <summary>
		/// The fixture goes to the base class, whose _fixture field the tests later hand to
		/// ItemsPlay.ServerPlayer.
		/// </summary>
		public ItemsTests(StandInServerFixture fixture) : base(fixture)
		{
		}

		/// <summary>
		/// Found again on each read, so after navigation it reflects the Equip screen model that is
		/// current at that moment.
		/// </summary>
		private static EquipScreenContext Equip
		{
			get { return ItemsPlay.Find<EquipScreenModel>().ViewModel.Context; }
		}

		/// <summary>
		/// Casts the current dialog, so it is only usable while an item select dialog is open;
		/// Listed waits for that before reading it.
		/// </summary>
		private static ItemSelectDialogContext SelectDialog
		{
			get { return ((ItemSelectDialogModel)ItemsPlay.Dialog).ViewModel.Context; }
		}

		/// <summary>The dialog's item of that model (or that id), once the dialog has revealed it.</summary>
		private static ItemContext Listed(string modelNameOrId)
		{
			// Matching on the id as well as the model name lets a test pick one exact item, as the
			// refused upgrade does with mail.Id.
			Func<ItemContext, bool> match = i => i.Item.Model.name == modelNameOrId || i.Item.Id == modelNameOrId;
			// The dialog can open before its list is filled, so this waits until it is both shown
			// and lists a match, failing with the given message otherwise.
			ItemsPlay.Until(() => ItemsPlay.Dialog is ItemSelectDialogModel && SelectDialog.Items.Items.Any(match), modelNameOrId + " is not listed");
			// If several listed items share the model, the first one is taken.
			return SelectDialog.Items.Items.First(match);
		}

		/// <summary>Craft, then the Upgrade or Salvage tab, with the item of that model chosen in its select dialog.</summary>
		private static void ChooseOnCraftTab(string tab, string modelName)
		{
			ItemsPlay.Press("NavBarContext.Craft");
			ItemsPlay.Press("CraftScreenContext.Select" + tab);
			// The tab name builds the context names, e.g. "Upgrade" gives
			// "UpgradeScreenContext.SelectItem" here and
			// "UpgradeSelectItemDialogContext.MainButtonPressed" below.
			ItemsPlay.Press(tab + "ScreenContext.SelectItem");
			ItemsPlay.Tap(Listed(modelName).Click);
			ItemsPlay.Press(tab + "SelectItemDialogContext.MainButtonPressed");
		}

		private static Proto.Character ServerHero(Proto.Player player)
		{
			// The server's first character, the hero whose slots the equip tests compare with the
			// Equip screen.
			return player.characters[0];
		}

		[Fact]
		public void AnItemIsPutIntoAHerosSlotAndTakenOff()
		{
			ItemsPlay.Press("NavBarContext.Equip");
			ItemsPlay.Until(() => Equip.Visible, "the Equip screen did not show");
			// Recorded before equipping so the rise, and the return to it after removal, can be
			// checked.
			int rating = Equip.Character.Rating;

			// A first tap selects the body slot, a second opens the chooser on it.
			ItemsPlay.Tap(Equip.Body.Click);
			ItemsPlay.Tap(Equip.Body.Click);
			ItemsPlay.Tap(Listed("ItemChainMail").Click);
			Assert.Equal("EquipSelectItemDialogPut", SelectDialog.MainButtonLabel);
			ItemsPlay.Press("EquipSelectItemDialogContext.MainButtonPressed");

			// The put goes through the server, so the slot fills only after a wait.
			ItemsPlay.Until(() => Equip.Body.Items.Count == 1, "the body slot stayed empty");
			Assert.Equal("ItemChainMail", Equip.Body.Items.GetItem(0).Item.Model.name);
			Assert.True(Equip.Character.Rating > rating, "the hero's rating did not go up");
			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			// On the server the mail must sit in the hero's body slot and be gone from the
			// inventory, with the same rating the screen shows.
			Proto.CharacterItem worn = ServerHero(server).items.Single(i => i.slotId == Equip.Body.Slot.id);
			Assert.Equal("ItemChainMail", worn.item.name);
			Assert.DoesNotContain(server.inventory, i => i.id == worn.item.id);
			Assert.Equal(ServerHero(server).rating, Equip.Character.Rating);

			// The chooser opens on the worn item and offers to take it off.
			ItemsPlay.Tap(Equip.Body.Click);
			// Reopening the chooser preselects the worn item, which turns the main button from Put
			// into Remove.
			ItemsPlay.Until(() => SelectDialog.HasSelected, "the worn item is not selected");
			Assert.Equal("EquipSelectItemDialogRemove", SelectDialog.MainButtonLabel);
			ItemsPlay.Press("EquipSelectItemDialogContext.MainButtonPressed");

			// Taking off restores the starting rating and returns the item to the server inventory
			// under the same id.
			ItemsPlay.Until(() => Equip.Body.Items.Count == 0, "the body slot was not emptied");
			Assert.Equal(rating, Equip.Character.Rating);
			server = ItemsPlay.ServerPlayer(_fixture);
			Assert.DoesNotContain(ServerHero(server).items, i => i.slotId == Equip.Body.Slot.id);
			Assert.Contains(server.inventory, i => i.id == worn.item.id);
		}

		[Fact]
		public void AnItemsCardShowsFromTheChooserAndLeadsBackToIt()
		{
			ItemsPlay.Press("NavBarContext.Equip");
			ItemsPlay.Until(() => Equip.Visible, "the Equip screen did not show");
			ItemsPlay.Tap(Equip.Ring.Click);
			ItemsPlay.Tap(Equip.Ring.Click);
			ItemsPlay.Tap(Listed("ItemCopperRing").Click);
			// Details opens the item card; its main button returns to the chooser with the ring
			// still selected.
			ItemsPlay.Press("EquipSelectItemDialogContext.DetailsButtonPressed");

			ItemInfoDialogModel info = ItemsPlay.Shows<ItemInfoDialogModel>();
			Assert.Equal("ItemCopperRing", info.ViewModel.Context.Item.Item.Model.name);
			Assert.True(info.ViewModel.Context.AttributesVisible);
			ItemsPlay.Press("ItemInfoDialogContext.MainButtonPressed");
			ItemsPlay.Shows<EquipSelectItemDialogModel>();
			Assert.Equal("ItemCopperRing", SelectDialog.Item.Item.Model.name);
		}

		[Fact]
		public void SwitchingHeroesShowsTheOtherHerosSlotsAndStats()
		{
			// A second hero joins, made in the hero creation of a story section that brings one.
			Proto.StorySection section = ContentManager.Instance.Content.Data.storySections.First(s => s.addPlayerCharacters > 0);
			// Class 2 is the class the rules tests call Mage.
			Proto.PlayerCharacterCreate mage = new Proto.PlayerCharacterCreate { classId = 2, gender = Proto.Gender.FEMALE, name = "Mira" };
			ItemsPlay.Call(ServiceManager.Instance.Campaign.CompleteStorySection(section.id, new Proto.CompleteStorySection { character = mage }), p => p);

			ItemsPlay.Press("NavBarContext.Equip");
			ItemsPlay.Until(() => Equip.Visible, "the Equip screen did not show");
			Assert.True(Equip.HasMultipleCharacters);
			string warrior = Equip.Character.FirstName;
			int warriorRating = Equip.Character.Rating;

			ItemsPlay.Press("EquipScreenContext.SelectNextCharacter");
			Assert.Equal("Mira", Equip.Character.FirstName);
			// The new hero wears nothing in the body or right hand, so the sum is zero.
			Assert.Equal(0, Equip.Body.Items.Count + Equip.RightHand.Items.Count);
			Assert.NotEqual(warriorRating, Equip.Character.Rating);
			Assert.False(Equip.CharacterSwitchable);

			// Switching is held back for a moment, then goes round to the first hero.
			Loop.Run(1f);
			// With two heroes, the next after the second goes back to the first, who still holds
			// the iron sword.
			ItemsPlay.Press("EquipScreenContext.SelectNextCharacter");
			Assert.Equal(warrior, Equip.Character.FirstName);
			Assert.Equal("ItemIronSword", Equip.RightHand.Items.GetItem(0).Item.Model.name);
		}

		[Fact]
		public void AnotherPlayersHeroesAreShownReadOnly()
		{
			ItemsPlay.Press("HomeNavContext.SelectArena");
			ItemsPlay.Press("ArenaScreenContext.ShowLeaders");
			LeadersScreenContext leaders = ItemsPlay.Find<LeadersScreenModel>().ViewModel.Context;
			ItemsPlay.Until(() => leaders.TopRanked.Count > 0, "no leaderboard");
			// The first leaderboard entry that is not the local user, so the sheet shows another
			// player's hero.
			AllyContext other = leaders.TopRanked.Items.First(a => a.Ally.playerId != UserManager.Instance.UserId);
			ItemsPlay.Tap(other.View);

			CharacterSelectDialogModel sheet = ItemsPlay.Shows<CharacterSelectDialogModel>();
			CharacterContext hero = sheet.ViewModel.Context.Character;
			Assert.Equal(other.Ally.playerId, hero.Character.Data.playerId);
			Assert.Equal(other.Ally.name, hero.LastName);
			Host.Game.Press("CharacterSelectDialogContext.MainButtonPressed");
			// Closing the sheet leaves no dialog and stays on the leaderboard state.
			Assert.Null(ItemsPlay.Dialog);
			Assert.Equal(UIState.Leaders, UIController.Instance.CurrentState);
		}

		private static SkillsScreenContext Spells
		{
			get { return ItemsPlay.Find<SkillsScreenModel>().ViewModel.Context; }
		}

		/// <summary>The spell of that model, once the screen has revealed it.</summary>
		private static SkillContext Spell(string modelName)
		{
			// Flattens every rarity group's spells; null until the screen has listed the one
			// sought.
			Func<SkillContext> find = () => Spells.SkillSet.Rarities.Items.SelectMany(r => r.Skills.Items).FirstOrDefault(s => s.Model.name == modelName);
			ItemsPlay.Until(() => find() != null, modelName + " is not listed");
			return find();
		}

		[Fact]
		public void ASpellIsUpgradedAndAnotherUnlocked()
		{
			ItemsPlay.Press("NavBarContext.Skills");
			ItemsPlay.Until(() => Spells.Visible && Spells.SkillSet != null, "the Spells screen did not show");
			// Each upgrade and unlock spends one point; these starting counts are checked down to
			// 1 and 0 on screen and on the server.
			Assert.Equal(1, Spells.UnlockPoints);
			Assert.Equal(2, Spells.UpgradePoints);

			// An owned spell: the server's spec of its next level, then the upgrade.
			ItemsPlay.Tap(Spell("ItemShieldBash").Click);
			Assert.Equal(2, Spells.Selected.Item.Item.Level);
			ItemsPlay.Press("SkillsScreenContext.Upgrade");
			ItemInfoDialogModel info = ItemsPlay.Shows<ItemInfoDialogModel>();
			Assert.True(info.ViewModel.Context.Item.Upgraded);
			ItemsPlay.Press("ItemInfoDialogContext.MainButtonPressed");
			Assert.Equal(1, Spells.UpgradePoints);

			// A locked spell: what unlocking gives, then the unlock.
			ItemsPlay.Tap(Spell("ItemWarCry").Click);
			Assert.True(Spells.Selected.Unlockable);
			ItemsPlay.Press("SkillsScreenContext.Unlock");
			Assert.True(ItemsPlay.Shows<ItemInfoDialogModel>().ViewModel.Context.Item.Unlocked);
			Assert.Equal(0, Spells.UnlockPoints);

			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			// The server holds the upgraded spell at level 2 on the hero, while the unlocked spell
			// lands in the inventory.
			Assert.Equal(2, ServerHero(server).items.Single(i => i.item.name == "ItemShieldBash").item.level);
			Assert.Contains(server.inventory, i => i.name == "ItemWarCry");
			Assert.Equal(1, server.currencies.Single(c => c.currency == Proto.Currency.SKILL_UPGRADE).value);
			Assert.Equal(0, server.currencies.Single(c => c.currency == Proto.Currency.SKILL_UNLOCK).value);
		}

		/// <summary>Crafting opens once the first playthrough is done: the player starts the campaign over.</summary>
		private static void UnlockCrafting()
		{
			// Resets to the campaign id read from the PLAYTHROUGH_1_CAMPAIGN_ID constant, with 0
			// when it is absent.
			ItemsPlay.Call(ServiceManager.Instance.Campaign.ResetCampaign(ContentManager.GetIntConstant("PLAYTHROUGH_1_CAMPAIGN_ID", 0)), p => p);
			// Checked on the local player, so the craft screens that follow see the flag.
			Assert.True(PlayerManager.Instance.LocalPlayer.CraftingUnlocked);
		}

		private static UpgradeScreenContext Upgrade
		{
			get { return ItemsPlay.Find<UpgradeScreenModel>().ViewModel.Context; }
		}

		[Fact]
		public void CraftingOpensOnANewPlaythroughAndLeadsToUpgradeAndSalvage()
		{
			UnlockCrafting();
			ItemsPlay.Press("NavBarContext.Craft");
			Assert.Equal(UIState.Craft, UIController.Instance.CurrentState);
			ItemsPlay.Press("CraftScreenContext.SelectUpgrade");
			Assert.Equal(UIState.Upgrade, UIController.Instance.CurrentState);
			ItemsPlay.Press("UpgradeScreenContext.SelectSalvage");
			Assert.Equal(UIState.Salvage, UIController.Instance.CurrentState);
			ItemsPlay.Press("SalvageScreenContext.Back");
			Assert.Equal(UIState.Craft, UIController.Instance.CurrentState);
		}

		[Fact]
		public void AnItemIsUpgradedWithSubstancesAndGold()
		{
			UnlockCrafting();
			ChooseOnCraftTab("Upgrade", "ItemChainMail");
			// The spec arrives from the server; Result is the item as it would be after the
			// upgrade, one level up.
			ItemsPlay.Until(() => Upgrade.HasSpec, "no upgrade spec");
			Assert.True(Upgrade.CanUpgrade);
			Assert.Equal(2, Upgrade.Result.Item.Level);

			Host.Game.Press("UpgradeScreenContext.Upgrade");
			// The upgrade waits on the server, so this wait gets 30f rather than the default.
			ItemsPlay.Until(() => ItemsPlay.Dialog is ItemInfoDialogModel, "the upgraded item was not shown", 30f);
			Assert.True(((ItemInfoDialogModel)ItemsPlay.Dialog).ViewModel.Context.Item.Upgraded);
			ItemsPlay.Press("ItemInfoDialogContext.MainButtonPressed");
			// After the card closes the screen asks for the next level's spec, so the item it
			// holds is now level 2.
			ItemsPlay.Until(() => Upgrade.HasSpec && Upgrade.Item.Item.Level == 2, "the screen did not move on to the next level");

			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Proto.Item mail = server.inventory.Single(i => i.name == "ItemChainMail");
			Assert.Equal(2, mail.level);
			Assert.Equal(1, mail.craftCount);
			// 500 starting gold less 40 for the first upgrade; below, 6 essences less the 2 it
			// used.
			Assert.Equal(500 - 40, ItemsPlay.Balance(server, Proto.Currency.SOFT));
			Assert.Equal(6 - 2, server.inventory.Single(i => i.name == "ItemMetalEssence").quantity);
		}

		[Fact]
		public void AnUpgradeIsRefusedWhenThePlayerCantAffordIt()
		{
			UnlockCrafting();
			// The player spends 400 gold on chests and has the mail upgraded once (40): 60 left, where the next level costs 80.
			Item mail = PlayerManager.Instance.LocalPlayer.Items.Single(i => i.Model.name == "ItemChainMail");
			PlayerProduct chest = PlayerManager.Instance.LocalPlayer.Products.Single(p => p.Name == "ProductHeroChest");
			for (int i = 0; i < 2; i++)
				ItemsPlay.Call(ServiceManager.Instance.Item.PurchasePack(chest.Id, chest.PreferredPrice.currency), r => r.playerOrPatch);
			// The one upgrade takes the mail to level 2, the level the server must still show
			// after the refusal.
			ItemsPlay.Call(ServiceManager.Instance.Craft.Craft(mail.Id), p => p);

			// The mail's upgrade, from its hero's chooser.
			ItemsPlay.Press("NavBarContext.Equip");
			ItemsPlay.Tap(Equip.Body.Click);
			ItemsPlay.Tap(Equip.Body.Click);
			// Chosen by id so the chooser offers this exact mail's upgrade.
			ItemsPlay.Tap(Listed(mail.Id).Click);
			ItemsPlay.Press("EquipSelectItemDialogContext.Upgrade");
			Assert.Equal(UIState.Upgrade, UIController.Instance.CurrentState);
			ItemsPlay.Until(() => Upgrade.HasSpec, "no upgrade spec");
			Assert.Equal(mail.Id, Upgrade.Item.Item.Id);
			Assert.Equal(80, Upgrade.Price.Cost);
			// Pressing anyway shows the can't-afford alert and no upgrade starts; the server keeps
			// level 2 and 60 gold.
			Assert.True(Upgrade.NeedMoney);
			ItemsPlay.Press("UpgradeScreenContext.Upgrade");
			Assert.Equal("UpgradeCantAffordDialogTitle", ItemsPlay.Shows<AlertDialogModel>().ViewModel.context.Title);
			Assert.False(Upgrade.Upgrading);

			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Assert.Equal(2, server.inventory.Single(i => i.id == mail.Id).level);
			Assert.Equal(60, ItemsPlay.Balance(server, Proto.Currency.SOFT));
		}

		private static SalvageScreenContext Salvage
		{
			get { return ItemsPlay.Find<SalvageScreenModel>().ViewModel.Context; }
		}

		[Fact]
		public void ASalvageThePlayerCantAffordAsksForMoney()
		{
			UnlockCrafting();
			// All 500 gold spent: a chest opened twice (380), the mail upgraded twice (40, 80).
			Item mail = PlayerManager.Instance.LocalPlayer.Items.Single(i => i.Model.name == "ItemChainMail");
			PlayerProduct chest = PlayerManager.Instance.LocalPlayer.Products.Single(p => p.Name == "ProductHeroChest");
			ItemsPlay.Call(ServiceManager.Instance.Item.PurchasePack(chest.Id, chest.PreferredPrice.currency, 1), r => r.playerOrPatch);
			for (int i = 0; i < 2; i++)
				ItemsPlay.Call(ServiceManager.Instance.Craft.Craft(mail.Id), p => p);
			// Zero gold is confirmed on the server before salvaging, so any salvage cost is out of
			// reach.
			Assert.Equal(0, ItemsPlay.Balance(ItemsPlay.ServerPlayer(_fixture), Proto.Currency.SOFT));

			ChooseOnCraftTab("Salvage", "ItemCopperRing");
			ItemsPlay.Until(() => Salvage.HasCost, "no salvage cost");
			Assert.True(Salvage.NeedMoney);

			ItemsPlay.Press("SalvageScreenContext.Salvage");
			Assert.Equal("SalvageCantAffordDialogTitle", ItemsPlay.Shows<AlertDialogModel>().ViewModel.context.Title);
			// The refused salvage leaves the ring in the server inventory.
			Assert.Contains(ItemsPlay.ServerPlayer(_fixture).inventory, i => i.name == "ItemCopperRing");
		}

		[Fact]
		public void AnItemIsSalvagedIntoEssences()
		{
			UnlockCrafting();
			ChooseOnCraftTab("Salvage", "ItemCopperRing");
			ItemsPlay.Until(() => Salvage.HasCost, "no salvage cost");

			ItemsPlay.Press("SalvageScreenContext.Salvage");
			// Salvage also waits on the server, hence the 30f wait.
			ItemsPlay.Until(() => Salvage.HasResult, "no salvage result", 30f);
			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Assert.DoesNotContain(server.inventory, i => i.name == "ItemCopperRing");
			Assert.Contains(server.inventory, i => i.name == "ItemLightEssence");
			// The ring becomes light essence and the 500 starting gold pays a salvage cost of 10.
			Assert.Equal(500 - 10, ItemsPlay.Balance(server, Proto.Currency.SOFT));
		}
	}
}
