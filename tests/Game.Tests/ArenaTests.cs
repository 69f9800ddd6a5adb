using System.Linq;
using Dungeons;
using Proto;
using Service;
using UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The arena's fights from the program's start through the host: the ranked league's Fight
	/// against a server-picked opponent, the unranked fight against a chosen ally, both played by
	/// the AI on the enemy's side; their victories and defeats reported as arena results, the way
	/// back to the arena screen, and the arena energy they cost, against the stand-in server.
	/// </summary>
	[Collection("StandInServer")]
	public class ArenaTests : AtHomeTests
	{
		private const int OldCrypt = 101, RankedArena = 301, UnrankedArena = 302;

		public ArenaTests(StandInServerFixture fixture) : base(fixture)
		{
		}

		private static DungeonManager Manager
		{
			get { return DungeonManager.Instance; }
		}

		/// <summary>Wins the first dungeon through the campaign service until the player has reached that level.</summary>
		private static void ReachLevel(int level)
		{
			while (PlayerManager.Instance.LocalPlayer.Level < level)
				ItemsPlay.Win(OldCrypt);
		}

		/// <summary>The arena hub, then the Ranked or Unranked screen, as the nav bar and the hub's cards open them.</summary>
		private static void OpenArena(string screen)
		{
			ItemsPlay.Press("HomeNavContext.SelectArena");
			ItemsPlay.Press("ArenaScreenContext.Show" + screen);
		}

		/// <summary>The enter dialog's OK; answers the alert it shows at once (the spinner, or the energy alert).</summary>
		private static AlertDialogContext EnterFromTheDialog()
		{
			LocationEnterDialogModel enter = ItemsPlay.Shows<LocationEnterDialogModel>();
			enter.MainButtonPressed();
			return ((AlertDialogModel)ItemsPlay.Dialog).ViewModel.context;
		}

		private static void WaitForCombat()
		{
			ItemsPlay.Until(() => DungeonManager.HasExistingInstance && Manager.InCombat && Manager.RightPlayer.IsAlive, "no fight began", 60f);
		}

		/// <summary>The Ranked screen's Fight, through the enter dialog, to the fight.</summary>
		private static void FightRanked()
		{
			OpenArena("Ranked");
			ItemsPlay.Press("RankedScreenContext.Fight");
			Assert.Equal("RankedEnteringDungeonTitle", EnterFromTheDialog().Title);
			WaitForCombat();
		}

		/// <summary>The Unranked screen's opponent tap (the approved ally that asked the new player), through the enter dialog, to the fight.</summary>
		private static Ally FightUnranked()
		{
			Ally asking = PlayerManager.Instance.LocalPlayer.Data.allies.First(a => a.status == Ally.Status.REQUEST);
			ItemsPlay.Call(ServiceManager.Instance.Search.ApproveAllies(new[] { asking.playerId }), r => r);
			OpenArena("Unranked");
			UnrankedScreenContext unranked = ItemsPlay.Find<UnrankedScreenModel>().ViewModel.Context;
			ItemsPlay.Until(() => unranked.Opponents.Count == 1, "the ally is not offered as an opponent");
			ItemsPlay.Tap(unranked.Opponents.Items[0].Use);
			Assert.Equal("UnrankedEnteringDungeonTitle", EnterFromTheDialog().Title);
			WaitForCombat();
			return asking;
		}

		[Fact]
		public void RankedFightEntersADungeonAgainstAServerPickedPartyPlayedByTheAI()
		{
			ReachLevel(5);
			int energy = PlayerManager.Instance.LocalPlayer.ArenaEnergy;
			FightRanked();

			Assert.Equal(RankedArena, Manager.LocationId);
			Assert.True(Manager.Simulator.IsPvP);
			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Proto.DungeonPlayer opponent = server.dungeon.enemies.Single().enemy;
			Assert.Equal(opponent.playerId, Manager.RightPlayer.Id);
			Assert.Equal(opponent.party.members[0].character.name, Manager.RightPlayer.ActiveCharacter.Model.Data.Data.name);
			Assert.NotNull(Manager.RightPlayer.Simulator.AI);
			Assert.Equal("Brannoc", ItemsPlay.Find<DungeonViewModel>().Context.Player2.Name);
			Assert.Equal(energy - 1, ItemsPlay.Balance(server, Currency.ARENA_ENERGY));
		}

		[Fact]
		public void UnrankedOpponentTapEntersAFightAgainstThatOpponentsParty()
		{
			Ally opponent = FightUnranked();

			Assert.Equal(UnrankedArena, Manager.LocationId);
			Assert.True(Manager.Simulator.IsPvP);
			Assert.Equal(opponent.playerId, Manager.RightPlayer.Id);
			Assert.Equal(opponent.playerId, Manager.RightPlayer.ActiveCharacter.Model.Data.Data.playerId);
			Assert.NotNull(Manager.RightPlayer.Simulator.AI);
			// The opponent's heroes are the enemy: none of them joins the player's party.
			Assert.All(Manager.LeftPlayer.Characters, c => Assert.Equal(PlayerManager.LocalPlayerId, c.Model.Data.Data.playerId));
		}

		[Fact]
		public void WinningARankedFightReportsItAndTheResultsTabShowsThePointsWon()
		{
			// A hero far above the opponent's level outlasts the long matches the AI can make.
			ReachLevel(15);
			FightRanked();
			Host.Game.Press("DungeonContext.ToggleAuto");
			ItemsPlay.Until(() => ItemsPlay.State == UIState.Victory && Manager.DungeonResult != null, "no victory", 300f);
			VictoryContext victory = ItemsPlay.Find<VictoryViewModel>().Context;
			Assert.True(victory.IsPvP && victory.IsRanked);
			Assert.True(victory.Player1.Victory);
			Assert.False(victory.Player2.Victory);
			Assert.Equal(10, victory.Player1.RankingPoints);
			Assert.Equal("20 [00FF00](+10)[-]", victory.RankingPoints);

			// Continue leaves the dungeon for the Ranked screen, whose Results tab lists the fight.
			ItemsPlay.Press("VictoryContext.Continue");
			ItemsPlay.Until(() => Application.loadedLevelName == SceneManager.HomeLevel && ItemsPlay.State == UIState.Ranked, "the fight did not lead back to the Ranked screen", 30f);
			RankedScreenContext ranked = ItemsPlay.Find<RankedScreenModel>().ViewModel.Context;
			Assert.Equal(1, ranked.ResultsCounter);
			Assert.Equal(20, ranked.RankingPoints);
			Assert.Equal(10, ranked.RankingPointsDelta);
			ItemsPlay.Press("RankedScreenContext.SelectResults");
			ItemsPlay.Until(() => ranked.Results.Count == 1, "the fight is not listed");
			ArenaResultContext row = ranked.Results.Items[0];
			Assert.True(row.Win);
			Assert.Equal(10, row.RankingPoints);
			Assert.Equal(victory.Player2.Name, row.Opponent.Name);

			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Assert.Null(server.dungeon);
			Assert.Equal(20, server.rankingPoints);
			Assert.Equal(20, server.league.rankingPoints);
			Assert.Equal(row.Opponent.Ally.playerId, server.rankedArenaResults.Single().opponentId);
		}

		[Fact]
		public void LosingAnUnrankedFightIsReportedAtOnceAndLeadsBackToTheUnrankedScreen()
		{
			// The first loss in a row (every second one shows the upgrade hint before going on).
			new Dungeons.DungeonLosses().ResetConsecutiveLosses();
			Ally opponent = FightUnranked();
			// The player plays no more: the opponent's AI fights on until the party is dead.
			ItemsPlay.Until(() => ItemsPlay.State == UIState.Defeat && Manager.DungeonResult != null, "the party did not fall", 600f);
			DefeatContext defeat = ItemsPlay.Find<DefeatViewModel>().Context;
			Assert.True(defeat.IsPvP);
			Assert.False(defeat.IsRanked);
			Assert.False(defeat.Player1.Victory);
			Assert.True(defeat.Player2.Victory);
			Proto.Player server = ItemsPlay.ServerPlayer(_fixture);
			Assert.Null(server.dungeon);
			ArenaResult result = server.casualArenaResults.Single();
			Assert.Equal(ArenaResult.Outcome.LOSE, result.outcome);
			Assert.Equal(opponent.playerId, result.opponentId);

			ItemsPlay.Press("DefeatContext.Continue");
			ItemsPlay.Until(() => Application.loadedLevelName == SceneManager.HomeLevel && ItemsPlay.State == UIState.Unranked, "the fight did not lead back to the Unranked screen", 30f);
			UnrankedScreenContext unranked = ItemsPlay.Find<UnrankedScreenModel>().ViewModel.Context;
			Assert.Equal(1, unranked.ResultsCounter);
			ItemsPlay.Press("UnrankedScreenContext.SelectResults");
			ItemsPlay.Until(() => unranked.Results.Count == 1, "the fight is not listed");
			Assert.True(unranked.Results.Items[0].Loss);
		}

		[Fact]
		public void WithoutArenaEnergyTheEnterDialogSaysSo()
		{
			// The fights the arena energy pays for, entered straight through the campaign service.
			ReachLevel(5);
			int energy = PlayerManager.Instance.LocalPlayer.ArenaEnergy;
			int fightEnergy = ContentManager.Instance.Content.DungeonLocations[RankedArena].energyCost;
			for (int i = 0; i < energy / fightEnergy; i++)
				ItemsPlay.Call(ServiceManager.Instance.Campaign.EnterDungeon(new PlayerEnterDungeon { locationId = RankedArena }, false), r => r);

			OpenArena("Ranked");
			Assert.True(ItemsPlay.Find<RankedScreenModel>().ViewModel.Context.EnergyEmpty);
			ItemsPlay.Press("RankedScreenContext.Fight");
			Assert.Equal("NeedArenaEnergyDialogTitle", EnterFromTheDialog().Title);
			Assert.Equal(UIState.Ranked, ItemsPlay.State);
		}

		[Fact]
		public void TheRankedScreenShowsALeaguesInfoAndAnOpponentsHeroes()
		{
			OpenArena("Ranked");
			RankedScreenContext ranked = ItemsPlay.Find<RankedScreenModel>().ViewModel.Context;
			ItemsPlay.Until(() => ranked.Leagues.Count == ContentManager.Instance.Content.Data.leagues.Count, "the leagues are not listed");
			LeagueContext silver = ranked.Leagues.Items.First(l => l.Name == "LeagueSilver");
			ItemsPlay.Tap(silver.View);
			Assert.Same(silver, ItemsPlay.Shows<LeagueInfoDialogModel>().Context.League);
			ItemsPlay.Tap(() => ItemsPlay.Dialog.Back());

			ItemsPlay.Press("RankedScreenContext.SelectLeaderboard");
			ItemsPlay.Until(() => ranked.TabIndex == 1 && ranked.Leaderboard.Count > 0 && ranked.Leaderboard.Count == ranked.LeaderboardCount, "the league's board is not listed");
			Assert.Contains(PlayerManager.Instance.LocalPlayer.Name, ranked.Leaderboard.Items.Select(a => a.Name));
			ItemsPlay.Tap(ranked.Leaderboard.Items.First(a => a.Name == "Brannoc").View);
			ItemsPlay.Shows<CharacterSelectDialogModel>();
		}

		[Fact]
		public void TheRankedLeagueOpensAtItsMinimumLevel()
		{
			OpenArena("Ranked");
			RankedScreenContext ranked = ItemsPlay.Find<RankedScreenModel>().ViewModel.Context;
			Assert.Equal(5, ranked.MinLevel);
			Assert.True(ranked.Locked);
		}
	}
}
