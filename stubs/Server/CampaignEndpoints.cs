// Stand-in for the game's server: the campaign service (campaign//...): entering a dungeon (or an
// arena fight against another player's party), its victory, defeat, forfeit and revive, campaign
// reset, the energy poll and story sections.
using System;
using System.Collections.Generic;
using System.Linq;
using Proto;

namespace StandInServer
{
	internal static class CampaignEndpoints
	{
		/// <summary>The ranking points a ranked fight is for.</summary>
		private const int RankedWinPoints = 10;

		private static MapLocation Location(Game game, int locationId)
		{
			return game.Content.map.regions.SelectMany(r => r.locations).FirstOrDefault(l => l.id == locationId);
		}

		/// <summary>True while a story section the player is in takes place at the location.</summary>
		private static bool InStory(PlayerState state, int locationId)
		{
			return state.Game.Content.storySections.Any(s => s.locationId == locationId && state.Player.storySectionIds.Contains(s.id));
		}

		private static PlayerCampaign Campaign(PlayerState state, int campaignId)
		{
			return state.Player.map.campaigns.FirstOrDefault(c => c.campaignId == campaignId)
				?? state.Player.map.campaigns.FirstOrDefault();
		}

		public static object Enter(Call c)
		{
			return EnterDungeon(c.State, c.Body<PlayerEnterDungeon>());
		}

		/// <summary>Fills player.dungeon: the dungeon's rooms with a seed, an enemy and the loot
		/// each holds, the party (and ally) at full health on a fresh board. Costs the location's
		/// energy; refused when the location is locked or the energy is short. An arena location
		/// keeps no campaign progress: its rooms hold the opponent's party and no loot, and it costs
		/// arena energy. The rooms' seeds come from the game's random numbers unless random is given.</summary>
		public static PlayerOrPatch EnterDungeon(PlayerState state, PlayerEnterDungeon request, Random random = null)
		{
			Game game = state.Game;
			Player player = state.Player;
			MapLocation location = Location(game, request.locationId);
			if (location == null || location.type != MapLocation.Type.DUNGEON)
			{
				throw ApiException.NotFound("No dungeon location " + request.locationId);
			}
			Dungeon dungeon = game.Content.dungeons.FirstOrDefault(d => d.id == location.dungeonId);
			if (dungeon == null)
			{
				throw ApiException.NotFound("No dungeon " + location.dungeonId);
			}
			bool arena = location.arenaType != MapLocation.ArenaType.NONE;
			PlayerState opponent = arena ? Opponent(state, location, request.allyPlayerId) : null;
			PlayerCampaign campaign = arena ? null : Campaign(state, request.campaignId);
			PlayerMapLocation progress = campaign == null ? null : campaign.mapLocations.FirstOrDefault(l => l.mapLocation == location.id);
			// The dungeon of a story section the player is in is open to them (it is in no campaign).
			if (!arena && !InStory(state, location.id) && (progress == null || !progress.unlocked))
			{
				throw ApiException.Permission("Location " + location.id + " is locked");
			}

			// The party may name one of the chosen ally's heroes (the ally's hero the player picked).
			List<string> heroIds = request.characterIds.Count > 0 ? request.characterIds.ToList() : player.partyCharacterIds.ToList();
			Ally ally = arena ? null : player.allies.FirstOrDefault(a => a.playerId == request.allyPlayerId && (a.status == Ally.Status.APPROVED || a.status == Ally.Status.SUGGESTED));
			PlayerState allyState = ally == null ? null : game.Find(ally.playerId);
			Character allyHero = allyState == null ? null : allyState.Player.characters.FirstOrDefault(h => heroIds.Contains(h.id)) ?? allyState.Player.characters.FirstOrDefault();
			List<Character> heroes = heroIds.Distinct().Where(id => allyHero == null || id != allyHero.id).Select(state.FindCharacter).ToList();
			if (heroes.Count == 0)
			{
				throw ApiException.Invalid("No heroes in the party");
			}
			Currency energy = arena ? Currency.ARENA_ENERGY : Currency.ENERGY;
			if (state.Balance(energy) < location.energyCost)
			{
				throw ApiException.Invalid("Not enough " + energy + ": " + state.Balance(energy) + " < " + location.energyCost);
			}
			state.Spend(energy, location.energyCost);
			player.partyCharacterIds.Clear();
			player.partyCharacterIds.AddRange(heroes.Select(h => h.id));

			int seed = (random ?? game.Random).Next();
			random = new Random(seed);
			MapRegion region = game.Content.map.regions.First(r => r.locations.Contains(location));
			DungeonState dungeonState = new DungeonState
			{
				dungeonId = dungeon.id, roomId = dungeon.entry, locationId = location.id, campaignId = campaign == null ? 0 : campaign.campaignId, lootSeed = seed,
				xp = (int)Math.Round(25 * dungeon.rooms.Count * Math.Max(1, region.difficulty)),
				player = new DungeonPlayer { playerId = player.id, party = new CharacterParty(), board = GameRules.Board(random), autoMatchAvailable = true },
			};
			foreach (Character hero in heroes)
			{
				dungeonState.player.party.members.Add(GameRules.PartyMember(GameRules.Copy(hero)));
			}

			if (allyHero != null)
			{
				allyHero = GameRules.Copy(allyHero);
				allyHero.type = Character.Type.AVATAR;
				dungeonState.player.party.members.Add(GameRules.PartyMember(allyHero));
				dungeonState.player.ally = GameRules.Copy(ally);
				ally.nextUseTime = GameRules.NowMs() + 3600L * 1000L;
			}

			foreach (DungeonRoom room in dungeon.rooms)
			{
				dungeonState.roomSeeds.Add(new DungeonRoomSeed { roomId = room.id, seed = random.Next() });

				DungeonRoomLoot loot = new DungeonRoomLoot { roomId = room.id };
				foreach (int packId in arena ? new List<int>() : room.loot)
				{
					loot.loot.AddRange(state.OpenPack(packId));
				}
				dungeonState.roomLoot.Add(loot);
				dungeonState.loot.AddRange(loot.loot.Select(GameRules.Copy));

				if (opponent != null)
				{
					dungeonState.enemies.Add(new DungeonRoomEnemy { roomId = room.id, enemy = OpponentParty(opponent) });
					continue;
				}
				string enemyId;
				Character enemy = game.Data.RoomEnemies.TryGetValue(room.id, out enemyId) ? game.Content.enemies.FirstOrDefault(e => e.id == enemyId) : null;
				if (enemy != null)
				{
					DungeonPlayer enemyPlayer = new DungeonPlayer { playerId = "enemy-" + room.id, party = new CharacterParty() };
					enemyPlayer.party.members.Add(GameRules.PartyMember(GameRules.Copy(enemy)));
					dungeonState.enemies.Add(new DungeonRoomEnemy { roomId = room.id, enemy = enemyPlayer });
				}
			}

			player.dungeon = dungeonState;
			state.LastEnter = GameRules.Copy(request);
			if (campaign != null)
			{
				campaign.lastPlayed = GameRules.NowMs();
			}
			return state.Reply();
		}

		/// <summary>The arena's opponent: for the ranked league the server picks the stand-in player
		/// whose ranking points are nearest the player's (the player must have reached
		/// ARENA_RANKED_MIN_LEVEL); an unranked fight is against the approved ally the player chose.</summary>
		private static PlayerState Opponent(PlayerState state, MapLocation location, string allyPlayerId)
		{
			Player player = state.Player;
			if (location.arenaType == MapLocation.ArenaType.RANKED)
			{
				int minLevel = state.Constant("ARENA_RANKED_MIN_LEVEL", 5);
				if (player.level < minLevel)
				{
					throw ApiException.Permission("The ranked arena opens at level " + minLevel);
				}
				return state.Game.StandIns.Where(s => s != state)
					.OrderBy(s => Math.Abs(s.Player.rankingPoints - player.rankingPoints)).ThenBy(s => s.Player.name).First();
			}
			Ally ally = player.allies.FirstOrDefault(a => a.playerId == allyPlayerId && a.status == Ally.Status.APPROVED);
			PlayerState opponent = ally == null ? null : state.Game.Find(ally.playerId);
			if (opponent == null)
			{
				throw ApiException.Invalid("No approved ally " + allyPlayerId + " to fight");
			}
			return opponent;
		}

		/// <summary>The opponent's party (up to three heroes, at full health) as the room's enemy, with
		/// their player card and the performance their own fights recorded, which the client's AI plays.</summary>
		private static DungeonPlayer OpponentParty(PlayerState opponent)
		{
			Player other = opponent.Player;
			List<Character> heroes = other.partyCharacterIds.Select(id => other.characters.FirstOrDefault(h => h.id == id)).Where(h => h != null).ToList();
			DungeonPlayer party = new DungeonPlayer
			{
				playerId = other.id, party = new CharacterParty(), ally = opponent.ToAlly(Ally.Status.NONE),
				performance = other.performance == null ? null : GameRules.Copy(other.performance),
			};
			foreach (Character hero in (heroes.Count > 0 ? heroes : other.characters).Take(3))
			{
				party.party.members.Add(GameRules.PartyMember(GameRules.Copy(hero)));
			}
			return party;
		}

		/// <summary>An arena fight's end: an ArenaResult for each side (the fight's outcome as the
		/// attacker had it, the opponent as they were before it). In the ranked league the winner
		/// gains RankedWinPoints ranking points and the loser loses as many (not below zero); the
		/// league follows the points (the highest whose placement points they reach). The player's
		/// recorded performance is kept for the AI that plays them in others' fights.</summary>
		private static PlayerDungeonResult ArenaEnd(PlayerState state, DungeonState dungeon, MapLocation location, CompleteDungeonParams parameters, bool won, bool allAlive)
		{
			Game game = state.Game;
			PlayerState opponent = game.Find(dungeon.enemies.Select(e => e.enemy.playerId).FirstOrDefault());
			bool ranked = location.arenaType == MapLocation.ArenaType.RANKED;
			int stake = ranked ? RankedWinPoints : 0;
			long now = GameRules.NowMs();

			ArenaResult mine = new ArenaResult
			{
				id = game.NewId("arena"), opponentId = opponent == null ? string.Empty : opponent.Player.id, timestamp = now, attacker = true,
				outcome = !won ? ArenaResult.Outcome.LOSE : allAlive ? ArenaResult.Outcome.PERFECT : ArenaResult.Outcome.WIN,
				points = won ? stake : -Math.Min(stake, state.Player.rankingPoints),
				opponent = opponent == null ? null : opponent.ToAlly(Ally.Status.NONE),
			};
			ArenaResult theirs = new ArenaResult
			{
				id = game.NewId("arena"), opponentId = state.Player.id, timestamp = now, attacker = false, canRevenge = won, outcome = mine.outcome,
				points = opponent == null ? 0 : !won ? stake : -Math.Min(stake, opponent.Player.rankingPoints),
				opponent = state.ToAlly(Ally.Status.NONE),
			};

			state.Player.performance = parameters.rooms.Select(r => r.performance).LastOrDefault(p => p != null) ?? state.Player.performance;
			AddArenaResult(state, mine, ranked);
			if (opponent != null)
			{
				AddArenaResult(opponent, theirs, ranked);
			}
			game.RankLeagues();
			ConsumePotions(state, dungeon, parameters);
			PlayerDungeonResult result = Result(state, dungeon, new List<PlayerReward>(), allAlive);
			result.arenaResult = new ArenaDungeonResult { arenaResult = mine, opponentArenaResult = theirs };
			return result;
		}

		private static void AddArenaResult(PlayerState state, ArenaResult result, bool ranked)
		{
			Player player = state.Player;
			(ranked ? player.rankedArenaResults : player.casualArenaResults).Add(result);
			state.MarkUnseen(PlayerUnseen.Type.ARENA_RESULT, result.id);
			if (!ranked)
			{
				return;
			}
			player.rankingPoints += result.points;
			if (player.league != null)
			{
				player.league.rankingPoints = player.rankingPoints;
				player.league.leagueId = state.Game.Content.leagues.Where(l => l.placementPoints <= player.rankingPoints)
					.OrderByDescending(l => l.placementPoints).Select(l => l.id).DefaultIfEmpty(player.league.leagueId).First();
			}
		}

		/// <summary>POST campaign//reenter: the last entry again (energy paid again).</summary>
		public static object ReEnter(Call c)
		{
			PlayerState state = c.State;
			if (state.LastEnter == null)
			{
				throw ApiException.Invalid("No dungeon was entered before");
			}
			return EnterDungeon(state, state.LastEnter);
		}

		private static DungeonState Running(Call c)
		{
			DungeonState dungeon = c.State.Player.dungeon;
			int dungeonId = c.IntArg("dungeonId");
			if (dungeon == null || dungeon.dungeonId != dungeonId)
			{
				throw ApiException.Invalid("Dungeon " + dungeonId + " is not in progress");
			}
			return dungeon;
		}

		/// <summary>Potions the fight used come out of the player's potion slots.</summary>
		private static void ConsumePotions(PlayerState state, DungeonState dungeon, CompleteDungeonParams parameters)
		{
			IEnumerable<SimulationCommand> commands = parameters.rooms.SelectMany(r => r.commands)
				.Where(command => command.type == SimulationCommand.Type.CONSUME_ITEM && command.consumeItem != null);
			foreach (SimulationCommand command in commands)
			{
				PlayerItem potion = state.Player.equipped.FirstOrDefault(p => p.item.modelId == command.consumeItem.itemModelId && p.item.quantity > 0);
				if (potion == null)
				{
					continue;
				}
				potion.item.quantity--;
				if (potion.item.quantity <= 0)
				{
					state.Player.equipped.Remove(potion);
				}
				dungeon.consumedItems.Add(command.consumeItem.itemModelId);
			}
		}

		/// <summary>The fight's end: xp, newLevel and requiredXp are the player's after it (the victory screen's XP bar ends there).</summary>
		private static PlayerDungeonResult Result(PlayerState state, DungeonState dungeon, List<PlayerReward> rewards, bool allAlive = false, bool timeMet = false)
		{
			state.Player.dungeon = null;
			PlayerDungeonResult result = new PlayerDungeonResult
			{
				xp = state.Player.xp, newLevel = state.Player.level, requiredXp = state.Player.requiredXP, playerOrPatch = state.Reply(),
				dungeon = new PlayerDungeon { locationId = dungeon.locationId, heroesSurvived = allAlive, timeMet = timeMet },
			};
			result.rewards.AddRange(rewards);
			return result;
		}

		/// <summary>POST campaign//victory/{dungeonId}?allAlive=b&amp;time=s (CompleteDungeonParams):
		/// the loot of every room, the dungeon's XP (levels follow the XP table), bonus gold when
		/// all heroes lived and bonus XP within the time limit; the location is completed and its
		/// exits unlocked.</summary>
		public static object Victory(Call c)
		{
			PlayerState state = c.State;
			DungeonState dungeon = Running(c);
			CompleteDungeonParams parameters = c.Body<CompleteDungeonParams>();
			bool allAlive = c.QueryBool("allAlive");
			int time = c.QueryInt("time");
			MapLocation location = Location(state.Game, dungeon.locationId);
			if (location.arenaType != MapLocation.ArenaType.NONE)
			{
				return ArenaEnd(state, dungeon, location, parameters, true, allAlive);
			}
			bool timeMet = location.timeLimit <= 0 || time <= location.timeLimit;

			ConsumePotions(state, dungeon, parameters);
			List<PlayerReward> rewards = dungeon.roomLoot.SelectMany(r => r.loot).Select(GameRules.Copy).ToList();
			state.Grant(rewards);

			int bonusGold = allAlive ? 10 * dungeon.roomLoot.Count : 0;
			int bonusXp = timeMet ? dungeon.xp / 4 : 0;
			state.Add(Currency.SOFT, bonusGold);
			state.AddXp(dungeon.xp + bonusXp);

			CompleteLocation(state, dungeon, location, allAlive, timeMet);
			foreach (PlayerAchievement achievement in state.Player.achievements.Where(a => !a.complete))
			{
				Achievement content = state.Game.Content.achievements.First(a => a.id == achievement.achievementId);
				if (content.category == "Victory" && ++achievement.currentSteps >= content.requiredSteps)
				{
					achievement.complete = true;
					state.MarkUnseen(PlayerUnseen.Type.ACHIEVEMENT, achievement.achievementId.ToString());
				}
			}

			PlayerDungeonResult result = Result(state, dungeon, rewards, allAlive, timeMet);
			result.bonusGold = bonusGold;
			result.bonusXP = bonusXp;
			return result;
		}

		private static void CompleteLocation(PlayerState state, DungeonState dungeon, MapLocation location, bool allAlive, bool timeMet)
		{
			Player player = state.Player;
			PlayerCampaign campaign = Campaign(state, dungeon.campaignId);
			PlayerMapLocation progress = campaign.mapLocations.FirstOrDefault(l => l.mapLocation == location.id);
			if (progress == null)
			{
				// A story's dungeon: no campaign keeps its progress.
				return;
			}
			progress.completed = true;
			progress.score = Math.Max(progress.score, 1 + (allAlive ? 1 : 0) + (timeMet ? 1 : 0));
			progress.heroesSurvived |= allAlive;
			progress.timeMet |= timeMet;
			foreach (PlayerMapLocation other in campaign.mapLocations)
			{
				other.isLast = other == progress;
			}
			Mirror(player, progress);
			foreach (PlayerMapLocation other in player.map.locations.Where(l => l.mapLocation != location.id))
			{
				other.isLast = false;
			}

			foreach (int exit in location.exits)
			{
				Unlock(state, campaign, exit);
				MapLocation next = Location(state.Game, exit);
				if (next != null && next.type == MapLocation.Type.REGION)
				{
					MapRegion target = state.Game.Content.map.regions.FirstOrDefault(r => r.id == next.regionId);
					if (target != null)
					{
						Unlock(state, campaign, target.entry);
					}
				}
			}

			campaign.completedDungeons = campaign.mapLocations.Count(l => l.completed);
			campaign.score = campaign.mapLocations.Sum(l => l.score);
			campaign.lastPlayed = GameRules.NowMs();
			if (!campaign.completed && campaign.completedDungeons == campaign.totalDungeons)
			{
				campaign.completed = true;
				campaign.completionRewardStatus = PlayerCampaign.RewardStatus.UNCLAIMED;
				state.MarkUnseen(PlayerUnseen.Type.CAMPAIGN, campaign.campaignId.ToString());
			}
			if (campaign.score >= campaign.maxScore && campaign.maxScoreRewardStatus == PlayerCampaign.RewardStatus.NONE)
			{
				campaign.maxScoreRewardStatus = PlayerCampaign.RewardStatus.UNCLAIMED;
			}
		}

		private static void Unlock(PlayerState state, PlayerCampaign campaign, int locationId)
		{
			Player player = state.Player;
			PlayerMapLocation progress = campaign.mapLocations.FirstOrDefault(l => l.mapLocation == locationId);
			PlayerMapLocation mirror = player.map.locations.FirstOrDefault(l => l.mapLocation == locationId);
			bool wasLocked = (progress ?? mirror) != null && !(progress ?? mirror).unlocked;
			if (progress != null)
			{
				progress.unlocked = true;
			}
			if (mirror != null)
			{
				mirror.unlocked = true;
			}
			if (wasLocked)
			{
				state.MarkUnseen(PlayerUnseen.Type.MAP_LOCATION, locationId.ToString());
			}
		}

		/// <summary>The player's map location entry follows the campaign's one.</summary>
		private static void Mirror(Player player, PlayerMapLocation progress)
		{
			player.map.locations.RemoveAll(l => l.mapLocation == progress.mapLocation);
			player.map.locations.Add(GameRules.Copy(progress));
		}

		/// <summary>POST campaign//defeat/{dungeonId}: the run ends. A retreat (the last room sent
		/// with retreat) pays RETREAT_HARD_CURRENCY_COST and keeps the loot of the rooms won. An
		/// arena fight lost reports its ArenaResult.</summary>
		public static object Defeat(Call c)
		{
			PlayerState state = c.State;
			DungeonState dungeon = Running(c);
			CompleteDungeonParams parameters = c.Body<CompleteDungeonParams>();
			MapLocation location = Location(state.Game, dungeon.locationId);
			if (location != null && location.arenaType != MapLocation.ArenaType.NONE)
			{
				return ArenaEnd(state, dungeon, location, parameters, false, false);
			}
			List<PlayerReward> rewards = new List<PlayerReward>();
			if (parameters.rooms.Any(r => r.retreat))
			{
				state.Spend(Currency.HARD, state.Constant("RETREAT_HARD_CURRENCY_COST", 0));
				HashSet<int> won = new HashSet<int>(parameters.rooms.Where(r => !r.retreat).Select(r => r.dungeonRoomId));
				rewards = dungeon.roomLoot.Where(r => won.Contains(r.roomId)).SelectMany(r => r.loot).Select(GameRules.Copy).ToList();
				state.Grant(rewards);
			}
			ConsumePotions(state, dungeon, parameters);
			return Result(state, dungeon, rewards);
		}

		/// <summary>POST campaign//forfeit/{dungeonId}: the run ends with nothing.</summary>
		public static object Forfeit(Call c)
		{
			PlayerState state = c.State;
			DungeonState dungeon = Running(c);
			ConsumePotions(state, dungeon, c.Body<CompleteDungeonParams>());
			return Result(state, dungeon, new List<PlayerReward>());
		}

		/// <summary>POST campaign//revive: REVIVE_HARD_CURRENCY_COST brings the party back to full.</summary>
		public static object Revive(Call c)
		{
			PlayerState state = c.State;
			DungeonState dungeon = state.Player.dungeon;
			if (dungeon == null)
			{
				throw ApiException.Invalid("No dungeon in progress");
			}
			state.Spend(Currency.HARD, state.Constant("REVIVE_HARD_CURRENCY_COST", 0));
			foreach (CharacterPartyMember member in dungeon.player.party.members)
			{
				GameRules.Heal(member.dungeonCharacter, member.character);
			}
			return state.Reply();
		}

		/// <summary>POST campaign//reset/{campaignId}: the next playthrough starts, locations locked again.</summary>
		public static object ResetCampaign(Call c)
		{
			PlayerState state = c.State;
			int campaignId = c.IntArg("campaignId");
			PlayerCampaign campaign = state.Player.map.campaigns.FirstOrDefault(p => p.campaignId == campaignId);
			if (campaign == null)
			{
				throw ApiException.NotFound("No campaign " + campaignId);
			}
			state.ResetCampaign(campaignId, campaign.currentPlaythrough + 1);
			return state.Reply();
		}

		/// <summary>GET campaign//poll: the player after the energy recharge.</summary>
		public static object Poll(Call c)
		{
			return c.State.Reply();
		}

		/// <summary>A new player's stories: the sections that load their location start, and the
		/// player is put in the first one's dungeon (the client loads it at the start), the same
		/// for every new player (its seeds come from the section).</summary>
		public static void BeginStories(PlayerState state)
		{
			foreach (StorySection section in state.Game.Content.storySections.Where(s => s.autoLoadLocation && s.locationId > 0))
			{
				state.Player.storySectionIds.Add(section.id);
			}
			StorySection first = state.Game.Content.storySections.FirstOrDefault(s => state.Player.storySectionIds.Contains(s.id));
			if (first != null)
			{
				EnterDungeon(state, new PlayerEnterDungeon { locationId = first.locationId }, new Random(first.id));
				if (first.blockXP)
				{
					state.Player.dungeon.xp = 0;
				}
			}
		}

		/// <summary>POST campaign//story/{sectionId} (CompleteStorySection): the section is
		/// completed, its next sections start, and a hero is created when one is sent.</summary>
		public static object CompleteStorySection(Call c)
		{
			PlayerState state = c.State;
			Player player = state.Player;
			int sectionId = c.IntArg("sectionId");
			StorySection section = state.Game.Content.storySections.FirstOrDefault(s => s.id == sectionId);
			if (section == null)
			{
				throw ApiException.NotFound("No story section " + sectionId);
			}
			CompleteStorySection request = c.Body<CompleteStorySection>();
			if (!player.completeSectionIds.Contains(sectionId))
			{
				player.completeSectionIds.Add(sectionId);
			}
			if (!section.repeatable)
			{
				player.storySectionIds.Remove(sectionId);
			}
			// The story's dungeon, if the player is still in it, ends with their last section there.
			if (section.locationId > 0 && !InStory(state, section.locationId) && player.dungeon != null && player.dungeon.locationId == section.locationId)
			{
				player.dungeon = null;
			}
			foreach (int next in section.nextSectionIds.Where(n => !player.storySectionIds.Contains(n)))
			{
				player.storySectionIds.Add(next);
			}

			PlayerCharacterCreate create = request.character;
			if (create != null)
			{
				if (player.characters.Count >= player.characterLimit)
				{
					throw ApiException.Invalid("No room for another hero");
				}
				string name = string.IsNullOrWhiteSpace(create.name) ? "Hero" : create.name.Trim();
				Character hero = state.NewHero(create.classId, create.gender, name, create.faceAssetId, create.hairAssetId, create.skinColorId, create.hairColorId);
				if (player.partyCharacterIds.Count < 3)
				{
					player.partyCharacterIds.Add(hero.id);
				}
				if (!string.IsNullOrWhiteSpace(create.playerName) && !state.Game.AllPlayers.Any(p => p != state && p.Player.name == create.playerName.Trim()))
				{
					player.name = create.playerName.Trim();
				}
			}
			return state.Reply();
		}
	}
}
