using System;
using System.Collections.Generic;
using System.Linq;
using Dungeons;
using Foundation;
using Proto;
using Service;
using UI;
using UnityEngine;
using UnityStubs;
using Xunit;
using CharacterItem = Proto.CharacterItem;
using DungeonCharacter = Dungeons.DungeonCharacter;

namespace Game.Tests
{
	/// <summary>
	/// The dungeon fight from the program's start through the host: entering, the rooms and their
	/// loot, match-3 turns by swipe and by auto-play, tags, spells, QTEs, potions, the enemy's AI,
	/// pause, forfeit, victory and defeat, against the stand-in server.
	/// </summary>
	[Collection("StandInServer")]
	public class DungeonTests : AtHomeTests
	{
		private const int OldCrypt = 101, GoblinCamp = 102, Campaign = 1;
		private const int FirstRoom = 11, SecondRoom = 12;

		public DungeonTests(StandInServerFixture fixture) : base(fixture)
		{
		}

		private static DungeonManager Manager
		{
			get { return DungeonManager.Instance; }
		}

		private static DungeonContext Hud
		{
			get { return ItemsPlay.Find<DungeonViewModel>().Context; }
		}

		private static DungeonCharacterSimulator Hero
		{
			get { return Manager.LeftPlayer.ActiveCharacter.Simulator; }
		}

		private static DungeonCharacterSimulator Enemy
		{
			get { return Manager.RightPlayer.ActiveCharacter.Simulator; }
		}

		private static UIState State
		{
			get { return UIController.Instance.CurrentState; }
		}

		private static T Complete<T>(Task<T> task)
		{
			ItemsPlay.Until(() => task.IsCompleted, "the request did not complete");
			Assert.True(task.IsSuccess, task.IsFaulted ? task.Exception.Message : null);
			return task.Result;
		}

		/// <summary>Enters the dungeon as the map does (the campaign service, then the dungeon scene) and waits for the first fight.</summary>
		private static void EnterDungeon(int locationId = OldCrypt, string allyPlayerId = null)
		{
			Complete(PlayerManager.Instance.UpdatePlayer(Complete(ServiceManager.Instance.Campaign.EnterDungeon(
				new PlayerEnterDungeon { locationId = locationId, campaignId = Campaign, allyPlayerId = allyPlayerId }, false))));
			SceneManager.Instance.Play(locationId, false);
			WaitForCombat();
		}

		/// <summary>True while the room's fight is on and its enemy still lives.</summary>
		private static bool Fighting
		{
			get { return DungeonManager.HasExistingInstance && Manager.InCombat && Manager.RightPlayer.IsAlive; }
		}

		private static void WaitForCombat()
		{
			ItemsPlay.Until(() => Fighting, "no fight began", 60f);
		}

		/// <summary>A possible match of the left player's board, of the first of those elements there is one of (waiting for the board to settle).</summary>
		private static PossibleMatch AnyMatch(params Element[] elements)
		{
			BoardManager board = Manager.LeftPlayer.BoardManager;
			List<PossibleMatch> matches = null;
			ItemsPlay.Until(() => (matches = MatchUtil.FindMatches(board.Layout.Simulator, board.Rules.Simulator)).Count > 0, "the board has no match");
			// Chains before loops, and chains whose third slot is not beside the first before the
			// others: the finger draws from the first slot to the third and passes the second.
			matches = matches.OrderBy(m => m.IsLoop).ThenBy(m => m.Slots[0].Neighbours.Contains(m.Slots[2])).ToList();
			return elements.Select(e => matches.FirstOrDefault(m => m.Slots[0].Piece.Type == e)).FirstOrDefault(m => m != null) ?? matches.First();
		}

		/// <summary>The screen point of a slot's middle, as the board's camera shows it.</summary>
		private static Vector3 ScreenPoint(SlotState state)
		{
			Slot slot = Manager.LeftPlayer.BoardManager.Layout.SlotDictionary[state];
			SphereCollider collider = slot.GetComponent<SphereCollider>();
			return GameObject.Find("BoardCamera").GetComponent<Camera>().WorldToScreenPoint(slot.transform.TransformPoint(collider.center));
		}

		/// <summary>A finger over the first three slots of the match, from the first to the third (the one between joins the chain as the finger passes it).</summary>
		private static void Swipe(PossibleMatch match)
		{
			Vector3 from = ScreenPoint(match.Slots[0]);
			Vector3 to = ScreenPoint(match.Slots[2]);
			Host.Game.Execute(FormattableString.Invariant($"swipe {from.x} {from.y} {to.x} {to.y}"));
		}

		/// <summary>Swipes matches until the fight in this room ends.</summary>
		private static void FightRoom()
		{
			for (int i = 0; i < 100 && Manager.InCombat; i++)
			{
				Loop.RunUntil(() => !Manager.LeftPlayer.BoardManager.IsMatching, 5f);
				if (Manager.InCombat)
					Swipe(AnyMatch());
			}
			Assert.False(Manager.InCombat, "the fight did not end");
		}

		[Fact]
		public void EnteringFromTheMapLoadsTheDungeonAndItsFirstFight()
		{
			ItemsPlay.Press("NavBarContext.Map");
			ItemsPlay.Until(() => MapScreenModel.Instance.ViewModel.Context.RegionVisible && !MapScreenModel.Instance.ViewModel.Context.LoadingRegion, "the map did not open");
			ItemsPlay.Tap(MapScreenModel.Instance.ViewModel.Context.Region.Locations.Items.First(l => l.Location.Id == OldCrypt).Open);
			ItemsPlay.Until(() => ItemsPlay.Dialog is LocationInfoDialogModel, "the dungeon's info did not show");
			ItemsPlay.Press("LocationInfoDialogContext.MainButtonPressed");
			ItemsPlay.Until(() => ItemsPlay.Dialog is LocationEnterDialogModel, "the enter dialog did not show");
			ItemsPlay.Press("LocationEnterDialogContext.MainButtonPressed");
			WaitForCombat();

			Assert.Equal(SceneManager.DungeonLevel, Application.loadedLevelName);
			Assert.Equal(UIState.Dungeon, State);
			Assert.Equal("LocationOldCrypt", Hud.Name);
			Assert.Equal(FirstRoom, Manager.Dungeon.Room.Model.Id);
			Assert.Equal("skeleton", Enemy.Model.Data.Data.id);
			Assert.Equal(PlayerManager.Instance.LocalPlayer.Data.partyCharacterIds[0], Hero.Model.Data.Data.id);
			Assert.True(Manager.LeftPlayer.BoardManager.Simulator.Enabled);
			Proto.DungeonState server = ItemsPlay.ServerPlayer(_fixture).dungeon;
			Assert.Equal(OldCrypt, server.locationId);
			Assert.Equal(server.player.board.slots.Count, Manager.LeftPlayer.BoardManager.Layout.SlotDictionary.Count);
		}

		[Fact]
		public void ASwipeOverLikePiecesMatchesThemAndTheHeroStrikes()
		{
			EnterDungeon();
			BoardLayoutSimulator layout = Manager.LeftPlayer.BoardManager.Layout.Simulator;
			PieceState[,] before = new PieceState[layout.Rows, layout.Columns];
			foreach (SlotState slot in layout.Slots.SelectMany(row => row))
				before[slot.Index.i, slot.Index.j] = slot.Piece;
			Fixed health = Enemy.Health;

			Swipe(AnyMatch());
			ItemsPlay.Until(() => Enemy.Health < health, "the hero did not strike");
			ItemsPlay.Until(() => !Manager.LeftPlayer.BoardManager.IsMatching, "the match did not end");

			// The chain the finger drew went to the turns as the player's command; its pieces left the board.
			SimulationCommand command = Manager.Simulator.Turns.GetPlayerCommands(Manager.LeftPlayer.Id).Single();
			Assert.Equal(SimulationCommand.Type.MATCH, command.type);
			Assert.True(command.match.slotIndexes.Count >= 3);
			Assert.Single(command.match.slotIndexes.Select(i => before[i.i, i.j].Type).Distinct());
			Assert.True(command.match.slotIndexes.All(i => before[i.i, i.j].Slot == null), "a matched piece is still on the board");
			Assert.True(layout.Slots.SelectMany(row => row).All(s => !s.Active || s.Piece != null), "the board was not refilled");
		}

		[Fact]
		public void ClearingARoomWalksOnToTheNextWithTheRoomsLoot()
		{
			EnterDungeon();
			int rightPlayerHandlers = Handlers(Manager, "RightPlayerChangedEvent");
			FightRoom();
			ItemsPlay.Until(() => Manager.Dungeon.Room.Model.Id == SecondRoom, "the party did not walk on", 30f);

			Proto.DungeonRoomLoot loot = Manager.State.Data.roomLoot.First(l => l.roomId == FirstRoom);
			Assert.Equal(loot.loot.Count, Manager.Rewards.Count);
			int gold = loot.loot.Where(r => r.type == PlayerReward.Type.CURRENCY).Sum(r => r.currency.value);
			ItemsPlay.Until(() => Hud.Rewards.Gold == gold && Hud.Rewards.Items.Count == loot.loot.Count(r => r.type == PlayerReward.Type.ITEM), "the room's loot was not shown");
			WaitForCombat();
			Assert.Equal("skeleton", Enemy.Model.Data.Data.id);
			// The last room's enemy's spell slots no longer listen for the next enemy.
			Assert.Equal(rightPlayerHandlers, Handlers(Manager, "RightPlayerChangedEvent"));
		}

		/// <summary>Auto-play (turned on, if it is off) to the victory screen.</summary>
		private static VictoryContext PlayToVictory()
		{
			if (!Manager.LeftPlayer.BoardManager.SwipeMatcher.AutoMode)
				Host.Game.Press("DungeonContext.ToggleAuto");
			ItemsPlay.Until(() => State == UIState.Victory, "no victory", 300f);
			ItemsPlay.Until(() => Manager.DungeonResult != null, "the victory was not reported");
			return ItemsPlay.Find<VictoryViewModel>().Context;
		}

		[Fact]
		public void AutoPlayClearsTheDungeonAndTheVictoryRevealsTheRewards()
		{
			EnterDungeon();
			Host.Game.Press("DungeonContext.ToggleAuto");
			Assert.Equal(1, Hud.AutoMatchState);
			Assert.True(Manager.LeftPlayer.BoardManager.SwipeMatcher.AutoMode);
			VictoryContext victory = PlayToVictory();

			PlayerDungeonResult result = Manager.DungeonResult;
			Assert.True(victory.Completion1);
			Assert.Equal(result.bonusGold, victory.BonusGold);
			// The rewards of every room show one by one: the gold adds up, then each item turns up.
			ItemsPlay.Until(() => victory.Rewards.Items.Count == result.rewards.Count(r => r.type == PlayerReward.Type.ITEM), "the reward items were not revealed");
			ItemsPlay.Until(() => victory.Rewards.Gold == result.rewards.Where(r => r.type == PlayerReward.Type.CURRENCY && r.currency.currency == Currency.SOFT).Sum(r => r.currency.value), "the gold was not counted");
			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Assert.Null(server.dungeon);
			Assert.Equal(result.xp, server.xp);
			Assert.True(server.map.locations.First(l => l.mapLocation == OldCrypt).completed);
			Assert.True(server.map.locations.First(l => l.mapLocation == GoblinCamp).unlocked);
		}

		[Fact]
		public void AVictoryThatLevelsUpShowsTheNewLevelAndGoesOnToTheSpells()
		{
			// A first win of the crypt brings the player close to level 2.
			CampaignService campaign = ServiceManager.Instance.Campaign;
			Complete(campaign.EnterDungeon(new PlayerEnterDungeon { locationId = OldCrypt, campaignId = Campaign }, false));
			int dungeonId = ContentManager.Instance.Content.DungeonLocations[OldCrypt].dungeonId;
			Complete(PlayerManager.Instance.UpdatePlayer(Complete(campaign.BatchDungeonVictory(dungeonId, true, 60, new CompleteDungeonParams())).playerOrPatch));
			EnterDungeon();
			PlayToVictory();
			Assert.Equal(2, Manager.DungeonResult.newLevel);

			ItemsPlay.Press("VictoryContext.Continue");
			ItemsPlay.Until(() => State == UIState.LevelUp, "no level-up screen");
			LevelUpContext levelUp = ItemsPlay.Find<LevelUpViewModel>().Context;
			Assert.Equal(2, levelUp.Level);
			Assert.Equal(2, PlayerManager.Instance.LocalPlayer.Data.level);
			// The level raised the hero's power and vigor: each gain pops up in the hero's list.
			NotificationController gains = ItemsPlay.Find<LevelUpModel>().Attributes1;
			ItemsPlay.Until(() => gains.GetComponentsInChildren<Notification>().Count(n => n.Text.EndsWith("AttributeFormatIncrement")) == 2, "the stat gains did not show");

			ItemsPlay.Press("LevelUpContext.Continue");
			ItemsPlay.Until(() => State == UIState.Spells, "the spells screen did not open");
			Assert.Equal(2, ItemsPlay.ServerPlayer(_fixture).level);
		}

		[Fact]
		public void PauseStopsTheFightAndResumeCountsDownBackIntoIt()
		{
			EnterDungeon();
			Host.Game.Press("DungeonContext.Pause");
			Assert.True(ItemsPlay.Dialog is PausedDialogModel);
			Assert.True(UIController.Instance.IsPaused);
			Assert.Equal(0f, Time.timeScale);
			int time = Manager.Simulator.TimeSeconds;
			Host.Game.Run(5f);
			Assert.Equal(time, Manager.Simulator.TimeSeconds);

			Host.Game.Press("PausedDialogContext.Resume");
			Assert.Equal(UIState.Countdown, State);
			CountdownContext countdown = ItemsPlay.Find<CountdownViewModel>().Context;
			Assert.Equal(3, countdown.Count);
			Assert.Equal(0f, Time.timeScale);
			ItemsPlay.Until(() => State == UIState.Dungeon, "the countdown did not end");
			Assert.Equal(1f, Time.timeScale);
			Assert.False(UIController.Instance.IsPaused);
			ItemsPlay.Until(() => Manager.Simulator.TimeSeconds > time, "the fight did not go on");
		}

		/// <summary>How many handlers the object's event holds.</summary>
		private static int Handlers(object source, string eventName)
		{
			Delegate handlers = (Delegate)source.GetType().GetField(eventName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(source);
			return handlers == null ? 0 : handlers.GetInvocationList().Length;
		}

		[Fact]
		public void ExitingFromThePauseForfeitsTheRunAndGoesHome()
		{
			int unseenHandlers = Handlers(PlayerManager.Instance, "PlayerUnseenChangeEvent");
			int characterHandlers = Handlers(CharacterManager.Instance, "Changed");
			EnterDungeon();
			Host.Game.Press("DungeonContext.Pause");
			Host.Game.Press("PausedDialogContext.Exit");
			Assert.Equal("PausedDialogConfirmExitTitle", ((AlertDialogModel)ItemsPlay.Dialog).ViewModel.context.Title);

			Host.Game.Press("AlertDialogContext.RightButtonPressed");
			ItemsPlay.Until(() => Application.loadedLevelName == SceneManager.HomeLevel && State == UIState.Home, "the run did not end at Home", 30f);
			Assert.Equal(1f, Time.timeScale);
			Assert.Null(ItemsPlay.ServerPlayer(_fixture).dungeon);
			Assert.Null(PlayerManager.Instance.LocalPlayer.Data.dungeon);
			// The screens of the scenes left behind no longer listen to the player's managers.
			Assert.Equal(unseenHandlers, Handlers(PlayerManager.Instance, "PlayerUnseenChangeEvent"));
			Assert.Equal(characterHandlers, Handlers(CharacterManager.Instance, "Changed"));
		}

		private static int Balance(Proto.Player player, Currency currency)
		{
			return player.currencies.Where(c => c.currency == currency).Sum(c => c.value);
		}

		/// <summary>The player plays no more: the enemy fights on alone until the party is dead and the defeat screen shows.</summary>
		private static DefeatContext LoseTheFight()
		{
			ItemsPlay.Until(() => State == UIState.Defeat, "the party did not fall", 600f);
			Assert.True(Manager.LeftPlayer.IsDead);
			Assert.False(Manager.Started);
			return ItemsPlay.Find<DefeatViewModel>().Context;
		}

		[Fact]
		public void WhenThePartyFallsReviveBringsItBackIntoTheFight()
		{
			EnterDungeon();
			int emeralds = Balance(ItemsPlay.ServerPlayer(_fixture), Currency.HARD);
			DefeatContext defeat = LoseTheFight();
			Assert.Equal(5, defeat.ReviveCost);

			Host.Game.Press("DefeatContext.Revive");
			ItemsPlay.Until(() => State == UIState.Dungeon && Manager.InCombat, "the fight did not go on");
			Assert.Equal(Hero.Model.Hp, Hero.Health);
			Assert.True(Manager.Started);
			Assert.Equal(emeralds - 5, Balance(ItemsPlay.ServerPlayer(_fixture), Currency.HARD));
		}

		[Fact]
		public void AutoPlaySwitchedOffMidChainStillLetsThePartyFall()
		{
			EnterDungeon();
			SwipeMatcher matcher = Manager.LeftPlayer.BoardManager.SwipeMatcher;
			Host.Game.Press("DungeonContext.ToggleAuto");
			// Auto-play draws a chain link by link; it is switched off with a chain begun.
			ItemsPlay.Until(() => matcher.IsMatching, "auto-play began no chain");
			Host.Game.Press("DungeonContext.ToggleAuto");
			Assert.False(matcher.AutoMode);

			ItemsPlay.Until(() => !matcher.IsMatching, "the cancelled chain held the board");
			LoseTheFight();
		}

		[Fact]
		public void RetreatingKeepsTheLootOfTheRoomsWon()
		{
			EnterDungeon();
			Proto.Player before = ItemsPlay.ServerPlayer(_fixture);
			FightRoom();
			WaitForCombat();
			int gold = Manager.State.Data.roomLoot.First(l => l.roomId == FirstRoom).loot.Where(r => r.type == PlayerReward.Type.CURRENCY && r.currency.currency == Currency.SOFT).Sum(r => r.currency.value);
			LoseTheFight();

			Host.Game.Press("DefeatContext.Retreat");
			ItemsPlay.Until(() => Application.loadedLevelName == SceneManager.HomeLevel && State == UIState.Map, "the retreat did not lead to the map", 30f);
			Proto.Player after = ItemsPlay.ServerPlayer(_fixture);
			Assert.Null(after.dungeon);
			Assert.Equal(Balance(before, Currency.HARD) - 2, Balance(after, Currency.HARD));
			Assert.Equal(Balance(before, Currency.SOFT) + gold, Balance(after, Currency.SOFT));
			Assert.False(after.map.locations.First(l => l.mapLocation == OldCrypt).completed);
		}

		[Fact]
		public void RetryEntersTheDungeonAgain()
		{
			EnterDungeon();
			int energy = Balance(ItemsPlay.ServerPlayer(_fixture), Currency.ENERGY);
			LoseTheFight();

			Host.Game.Press("DefeatContext.Retry");
			WaitForCombat();
			Assert.Equal(FirstRoom, Manager.Dungeon.Room.Model.Id);
			Assert.Equal(Hero.Model.Hp, Hero.Health);
			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Assert.Equal(OldCrypt, server.dungeon.locationId);
			Assert.Equal(energy - 2, Balance(server, Currency.ENERGY));
		}

		[Fact]
		public void ATapAboveTheBoardTagsInTheOtherHero()
		{
			// A suggested ally's hero joins the party as its second member.
			Ally ally = PlayerManager.Instance.LocalPlayer.Data.allies.First(a => a.status == Ally.Status.SUGGESTED);
			EnterDungeon(OldCrypt, ally.playerId);
			DungeonCharacter first = Manager.LeftPlayer.ActiveCharacter;
			DungeonCharacter second = Manager.LeftPlayer.InactiveCharacter;
			Assert.True(Hud.HasSecondCharacterLeft);

			int taps = 0;
			TouchInput.Instance.TouchEvent += (action, position) => taps += action == TouchAction.Tap ? 1 : 0;
			Host.Game.Execute("touch 320 800");
			ItemsPlay.Until(() => Manager.LeftPlayer.ActiveCharacter == second, "the other hero was not tagged in");
			// One tap is told once.
			Assert.Equal(1, taps);
			Assert.Same(first, Manager.LeftPlayer.InactiveCharacter);
			Assert.Equal(second.Model.Data.FirstName, Hud.ActiveCharacterLeft.Name);
			Assert.Equal(SimulationCommand.Type.TAG, Manager.Simulator.Turns.GetPlayerCommands(Manager.LeftPlayer.Id).Single().type);

			// A tap on the board below takes no tag.
			Host.Game.Execute("touch 320 200");
			Host.Game.Run(2f);
			Assert.Same(second, Manager.LeftPlayer.ActiveCharacter);
		}

		/// <summary>
		/// Swipes metal matches (the warrior's bash is a metal spell) until the spell's container is
		/// full, else air (the defence pieces strike no blow), fighting on from room to room.
		/// </summary>
		private static SkillContainerContext ChargeTheSpell()
		{
			SkillContainerContext spell = Hud.ActiveCharacterLeft.SkillContainers.Items[0];
			for (int i = 0; i < 60 && !spell.Full; i++)
			{
				Loop.RunUntil(() => !Manager.LeftPlayer.BoardManager.IsMatching, 5f);
				if (!Fighting)
					WaitForCombat();
				Swipe(AnyMatch(Element.METAL, Element.AIR));
			}
			ItemsPlay.Until(() => spell.Full, "the spell did not fill");
			// The strikes of the last matches land first.
			ItemsPlay.Until(() => !Hero.SkillQueue.HasPending && !Hero.IsUsingSkill, "the hero's strikes did not end");
			WaitForCombat();
			return spell;
		}

		/// <summary>
		/// Taps the spell and waits for its QTE (a tap anywhere) to show on the board; the list gets
		/// the outcome of each hit the spell lands on the enemy.
		/// </summary>
		private static List<AttackResultType> CastTheSpell(SkillContainerContext spell)
		{
			List<AttackResultType> hits = new List<AttackResultType>();
			Enemy.AttackedEvent += (result, damage, element, type) =>
			{
				if (type == Proto.Skill.Type.SPELL)
					hits.Add(result.Type);
			};
			ItemsPlay.Tap(spell.UseSkill);
			ItemsPlay.Until(() => Hero.SpellsUsed == 1, "the spell was not cast");
			ItemsPlay.Until(() => ItemsPlay.Find<QTENotification>() != null, "the spell's QTE did not show");
			return hits;
		}

		[Fact]
		public void AFullSpellCastsAndAnsweringItsQTEMakesItHit()
		{
			EnterDungeon();
			Assert.Equal("ItemShieldBash", Manager.LeftPlayer.ActiveCharacter.Skills.Containers[0].Name);
			Host.Game.Press("SkillContainerContext.UseSkill");
			Assert.True(Hud.ActiveCharacterLeft.SkillContainers.Items[0].UseFailed);
			Assert.Equal(0, Hero.SpellsUsed);

			SkillContainerContext spell = ChargeTheSpell();
			List<AttackResultType> hits = CastTheSpell(spell);
			Assert.False(spell.Full);
			Assert.Empty(hits);

			Host.Game.Execute("touch 320 560");
			ItemsPlay.Until(() => hits.Count > 0, "the spell did not land");
			Assert.True(hits.All(h => h == AttackResultType.Hit || h == AttackResultType.Critical));
			Assert.Null(ItemsPlay.Find<QTENotification>());
			var commands = Manager.Simulator.Turns.GetPlayerCommands(Manager.LeftPlayer.Id);
			Assert.Contains(commands, c => c.type == SimulationCommand.Type.USE_SKILL);
			Assert.Contains(commands, c => c.type == SimulationCommand.Type.QTE);
		}

		[Fact]
		public void ASpellWhoseQTEIsLeftUnansweredMisses()
		{
			EnterDungeon();
			List<AttackResultType> hits = CastTheSpell(ChargeTheSpell());

			ItemsPlay.Until(() => hits.Count > 0, "the spell did not land");
			Assert.True(hits.All(h => h == AttackResultType.Miss));
			Assert.DoesNotContain(Manager.Simulator.Turns.GetPlayerCommands(Manager.LeftPlayer.Id), c => c.type == SimulationCommand.Type.QTE);
		}

		[Fact]
		public void ThePotionHealsTheWoundedHeroAndEachDrinkTakesOne()
		{
			EnterDungeon();
			PotionContext potion = Hud.Potions.Items[0];
			Assert.Equal(3, potion.Quantity);

			ItemsPlay.Until(() => Hero.Health < Hero.Model.Hp, "the enemy did not hurt the hero", 120f);
			Fixed health = Hero.Health;
			Host.Game.Press("PotionContext.Click");
			// Each drink takes one from the slot.
			ItemsPlay.Until(() => potion.Quantity == 2, "the potion was not drunk");
			ItemsPlay.Until(() => Hero.Health > health, "the potion did not heal");
			Assert.Equal(SimulationCommand.Type.CONSUME_ITEM, Manager.Simulator.Turns.GetPlayerCommands(Manager.LeftPlayer.Id).Single().type);
			Host.Game.Press("PotionContext.Click");
			ItemsPlay.Until(() => potion.Quantity == 1, "the second potion was not drunk");
			Host.Game.Press("PotionContext.Click");
			ItemsPlay.Until(() => potion.Quantity == 0, "the last potion was not drunk");
			Assert.False(potion.UseFailed);
			Host.Game.Press("PotionContext.Click");
			Assert.True(potion.UseFailed);

			// The rooms' commands go to the server with the victory, and it takes the potions drunk out of the slot.
			PlayToVictory();
			int looted = Manager.DungeonResult.rewards.Where(r => r.type == PlayerReward.Type.ITEM && r.item.modelId == potion.Item.Model.id).Sum(r => r.item.quantity);
			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Assert.DoesNotContain(server.equipped, p => p.item.modelId == potion.Item.Model.id);
			Assert.Equal(looted, server.inventory.Where(i => i.modelId == potion.Item.Model.id).Sum(i => i.quantity));
		}

		[Fact]
		public void TheEnemyFightsOnItsOwnWithItsSkill()
		{
			EnterDungeon();
			// A monster's AI is its character's own (skill groups, defence); a side of heroes has none.
			Assert.NotNull(Enemy.AI);
			Assert.Null(Hero.AI);

			ItemsPlay.Until(() => Enemy.SpellsUsed > 0, "the enemy used no skill", 120f);
			ItemsPlay.Until(() => Hero.Health < Hero.Model.Hp, "the enemy did not hurt the hero", 30f);
			Assert.Empty(Manager.Simulator.Turns.GetPlayerCommands(Manager.LeftPlayer.Id));
		}
	}

	/// <summary>
	/// The combat rules, run headless through the fight's own simulators (a dungeon, a side of
	/// heroes and one of monsters, wired as the dungeon scene wires them) on the content the
	/// start loaded, with the characters' numbers set by hand.
	/// </summary>
	[Collection("StandInServer")]
	public class CombatRulesTests : AtHomeTests
	{
		private const int FrostShard = 5102, Fireball = 5101;

		private readonly Proto.Content _content;

		public CombatRulesTests(StandInServerFixture fixture) : base(fixture)
		{
			_content = ProtoBuf.Serializer.DeepClone(ContentManager.Instance.Content.Data);
			// Spells hit for a fixed 40 here.
			foreach (Proto.ItemModel spell in _content.items.Where(m => m.id == FrostShard || m.id == Fireball))
				foreach (SkillActionValueLevel level in spell.skill.phases[0].actions[0].instantAction.value)
					level.value = new Int32Range { min = 40, max = 40 };
		}

		/// <summary>A fight of heroes against a monster: 50 ticks of 20 ms a second, from a fixed seed.</summary>
		private sealed class Fight
		{
			public readonly DungeonSimulator Dungeon;
			public readonly DungeonPlayerSimulator Heroes, Monsters;

			public Fight(Proto.Content proto, Proto.Character monster, params Proto.Character[] heroes)
			{
				Service.Content content = new Service.Content(proto);
				Dungeon = new DungeonSimulator(1, 2000, false);
				Dungeon.SetTickDuration(20);
				Heroes = Side(content, "heroes", heroes, false);
				Monsters = Side(content, "monsters", new[] { monster }, true);
				Dungeon.Turns.Offline = true;
				Dungeon.Turns.Begin(0, 20);
				Dungeon.StartCombat();
			}

			public DungeonCharacterSimulator Hero { get { return Heroes.ActiveCharacter; } }
			public DungeonCharacterSimulator Monster { get { return Monsters.ActiveCharacter; } }

			private DungeonPlayerSimulator Side(Service.Content content, string id, Proto.Character[] characters, bool enemy)
			{
				Proto.DungeonPlayer data = new Proto.DungeonPlayer { playerId = id, party = new CharacterParty() };
				foreach (Proto.Character character in characters)
				{
					CharacterPartyMember member = new CharacterPartyMember { character = character, dungeonCharacter = new Proto.DungeonCharacter() };
					foreach (CharacterItem item in character.items)
						member.dungeonCharacter.skillContainers.Add(new Proto.SkillContainerState());
					data.party.members.Add(member);
				}
				DungeonPlayerSimulator side = new DungeonPlayerSimulator(Dungeon.GetRandomSeed(), data, PlayerManager.Instance.LocalPlayer, content, enemy, false);
				Dungeon.AddPlayerSimulator(side);
				foreach (CharacterPartyMember member in data.party.members)
				{
					DungeonCharacterSimulator character = new DungeonCharacterSimulator(side.GetRandomSeed(), new DungeonCharacterModel(new Service.Character(member.character, content), content, false), member);
					side.RegisterCharacter(character);
					character.Initialize();
				}
				Dungeon.Turns.RegisterLocalPlayer(id);
				return side;
			}

			public void Run(float seconds)
			{
				for (int tick = 0; tick < seconds * 50; tick++)
					Dungeon.Update();
			}

			/// <summary>The hero strikes as for a match of that many pieces, and the strike lands.</summary>
			public void Strike(int pieces)
			{
				Hero.AddBoardPoints(pieces, new Dictionary<Element, int>());
				Run(4f);
			}

			/// <summary>The hero's spell fills and is cast, and its phase plays out.</summary>
			public void Cast(int spell)
			{
				Hero.SpellContainers.States[spell].Charge = int.MaxValue;
				Heroes.UseSkill(spell);
				Run(1.5f);
			}
		}

		/// <summary>A character of the content's skeleton with these numbers: no chance to dodge or strike critically, the spells in its skill slots.</summary>
		private Proto.Character Character(string id, Element affinity, double hp, double damage, double defense, double armor, params int[] spells)
		{
			Proto.Character character = ProtoBuf.Serializer.DeepClone(_content.enemies.First(e => e.id == "skeleton"));
			character.id = id;
			character.affinity = affinity;
			character.items.Clear();
			for (int i = 0; i < spells.Length; i++)
				character.items.Add(new CharacterItem { item = new Proto.Item { id = id + "-spell" + i, modelId = spells[i], level = 1, quantity = 1 }, slotId = 12 + i });
			foreach (Proto.CharacterAttribute attribute in character.attributes)
			{
				switch (attribute.type)
				{
					case Proto.Attribute.HP: attribute.value = hp; break;
					case Proto.Attribute.DAMAGE: attribute.value = damage; break;
					case Proto.Attribute.DEFENSE: attribute.value = defense; break;
					case Proto.Attribute.ARMOR: attribute.value = armor; break;
					case Proto.Attribute.DODGE: case Proto.Attribute.SPELL_DODGE: case Proto.Attribute.CRITICAL: case Proto.Attribute.SPELL_CRITICAL: attribute.value = 0; break;
				}
			}
			return character;
		}

		private Proto.Character Hero(Element affinity = Element.NONE, params int[] spells)
		{
			Proto.Character hero = Character("hero", affinity, 300, 20, 0, 0, spells);
			hero.ai = null;
			hero.type = Proto.Character.Type.PLAYER_CHARACTER;
			return hero;
		}

		/// <summary>A metal monster that neither attacks nor raises its defence on its own.</summary>
		private Fight Against(double defense, double armor, Proto.Character hero)
		{
			Fight fight = new Fight(_content, Character("monster", Element.METAL, 500, 10, defense, armor), hero);
			fight.Dungeon.GameState.DisableEnemyAttack = true;
			fight.Dungeon.GameState.DisableEnemyDefense = true;
			return fight;
		}

		[Fact]
		public void AStrikeIsTakenOffTheDefenceAndArmourAndGrowsAgainstAWeakerElement()
		{
			// 20 damage x 3 pieces = 60: the defence pool (30) takes its share and is spent, the armour (3) every time.
			Fight fight = Against(30, 3, Hero());
			fight.Strike(3);
			Assert.Equal(500 - 27, fight.Monster.Health.FloatValue);
			Assert.Equal(0, fight.Monster.Defense.FloatValue);
			fight.Strike(3);
			Assert.Equal(500 - 27 - 57, fight.Monster.Health.FloatValue);

			// Fire beats metal: the strike gains the strong element's share (1.5 x 60).
			fight = Against(30, 3, Hero(Element.FIRE));
			fight.Strike(3);
			Assert.Equal(500 - (150 - 33), fight.Monster.Health.FloatValue);
		}

		[Fact]
		public void CriticalStrikesAndSpellsTakeTheirOwnMultipliers()
		{
			_content.constants.First(c => c.key == "MELEE_CRITICAL_MULTIPLIER").numericValue = 2;
			_content.constants.First(c => c.key == "SPELL_CRITICAL_MULTIPLIER").numericValue = 3;
			Proto.Character hero = Hero(Element.NONE, FrostShard);
			foreach (Proto.CharacterAttribute attribute in hero.attributes.Where(a => a.type == Proto.Attribute.CRITICAL || a.type == Proto.Attribute.SPELL_CRITICAL))
				attribute.value = 100;
			Fight fight = Against(0, 0, hero);

			fight.Strike(3);
			Assert.Equal(500 - 60 * 2, fight.Monster.Health.FloatValue);
			fight.Cast(FrostShard);
			Assert.Equal(500 - 120 - 40 * 3, fight.Monster.Health.FloatValue);
		}

		[Fact]
		public void AStunLastsItsDurationLongerWhenTheSpellsElementIsStronger()
		{
			// Both spells also stun their target for two seconds.
			foreach (Proto.ItemModel spell in _content.items.Where(m => m.id == FrostShard || m.id == Fireball))
			{
				spell.skill.phases[0].actions.Add(new Proto.SkillAction
				{
					id = 3, name = "Stun", type = Proto.SkillAction.Type.STATUS, target = Proto.SkillAction.Target.OPPONENT,
					activation = Proto.SkillAction.Activation.IMMEDIATE, startPercent = 50,
					statusAction = new SkillActionStatus
					{
						type = SkillActionStatus.Type.STUN, modifier = SkillActionStatus.Modifier.ADD,
						value = { new SkillActionValueLevel { level = 1, value = new Int32Range { min = 1, max = 1 } } },
						duration = { new SkillActionValueLevel { level = 1, value = new Int32Range { min = 2, max = 2 } } },
					},
				});
			}

			// Water against metal: two seconds.
			Fight fight = Against(0, 0, Hero(Element.NONE, FrostShard));
			fight.Cast(FrostShard);
			Assert.True(fight.Monster.IsStunned);
			fight.Run(1.5f);
			Assert.False(fight.Monster.IsStunned);

			// Fire beats metal: the strong element adds 1.5 times, five seconds in all.
			fight = Against(0, 0, Hero(Element.NONE, Fireball));
			fight.Cast(Fireball);
			fight.Run(3f);
			Assert.True(fight.Monster.IsStunned);
			fight.Run(1.5f);
			Assert.False(fight.Monster.IsStunned);
		}

		[Fact]
		public void ARepeatedPercentHealHealsItsTargetAShareOfItsHpEachInterval()
		{
			// The spell also heals its caster 10% of its Hp (300) every second for three seconds.
			_content.items.First(m => m.id == FrostShard).skill.phases[0].actions.Add(new Proto.SkillAction
			{
				id = 3, name = "Mend", type = Proto.SkillAction.Type.REPEATED, target = Proto.SkillAction.Target.SELF,
				activation = Proto.SkillAction.Activation.IMMEDIATE, startPercent = 50,
				repeatedAction = new SkillActionRepeated
				{
					type = SkillActionRepeated.Type.HEAL_PERCENT,
					value = { new SkillActionValueLevel { level = 1, value = new Int32Range { min = 10, max = 10 } } },
					interval = { new SkillActionValueLevel { level = 1, value = new Int32Range { min = 1, max = 1 } } },
					duration = { new SkillActionValueLevel { level = 1, value = new Int32Range { min = 3, max = 3 } } },
				},
			});
			Fight fight = Against(0, 0, Hero(Element.NONE, FrostShard));
			fight.Hero.ApplyDamage(new DamageResult(200, Element.NONE));
			Fixed wounded = fight.Hero.Health;

			fight.Cast(FrostShard);
			fight.Run(4f);
			Assert.Equal(wounded.FloatValue + 3 * 30, fight.Hero.Health.FloatValue, 1);
		}

		[Fact]
		public void AnOpponentPlayedByTheAICastsASpellOnlyOnceItsContainerIsFull()
		{
			// Another player's hero, played by the AI from the recorded performance; its spell takes more than a fight's points.
			_content.items.First(m => m.id == FrostShard).skill.maxCharge[0].value = 10000;
			Proto.Character opponent = Character("opponent", Element.NONE, 5000, 1, 0, 0, FrostShard);
			opponent.ai = null;
			opponent.type = Proto.Character.Type.PLAYER_CHARACTER;
			Fight fight = new Fight(_content, opponent, Hero());
			Assert.NotNull(fight.Monsters.AI);
			SkillContainerState spell = fight.Monster.SpellContainers.States[FrostShard];

			fight.Run(20f);
			Assert.True(spell.Charge > 0, "the AI made no matches");
			Assert.Equal(0, fight.Monster.SpellsUsed);

			spell.Charge = int.MaxValue;
			fight.Run(PlayerAISimulator.MaxReactionTime / 1000f + 1f);
			Assert.Equal(1, fight.Monster.SpellsUsed);
			Assert.True(spell.Charge < spell.Model.MaxCharge);
		}

		[Fact]
		public void TheSideIsDefeatedOnlyWhenEveryHeroIsDead()
		{
			Proto.Character second = Hero();
			second.id = "second";
			Fight fight = new Fight(_content, Character("monster", Element.METAL, 500, 10, 0, 0), Hero(), second);
			DungeonCharacterSimulator first = fight.Hero;

			first.ApplyDamage(new DamageResult(first.Health, Element.NONE));
			fight.Run(3f);
			Assert.True(first.IsDead);
			Assert.NotSame(first, fight.Hero);
			Assert.True(fight.Hero.IsAlive);
			Assert.False(fight.Heroes.AllCharactersDead);

			fight.Hero.ApplyDamage(new DamageResult(fight.Hero.Health, Element.NONE));
			fight.Run(1f);
			Assert.True(fight.Heroes.AllCharactersDead);
			Assert.False(fight.Monsters.AllCharactersDead);
		}
	}
}
