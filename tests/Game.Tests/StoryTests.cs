using System;
using System.Collections.Generic;
using System.Linq;
using Dungeons;
using Service;
using Stories;
using UI;
using UnityEngine;
using UnityStubs;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The intro story and hero creation from the program's start through the host: a new player
	/// lands in the intro story's dungeon, reads its pages, fights under its steps and makes a hero;
	/// and the rules of story sections (conditions, step order) at Home.
	/// </summary>
	[Collection("StandInServer")]
	public class StoryTests : IDisposable
	{
		private const int StoryIntro = 2, Prologue = 401;

		private readonly StandInServerFixture _fixture;

		/// <summary>The ids of the intro's steps in the order they began.</summary>
		private readonly List<int> _begun = new List<int>();

		public StoryTests(StandInServerFixture fixture)
		{
			_fixture = fixture;
		}

		public void Dispose()
		{
			Host.Game.Stop();
			// A program starts with the back button free: the intro's pages held it (a static, which
			// outlives the host's restart).
			AndroidBackButton.Suppressed = false;
		}

		private static StoryManager Story
		{
			get { return StoryManager.Instance; }
		}

		private static StoryContext Overlay
		{
			get { return ItemsPlay.Find<StoryModel>().ViewModel.Context; }
		}

		private static DungeonManager Dungeon
		{
			get { return DungeonManager.Instance; }
		}

		private static DungeonCharacterSimulator Hero
		{
			get { return Dungeon.LeftPlayer.ActiveCharacter.Simulator; }
		}

		private static CharacterCreateContext Creation
		{
			get { return ItemsPlay.Find<CharacterModel>().ViewModel.Context; }
		}

		/// <summary>The story dialogs on screen (the panels the steps' dialogs made, not yet gone).</summary>
		private static List<StoryDialogContext> Dialogs
		{
			get { return UnityEngine.Object.FindObjectsOfType(typeof(NguiItemDataContext)).Cast<NguiItemDataContext>().Select(c => c.Context as StoryDialogContext).Where(c => c != null).ToList(); }
		}

		/// <summary>The story overlay's UI element of that name, if it shows.</summary>
		private static StoryUIElement Element(string name)
		{
			return UnityEngine.Object.FindObjectsOfType(typeof(StoryUIElement)).Cast<StoryUIElement>().FirstOrDefault(e => e.name == name);
		}

		/// <summary>
		/// A new player on the server, then the program's start: the terms, login, and on into the
		/// intro's first page, until the story overlay shows over it (after the dungeon's opening
		/// countdown).
		/// </summary>
		private void StartNewPlayer()
		{
			Loop.Reset();
			ItemsPlay.NewPlayer(_fixture);
			ItemsPlay.Start(() => SceneManager.Instance.IsDungeon);
			ItemsPlay.Until(() => StoryManager.HasExistingInstance && Story.Loaded && Story.Pages != null && Story.Pages.IsPageActive, "the intro's page did not show", 60f);
			ItemsPlay.Until(() => Host.Game.IsVisible("StoryContext"), "the story overlay did not show");
			Story.StepBeginEvent += (section, step) => _begun.Add(step.Data.id);
		}

		/// <summary>A tap on the story overlay once taps count (half a second after a step shows).</summary>
		private static void Tap()
		{
			Loop.Run(0.6f);
			Host.Game.Press("StoryContext.Tap");
		}

		/// <summary>The pages skipped as a player does: a tap too soon offers the skip button, which skips.</summary>
		private static void SkipPages()
		{
			Host.Game.Press("StoryContext.TapBlocked");
			Assert.True(Overlay.ShowSkipButton);
			Host.Game.Press("StoryContext.SkipPage");
		}

		[Fact]
		public void ANewPlayerStartsInTheIntroStorysDungeon()
		{
			StartNewPlayer();

			Assert.Equal(SceneManager.DungeonLevel, Application.loadedLevelName);
			Assert.Equal(Prologue, Dungeon.LocationId);
			Assert.Equal(Prologue, PlayerManager.Instance.LocalPlayer.GetAutoLoadStoryLocation().id);
			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Assert.Equal(new[] { StoryIntro }, server.storySectionIds);
			Assert.Empty(server.completeSectionIds);
			Assert.Equal(Prologue, server.dungeon.locationId);
		}

		[Fact]
		public void PagesShowPanelByPanelOnTapsAndSkipToTheFight()
		{
			StartNewPlayer();
			StoryPage page = Story.Pages.ActivePage;
			Assert.Equal(new[] { "StoryIntroPage1", "StoryIntroPage2", "StoryIntroPage3" }, page.Panels.Select(p => p.Label.text));
			Loop.Run(1f);
			Assert.Equal(new[] { 1f, 0f, 0f }, page.Panels.Select(p => p.Scale.x));
			Assert.True(Dungeon.Simulator.GameState.DisableEnemyEnter);
			// The tap hint shows, the back button is held off.
			Assert.NotNull(Element(StoryUIElements.Tap));
			Assert.True(AndroidBackButton.Suppressed);

			// A tap shows the next panel: the next step moves the page on. A tap as that step shows
			// offers the skip button instead of going on.
			Tap();
			Host.Game.Press("StoryContext.Tap");
			Assert.Equal(new[] { 2 }, _begun);
			Assert.True(Overlay.ShowSkipButton);
			Loop.Run(1f);
			Assert.Equal(new[] { 1f, 1f, 0f }, page.Panels.Select(p => p.Scale.x));

			// The skip goes past the last panel's step, on to the fight.
			Host.Game.Press("StoryContext.SkipPage");
			Assert.Equal(new[] { 2, 4 }, _begun);
			Assert.False(Story.Pages.IsPageActive);
			Assert.False(Overlay.ShowSkipButton);
			Assert.False(AndroidBackButton.Suppressed);
			Assert.Null(Element(StoryUIElements.Tap));
			// The fight's first step speaks: its dialog, on the left, with the speaker's picture.
			StoryDialogContext dialog = Dialogs.Single();
			Assert.Equal(new object[] { "StoryMentorName", "StoryIntroEnemy", true, false, new Vector3(0f, 200f, 0f) }, new object[] { dialog.Label, dialog.Text, dialog.Left, dialog.ShowTapHint, dialog.Position });
			Assert.NotNull(dialog.ImageTexture);
			ItemsPlay.Until(() => Dungeon.InCombat, "the enemy did not come in", 30f);
		}

		[Fact]
		public void TheFightsStepsHoldTheEnemyForceTheBoardAndAddDefenseAndSpellPoints()
		{
			StartNewPlayer();
			GameState state = Dungeon.Simulator.GameState;
			BoardManager board = Dungeon.LeftPlayer.BoardManager;
			int reshuffles = 0;
			board.Simulator.ReshuffleEvent += () => reshuffles++;
			Assert.True(state.DisableEnemyEnter && state.DisableEnemyAttack && state.DisableSpells && state.DisablePlayerDefense);

			// The fight's first step: the enemy comes in, the board is dealt again from the step's seed.
			SkipPages();
			Assert.False(state.DisableEnemyEnter);
			Assert.True(state.DisableSpells);
			Assert.Equal(1, reshuffles);
			Assert.Equal(1717, board.Simulator.GetRandomSeed());

			// The fight starts the next: the hero, in without defense, gets half of it; spells come on;
			// the pointer shows over the auto-play button.
			ItemsPlay.Until(() => _begun.Contains(5), "the fight did not go on to the next step", 30f);
			Assert.Equal(((Fixed)50 / 100 * Hero.Model.Defense).FloatValue, Hero.Defense.FloatValue, 3);
			Assert.False(state.DisableSpells);
			Assert.True(state.DisableEnemyAttack);
			StoryUIElement pointer = Element("Pointer");
			Loop.Run(0.1f);
			Assert.Equal(Story.GetUITarget("DungeonAuto").transform.position, pointer.PositionRoot.position);
			Assert.True(pointer.Ready.activeSelf);

			// A match goes on: the enemy attacks, the spells are filled.
			Host.Game.Press("DungeonContext.ToggleAuto");
			ItemsPlay.Until(() => _begun.Contains(6), "no match went on", 30f);
			Assert.False(state.DisableEnemyAttack || state.DisableSpells || state.DisablePlayerDefense);
			Assert.NotEmpty(Dungeon.LeftPlayer.ActiveCharacter.Skills.Containers);
			Assert.All(Dungeon.LeftPlayer.ActiveCharacter.Skills.Containers, c => Assert.True(c.State.Full));
			Assert.False(pointer.gameObject.activeSelf);
			// The dialogs so far were cleared with the matched step's; its own shows.
			Loop.Run(0.3f);
			Assert.Equal(new[] { "StoryIntroSpell" }, Dialogs.Select(d => d.Text));
		}

		[Fact]
		public void AfterTheVictoryTheSectionsCompleteAndTheNewHeroIsMadeOnTheServerAndShownInEquip()
		{
			StartNewPlayer();
			SkipPages();
			ItemsPlay.Until(() => Dungeon.InCombat, "the enemy did not come in", 30f);
			Host.Game.Press("DungeonContext.ToggleAuto");
			ItemsPlay.Until(() => UIController.Instance.CurrentState == UIState.Victory, "no victory", 300f);
			// The intro's section waits for the hero.
			Assert.Empty(ItemsPlay.ServerPlayer(_fixture).completeSectionIds);
			Host.Game.Press("VictoryContext.Continue");
			ItemsPlay.Until(() => UIController.Instance.CurrentState == UIState.Character && Creation.Visible, "hero creation did not show");

			// The warrior the player has is not offered again; the mage is picked first.
			Assert.False(Creation.WarriorEnabled);
			Assert.True(Creation.MageSelected);
			Host.Game.Press("CharacterCreateContext.SelectRogue");
			Host.Game.Press("CharacterCreateContext.SelectFemale");
			Assert.True(Creation.RogueSelected && Creation.FemaleSelected && !Creation.MageSelected && !Creation.MaleSelected);
			Assert.Equal("ClassRogue", Creation.SelectedClassName);
			List<string> first = ContentManager.Instance.Content.GetStringArrayConstant("FEMALE_FIRST_NAMES", null);
			Assert.Contains(Creation.FirstName, first);
			// The player's name stands as the last name.
			Assert.False(Creation.LastNameEditable);
			Assert.Equal(PlayerManager.Instance.LocalPlayer.Data.name, Creation.LastName);
			string name = Creation.FirstName;

			Host.Game.Press("CharacterCreateContext.Create");
			ItemsPlay.Until(() => SceneManager.Instance.IsHome && UIController.Instance.CurrentState == UIState.Equip, "Equip did not show", 30f);
			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Proto.Character hero = server.characters.Last();
			Assert.Equal(2, server.characters.Count);
			Assert.Equal(new object[] { 3, Proto.Gender.FEMALE, name }, new object[] { hero.classId, hero.gender, hero.name });
			Assert.Equal(new[] { StoryIntro }, server.completeSectionIds);
			Assert.Empty(server.storySectionIds);
			Assert.Equal(hero.id, CharacterManager.Instance.Selected.Id);
			ItemsPlay.Until(() => ItemsPlay.Find<EquipScreenModel>().ViewModel.Context.Character.FirstName == name, "the new hero is not in Equip");
			Assert.Null(PlayerManager.Instance.LocalPlayer.GetAutoLoadStoryLocation());
		}

		/// <summary>A condition on a story event type of the content.</summary>
		private static Proto.StoryStepCondition On(string type, Proto.StoryStepCondition.ConditionComparator comparator = Proto.StoryStepCondition.ConditionComparator.NONE, double value = 0)
		{
			int id = ContentManager.Instance.Content.StoryStepEventTypes.Values.First(t => t.value == type).id;
			return new Proto.StoryStepCondition { eventId = id, comparator = comparator, value = value };
		}

		/// <summary>A section of these steps (the first begins it) that records its steps' begins, completions and terminations.</summary>
		private static Stories.StorySection Section(List<string> log, params Proto.StoryStep[] steps)
		{
			Proto.StorySection data = new Proto.StorySection { id = 99, firstStepId = steps[0].id };
			data.steps.AddRange(steps);
			Stories.StorySection section = new Stories.StorySection(data);
			section.StepBeginEvent += (s, step) => log.Add("begin " + step.Data.id);
			section.StepCompleteEvent += (s, step) => log.Add("complete " + step.Data.id);
			section.StepTerminatedEvent += (s, step) => log.Add("terminate " + step.Data.id);
			return section;
		}

		[Fact]
		public void ConditionsCompareTheEventsValueUnderTheStepsRequirement()
		{
			ItemsPlay.StartAtHome(_fixture);
			var log = new List<string>();
			Stories.StorySection section = Section(log,
				new Proto.StoryStep { id = 1, nextStepIds = { 2 }, completionConditions = { On("ItemSelected", Proto.StoryStepCondition.ConditionComparator.GREATER_THAN, 5), On("SkillSelected", Proto.StoryStepCondition.ConditionComparator.EQUAL_TO, 7) } },
				new Proto.StoryStep { id = 2, nextStepIds = { 3 }, completeRequirement = Proto.StoryStep.ConditionRequirement.ANY, completionConditions = { On("KeySelected", Proto.StoryStepCondition.ConditionComparator.LESS_THAN_OR_EQUAL_TO, 3), On("PotionSelected") } },
				// What already holds is met as the step begins: an owned item, the current screen.
				new Proto.StoryStep { id = 3, nextStepIds = { 4 }, completionConditions = { On("OwnsItem", value: 1005), On("UIStateHome") } },
				new Proto.StoryStep { id = 4, completionConditions = { On("OwnsItem", value: 9999) } });
			section.Begin();
			Assert.Equal(new[] { "begin 1" }, log);

			// Every condition (ALL): the value must compare, the type must be the condition's.
			Story.SendStoryEvent("ItemSelected", 5);
			Story.SendStoryEvent("EquipmentSelected", 7);
			Story.SendStoryEvent("SkillSelected", 7);
			Assert.Equal(new[] { "begin 1" }, log);
			Story.SendStoryEvent("ItemSelected", 6);
			Assert.Equal(new[] { "begin 1", "complete 1", "begin 2" }, log);

			// Any one condition (ANY).
			Story.SendStoryEvent("KeySelected", 4);
			Assert.Equal(3, log.Count);
			Story.SendStoryEvent("KeySelected", 3);
			Assert.Equal(new[] { "complete 2", "complete 3", "begin 4" }, log.Skip(3));

			// An item not owned waits for its story event, of any value (NONE compares nothing).
			Story.SendStoryEvent("OwnsItem", 42);
			Assert.Equal("complete 4", log.Last());
		}

		[Fact]
		public void StepsRunInTheirOrderAndEndTheStepsTheyTerminateOrSkip()
		{
			ItemsPlay.StartAtHome(_fixture);
			var log = new List<string>();
			Stories.StorySection section = Section(log,
				new Proto.StoryStep { id = 1, autoCompleteDuration = 1, nextStepIds = { 2, 3 } },
				new Proto.StoryStep { id = 2, nextStepIds = { 4 }, completeTerminateStepIds = { 3 }, completionConditions = { On("Tap") } },
				new Proto.StoryStep { id = 3, completionConditions = { On("ItemSelected") } },
				new Proto.StoryStep { id = 4, completionConditions = { On("Tap") } },
				new Proto.StoryStep { id = 5, completionConditions = { On("Tap") } });
			section.Begin();

			// A timed step completes in the update that reaches its time, and begins both its next steps.
			section.Update(0.6f);
			Assert.Equal(new[] { "begin 1" }, log);
			section.Update(0.6f);
			Assert.Equal(new[] { "begin 1", "complete 1", "begin 2", "begin 3" }, log);

			// A step's completion ends the steps it terminates (before it is announced), then begins its
			// next step, which waits for a tap of its own.
			section.Update(0f);
			Story.SendStoryEvent("Tap");
			Assert.Equal(new[] { "terminate 3", "complete 2", "begin 4" }, log.Skip(4));
			Story.SendStoryEvent("ItemSelected");
			Assert.Equal(7, log.Count);

			// A skip ends the steps running and begins its step.
			section.Update(0f);
			section.SkipToStep(5);
			Assert.Equal(new[] { "terminate 4", "begin 5" }, log.Skip(7));
			Story.SendStoryEvent("Tap");
			Assert.Equal(new[] { "complete 5" }, log.Skip(9));
		}
	}
}
