// Stand-in for the game's server: its memory. One Game per running server holds the content,
// the users (a stable id per device id) and their players, plus a few stand-in players that show
// up as allies and on leaderboards. PlayerState wraps one Proto.Player with the plain operations
// the endpoints share (currencies, inventory, unseen entries, XP) and builds the replies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Proto;

namespace StandInServer
{
	internal class Game
	{
		public const string UserIdHeader = "X-User-Id";
		public const string DefaultDeviceId = "stand-in-device";

		private readonly Dictionary<string, PlayerState> _players = new Dictionary<string, PlayerState>();
		private readonly List<PlayerState> _standIns = new List<PlayerState>();
		private string _lastUserId;
		private int _nextId;

		public Game(string baseUrl, bool lcd)
		{
			BaseUrl = baseUrl;
			Data = new ContentBuilder(baseUrl, lcd);
			MemoryStream stream = new MemoryStream();
			ProtoBuf.Serializer.Serialize(stream, Content);
			ContentBytes = stream.ToArray();
			Random = new Random(1234);

			string[] names = { "Brannoc", "Ysolde", "Tamsin", "Orrin" };
			int[] levels = { 3, 5, 8, 12 };
			for (int i = 0; i < names.Length; i++)
			{
				PlayerState other = CreatePlayer("standin-" + (i + 1), null, names[i]);
				other.StandIn = true;
				other.NewHero(i % 2 == 0 ? Ids.Mage : Ids.Rogue, i % 2 == 0 ? Gender.FEMALE : Gender.MALE, names[i] + " Vale", 0, 0, 0, 0);
				other.SetLevel(levels[i]);
				other.Player.rankingPoints = 40 * levels[i];
				other.Player.league = new PlayerLeague { leagueId = levels[i] >= 8 ? Ids.LeagueSilver : Ids.LeagueBronze, season = 1, rankingPoints = other.Player.rankingPoints };
				_standIns.Add(other);
				_players[other.Player.id] = other;
			}
			RankLeagues();
		}

		public string BaseUrl { get; private set; }
		public ContentBuilder Data { get; private set; }
		public Content Content { get { return Data.Content; } }
		public byte[] ContentBytes { get; private set; }
		public Random Random { get; private set; }
		public IEnumerable<PlayerState> StandIns { get { return _standIns; } }
		public IEnumerable<PlayerState> AllPlayers { get { return _players.Values; } }

		public string NewId(string prefix)
		{
			return prefix + "-" + (++_nextId);
		}

		public string ConfigJson()
		{
			string b = BaseUrl;
			return "{\"bundle\":{\"Url\":\"" + b + "bundles\"}," +
				"\"content\":{\"Url\":\"" + b + "\",\"SandboxUrl\":\"" + b + "\"}," +
				"\"service\":{\"Url\":\"" + b + "\",\"SandboxUrl\":\"" + b + "\"}," +
				"\"log\":{\"Url\":\"" + b + "log\",\"RemoteEnabled\":false,\"IncludeFilter\":null,\"ExcludeFilter\":null}}";
		}

		/// <summary>The user id of a device: the same device id always gives the same id.</summary>
		private static string UserIdFor(string deviceId)
		{
			uint hash = 2166136261;
			foreach (char c in deviceId)
			{
				hash = (hash ^ c) * 16777619;
			}
			return "p" + hash.ToString("x8");
		}

		/// <summary>Login: the device's player, created on first use, becomes the current user.</summary>
		public PlayerState Login(string deviceId)
		{
			PlayerState state = ForDevice(string.IsNullOrEmpty(deviceId) ? DefaultDeviceId : deviceId);
			_lastUserId = state.Player.id;
			return state;
		}

		/// <summary>The caller's player: the X-User-Id header if it names a known user, else the
		/// deviceId query parameter, else the user who logged in last, else the default device.</summary>
		public PlayerState StateFor(Request request)
		{
			PlayerState state;
			string userId = request.Header(UserIdHeader);
			if (!string.IsNullOrEmpty(userId) && _players.TryGetValue(userId, out state) && !state.StandIn)
			{
				return state;
			}
			string deviceId;
			if (request.Query.TryGetValue("deviceId", out deviceId) && !string.IsNullOrEmpty(deviceId))
			{
				return Login(deviceId);
			}
			if (_lastUserId != null)
			{
				return _players[_lastUserId];
			}
			return Login(DefaultDeviceId);
		}

		public PlayerState Find(string playerId)
		{
			PlayerState state;
			return playerId != null && _players.TryGetValue(playerId, out state) ? state : null;
		}

		private PlayerState ForDevice(string deviceId)
		{
			string id = UserIdFor(deviceId);
			PlayerState state;
			if (!_players.TryGetValue(id, out state))
			{
				state = CreatePlayer(id, deviceId, null);
				_players[id] = state;
				RankLeagues();
			}
			return state;
		}

		/// <summary>The league's players in the leaderboard's order: by ranking points, then by name.</summary>
		public List<PlayerState> LeagueOrder(int leagueId)
		{
			return _players.Values.Where(p => p.Player.league != null && p.Player.league.leagueId == leagueId)
				.OrderByDescending(p => p.Player.rankingPoints).ThenBy(p => p.Player.name).ToList();
		}

		/// <summary>Every player's league rank: their place in their league, from 1, as the leaderboard numbers it.</summary>
		public void RankLeagues()
		{
			foreach (League league in Content.leagues)
			{
				List<PlayerState> ranked = LeagueOrder(league.id);
				for (int i = 0; i < ranked.Count; i++)
				{
					ranked[i].Player.league.rank = i + 1;
				}
			}
		}

		/// <summary>Replaces the user's player with a new one (player reset).</summary>
		public PlayerState Reset(PlayerState old)
		{
			PlayerState state = CreatePlayer(old.Player.id, old.DeviceId, null);
			_players[old.Player.id] = state;
			RankLeagues();
			return state;
		}

		/// <summary>A new player: a warrior hero with a sword, a cap and a spell, some currencies,
		/// a few inventory items, potions in the first potion slot, the campaign's first dungeon
		/// unlocked, a welcome gift and a news message, login rewards, two stand-ins as suggested
		/// allies and a third asking to be one, and the intro story begun (its dungeon entered).</summary>
		public PlayerState CreatePlayer(string id, string deviceId, string name)
		{
			long now = GameRules.NowMs();
			Player player = new Player
			{
				id = id, version = 1, name = name ?? "Player" + id.Substring(Math.Max(0, id.Length - 4)).ToUpperInvariant(),
				level = 1, xp = 0, characterLimit = 3, itemLimit = 100, inventoryLimit = 100, difficulty = 1,
				difficultyMode = Player.DifficultyMode.NORMAL, energyFillRule = new EnergyFillRule { period = 10 },
				energyFillTime = now, arenaEnergyFillTime = now, createdTimestamp = now, lastActive = now,
				currentDeviceId = deviceId ?? string.Empty, compatibilityVersion = 1,
				itemsContentVersion = Content.version, loginRewardsTimestamp = now,
				scrollsAd = new PlayerAdConfig(), emeraldsAd = new PlayerAdConfig(), goldAd = new PlayerAdConfig(),
				ticketsAd = new PlayerAdConfig(), interstitial = new PlayerAdConfig(),
				league = new PlayerLeague { leagueId = Ids.LeagueBronze, season = 1 },
				quest = new PlayerQuest { refreshedTimestamp = now, achievementIds = { Ids.QuestDailyDungeons } },
				map = new PlayerMap { campaignMigrationComplete = true },
			};
			player.requiredXP = Data.XpLevels[0].requiredXP;
			player.league.rankingPoints = player.rankingPoints;
			PlayerState state = new PlayerState(this, player, deviceId);

			state.Add(Currency.SOFT, 500);
			state.Add(Currency.HARD, 20);
			state.Add(Currency.ENERGY, state.Constant("MAX_ENERGY_RECHARGE", 20));
			state.Add(Currency.ARENA_ENERGY, 5);
			state.Add(Currency.ARENA_COIN, 0);
			state.Add(Currency.SOCIAL, 0);
			state.Add(Currency.SKILL_UNLOCK, 1);
			state.Add(Currency.SKILL_UPGRADE, 2);

			Character hero = state.NewHero(Ids.Warrior, Gender.MALE, name == null ? "Aric Stone" : name + " Ashford", 0, 0, 0, 0);
			state.EquipNew(hero, Ids.IronSword, Ids.SlotRightHand);
			state.EquipNew(hero, Ids.LeatherCap, Ids.SlotHead);
			state.EquipNew(hero, Ids.ShieldBash, Ids.SlotSkill1);
			state.Recompute(new[] { hero });
			player.partyCharacterIds.Add(hero.id);

			foreach (int modelId in new[] { Ids.ChainMail, Ids.CopperRing, Ids.Dagger, Ids.Fireball })
			{
				state.AddItem(GameRules.MakeItem(Data.Model(modelId), NewId("item"), 1, ItemModelRarity.Type.COMMON), false);
			}
			state.AddItem(GameRules.MakeItem(Data.Model(Ids.MetalEssence), NewId("item"), 1, ItemModelRarity.Type.COMMON, 6), false);
			state.AddItem(GameRules.MakeItem(Data.Model(Ids.ArcaneDust), NewId("item"), 1, ItemModelRarity.Type.COMMON, 6), false);
			state.AddItem(GameRules.MakeItem(Data.Model(Ids.BronzeKey), NewId("item"), 1, ItemModelRarity.Type.COMMON, 2), false);
			player.equipped.Add(new PlayerItem { item = GameRules.MakeItem(Data.Model(Ids.HealthPotion), NewId("item"), 1, ItemModelRarity.Type.COMMON, 3), slotId = Ids.SlotPotion1 });

			state.ResetCampaign(Ids.Campaign, 1);

			foreach (Product product in Content.products)
			{
				player.products.Add(new PlayerProduct { productId = product.id, stockAvailable = product.stockLimit, unseenVersion = product.unseenVersion });
				if (product.category == Product.Category.GACHA)
				{
					ItemEndpoints.NewSelection(state, state.FindPack(product.packId));
				}
			}
			foreach (Achievement achievement in Content.achievements)
			{
				player.achievements.Add(new PlayerAchievement { achievementId = achievement.id, hidden = achievement.startHidden });
			}
			for (int day = 1; day <= 7; day++)
			{
				player.loginRewards.Add(new LoginReward
				{
					id = "login-" + day, dailyRewardId = day, day = day, packId = Ids.PackLoginRewards,
					status = day == 1 ? LoginReward.Status.READY : LoginReward.Status.UNCLAIMED,
					reward = day % 7 == 0
						? new PlayerPackEntry { packEntryId = 80 + day, name = "LoginReward", currency = new CurrencyAmount { currency = Currency.HARD, value = 10 }, rewardCount = 1 }
						: new PlayerPackEntry { packEntryId = 80 + day, name = "LoginReward", currency = new CurrencyAmount { currency = Currency.SOFT, value = 50 * day }, rewardCount = 1 },
				});
			}

			if (deviceId != null)
			{
				player.messages.Add(new PlayerMessage
				{
					id = NewId("message"), source = PlayerMessage.Source.SYSTEM, title = "MessageWelcomeTitle",
					description = "MessageWelcomeDescription", timestamp = now, rewardPackId = Ids.PackWelcomeGift, showOnStartup = true,
				});
				state.MarkUnseen(PlayerUnseen.Type.MESSAGE, player.messages[0].id);
				player.messages.Add(new PlayerMessage
				{
					id = NewId("message"), source = PlayerMessage.Source.SYSTEM, title = "MessageNewsTitle",
					description = "MessageNewsDescription", timestamp = now, imageLink = new ImageLink { address = "Shop/Gacha" },
				});
				state.MarkUnseen(PlayerUnseen.Type.MESSAGE, player.messages[1].id);
				state.MarkUnseen(PlayerUnseen.Type.LOGIN_REWARD, "login-1");
				foreach (PlayerState other in _standIns.Take(2))
				{
					Ally ally = other.ToAlly(Ally.Status.SUGGESTED);
					player.allies.Add(ally);
				}
				// A third stand-in asks to be the new player's ally.
				PlayerState asking = _standIns[2];
				player.allies.Add(asking.ToAlly(Ally.Status.REQUEST));
				state.MarkUnseen(PlayerUnseen.Type.ALLY, asking.Player.id);
				asking.Player.allies.Add(state.ToAlly(Ally.Status.PENDING));
				player.alliesUpdatedTimestamp = now;
				// The intro story: the start takes the new player into its dungeon.
				CampaignEndpoints.BeginStories(state);
			}
			return state;
		}
	}

	internal class PlayerState
	{
		public PlayerState(Game game, Player player, string deviceId)
		{
			Game = game;
			Player = player;
			DeviceId = deviceId;
		}

		public Game Game { get; private set; }
		public Player Player { get; private set; }
		public string DeviceId { get; private set; }
		public bool StandIn { get; set; }

		/// <summary>The player bytes the client was last sent (the base of a poll patch).</summary>
		public byte[] LastSent { get; private set; }

		/// <summary>The last dungeon entry, replayed by campaign/reenter.</summary>
		public PlayerEnterDungeon LastEnter { get; set; }

		private ContentBuilder Data { get { return Game.Data; } }

		// Currencies.

		public int Balance(Currency currency)
		{
			CurrencyAmount amount = Player.currencies.FirstOrDefault(c => c.currency == currency);
			return amount == null ? 0 : amount.value;
		}

		public void Add(Currency currency, int value)
		{
			CurrencyAmount amount = Player.currencies.FirstOrDefault(c => c.currency == currency);
			if (amount == null)
			{
				amount = new CurrencyAmount { currency = currency };
				Player.currencies.Add(amount);
			}
			amount.value += value;
		}

		/// <summary>Spends the amount or refuses with an Error when the balance is short.</summary>
		public void Spend(CurrencyAmount price)
		{
			if (price == null || price.value <= 0)
			{
				return;
			}
			if (Balance(price.currency) < price.value)
			{
				throw ApiException.Invalid("Not enough " + price.currency + ": " + Balance(price.currency) + " < " + price.value);
			}
			if (price.currency == Currency.ENERGY && Balance(Currency.ENERGY) >= MaxEnergy)
			{
				Player.energyFillTime = GameRules.NowMs();
			}
			if (price.currency == Currency.ARENA_ENERGY && Balance(Currency.ARENA_ENERGY) >= MaxArenaEnergy)
			{
				Player.arenaEnergyFillTime = GameRules.NowMs();
			}
			Add(price.currency, -price.value);
		}

		public void Spend(Currency currency, int value)
		{
			Spend(new CurrencyAmount { currency = currency, value = value });
		}

		public int Constant(string key, int fallback)
		{
			Constant constant = Game.Content.constants.FirstOrDefault(c => c.key == key);
			return constant == null ? fallback : (int)constant.numericValue;
		}

		private int MaxEnergy { get { return Constant("MAX_ENERGY_RECHARGE", 20); } }
		private int MaxArenaEnergy { get { return Constant("MAX_ARENA_ENERGY_RECHARGE", 20); } }

		/// <summary>Energy (and arena energy) come back one point per fill period, up to the maximum.</summary>
		public void Recharge()
		{
			long now = GameRules.NowMs();
			long period = (Player.energyFillRule == null ? 60 : Player.energyFillRule.period) * 60L * 1000L;
			Player.energyFillTime = Refill(Currency.ENERGY, MaxEnergy, Player.energyFillTime, period, now);
			Player.arenaEnergyFillTime = Refill(Currency.ARENA_ENERGY, MaxArenaEnergy, Player.arenaEnergyFillTime, period, now);
		}

		private long Refill(Currency currency, int max, long fillTime, long period, long now)
		{
			while (Balance(currency) < max && now >= fillTime + period)
			{
				Add(currency, 1);
				fillTime += period;
			}
			return fillTime;
		}

		// Items and characters.

		public Item FindInventory(string itemId)
		{
			return Player.inventory.FirstOrDefault(i => i.id == itemId);
		}

		/// <summary>An owned item wherever it is (inventory, player slots, a hero), or null.</summary>
		public Item FindOwned(string itemId)
		{
			return FindInventory(itemId)
				?? Player.equipped.Where(p => p.item.id == itemId).Select(p => p.item).FirstOrDefault()
				?? Player.characters.SelectMany(c => c.items).Where(c => c.item.id == itemId).Select(c => c.item).FirstOrDefault();
		}

		public Character FindCharacter(string characterId)
		{
			Character character = Player.characters.FirstOrDefault(c => c.id == characterId);
			if (character == null)
			{
				throw ApiException.NotFound("No hero " + characterId);
			}
			return character;
		}

		public ItemModel ModelOf(Item item)
		{
			ItemModel model = Game.Content.items.FirstOrDefault(m => m.id == item.modelId);
			if (model == null)
			{
				throw ApiException.NotFound("No item model " + item.modelId);
			}
			return model;
		}

		/// <summary>Puts an item into the inventory; a stackable one joins a stack of its model.</summary>
		public Item AddItem(Item item, bool unseen = true)
		{
			ItemModel model = ModelOf(item);
			if (model.stackable)
			{
				Item stack = Player.inventory.FirstOrDefault(i => i.modelId == item.modelId)
					?? Player.equipped.Where(p => p.item.modelId == item.modelId).Select(p => p.item).FirstOrDefault();
				if (stack != null)
				{
					stack.quantity += Math.Max(1, item.quantity);
					return stack;
				}
			}
			Player.inventory.Add(item);
			Player.inventoryFull = Player.inventory.Count >= Player.inventoryLimit;
			if (unseen)
			{
				MarkUnseen(PlayerUnseen.Type.ITEM, item.id);
			}
			return item;
		}

		/// <summary>Takes quantity of a model out of the inventory stacks (a stack at zero goes).</summary>
		public void RemoveQuantity(int modelId, int quantity)
		{
			foreach (Item stack in Player.inventory.Where(i => i.modelId == modelId).ToList())
			{
				int take = Math.Min(quantity, stack.quantity);
				stack.quantity -= take;
				quantity -= take;
				if (stack.quantity <= 0)
				{
					Player.inventory.Remove(stack);
				}
				if (quantity == 0)
				{
					break;
				}
			}
			Player.inventoryFull = Player.inventory.Count >= Player.inventoryLimit;
		}

		public int QuantityOwned(int modelId)
		{
			return Player.inventory.Where(i => i.modelId == modelId).Sum(i => i.quantity);
		}

		public Character NewHero(int classId, Gender gender, string name, int faceAssetId, int hairAssetId, int skinColorId, int hairColorId)
		{
			CharacterOptions options = Game.Content.characterOptions.FirstOrDefault(o => o.classId == classId && o.gender == gender);
			CharacterClass characterClass = Game.Content.classes.FirstOrDefault(c => c.id == classId);
			if (characterClass == null || options == null)
			{
				throw ApiException.Invalid("No hero class " + classId + " for " + gender);
			}
			Character hero = new Character
			{
				id = Game.NewId("hero"), type = Character.Type.PLAYER_CHARACTER, playerId = Player.id, name = name, classId = classId,
				level = Player.level, gender = gender, radius = 0.5, affinity = Element.NONE,
				assetId = Game.Content.assets.First(a => a.path == ContentBuilder.HeroAssetFolder(characterClass, gender) + "/Body").id,
				faceAssetId = options.faceAssetIds.Contains(faceAssetId) ? faceAssetId : options.faceAssetIds[0],
				hairAssetId = options.hairAssetIds.Contains(hairAssetId) ? hairAssetId : options.hairAssetIds[0],
				skinColorId = options.skinColors.Any(c => c.id == skinColorId) ? skinColorId : options.skinColors[0].id,
				hairColorId = options.hairColors.Any(c => c.id == hairColorId) ? hairColorId : options.hairColors[0].id,
			};
			Player.characters.Add(hero);
			Recompute(new[] { hero });
			return hero;
		}

		public void EquipNew(Character hero, int modelId, int slotId)
		{
			hero.items.Add(new CharacterItem { item = GameRules.MakeItem(Data.Model(modelId), Game.NewId("item"), hero.level, ItemModelRarity.Type.COMMON), slotId = slotId });
		}

		/// <summary>The heroes' attributes from their level and items again, and the player's rating.</summary>
		public void Recompute(IEnumerable<Character> heroes)
		{
			foreach (Character hero in heroes.Where(h => h != null).Distinct())
			{
				GameRules.SetHeroAttributes(hero, Data);
			}
			Player.rating = Player.characters.Sum(h => h.rating);
		}

		/// <summary>One craft of an owned item (see GameRules.Upgrade); the heroes wearing it follow.</summary>
		public void Upgrade(Item item)
		{
			GameRules.Upgrade(item, ModelOf(item));
			Recompute(Player.characters.Where(h => h.items.Any(i => i.item == item)));
		}

		// Unseen entries.

		public void MarkUnseen(PlayerUnseen.Type type, string targetId)
		{
			if (Player.unseen.Any(u => u.type == type && u.targetId == targetId))
			{
				return;
			}
			Player.unseen.Add(new PlayerUnseen { id = ++Player.unseenAutoIncrement, type = type, targetId = targetId });
		}

		public void MarkSeen(PlayerUnseen.Type type, string targetId)
		{
			Player.unseen.RemoveAll(u => u.type == type && u.targetId == targetId);
		}

		// Rewards and progress.

		/// <summary>Grants rewards: currencies to the balance, items to the inventory, a shield to
		/// the shield time. A stacked item reward is reported with its stack's id.</summary>
		public void Grant(IEnumerable<PlayerReward> rewards)
		{
			foreach (PlayerReward reward in rewards)
			{
				switch (reward.type)
				{
					case PlayerReward.Type.CURRENCY:
						Add(reward.currency.currency, reward.currency.value);
						break;
					case PlayerReward.Type.SHIELD:
						Player.shieldExpires = Math.Max(Player.shieldExpires, GameRules.NowMs()) + reward.shieldHours * 3600L * 1000L;
						break;
					case PlayerReward.Type.ITEM:
						Item added = AddItem(GameRules.Copy(reward.item));
						reward.item.id = added.id;
						break;
				}
			}
		}

		public Pack FindPack(int packId)
		{
			Pack pack = Game.Content.packs.FirstOrDefault(p => p.id == packId);
			if (pack == null)
			{
				throw ApiException.NotFound("No pack " + packId);
			}
			return pack;
		}

		public List<PlayerReward> OpenPack(int packId, int times = 1)
		{
			Pack pack = FindPack(packId);
			List<PlayerReward> rewards = new List<PlayerReward>();
			for (int i = 0; i < times; i++)
			{
				rewards.AddRange(GameRules.OpenPack(Game, pack, Player.level, Game.Random));
			}
			return rewards;
		}

		/// <summary>Each entry given once as a guaranteed one of the pack packId (a gacha's won entry, a message's own rewards).</summary>
		public List<PlayerReward> OpenEntries(int packId, IEnumerable<PackEntry> entries)
		{
			Pack pack = new Pack { id = packId, draws = new Int32Range { min = 0, max = 0 } };
			foreach (PackEntry entry in entries)
			{
				PackEntry guaranteed = GameRules.Copy(entry);
				guaranteed.type = PackEntry.Type.GUARANTEED;
				pack.entries.Add(guaranteed);
			}
			return GameRules.OpenPack(Game, pack, Player.level, Game.Random);
		}

		/// <summary>Adds XP; each time the level's requirement is met the player (and every hero)
		/// goes up a level and gets that level's spell points and full energy.</summary>
		public void AddXp(int xp)
		{
			Player.xp += xp;
			while (Player.level < Data.XpLevels.Count && Player.xp >= Player.requiredXP)
			{
				XPLevel reached = Data.XpLevels[Player.level - 1];
				Player.xp -= Player.requiredXP;
				SetLevel(Player.level + 1);
				Add(Currency.SKILL_UPGRADE, reached.spellUpgrades);
				Add(Currency.SKILL_UNLOCK, reached.spellUnlocks);
				if (Balance(Currency.ENERGY) < MaxEnergy)
				{
					Add(Currency.ENERGY, MaxEnergy - Balance(Currency.ENERGY));
				}
			}
		}

		public void SetLevel(int level)
		{
			Player.level = level;
			Player.requiredXP = Data.XpLevels[Math.Min(level, Data.XpLevels.Count) - 1].requiredXP;
			foreach (Character hero in Player.characters)
			{
				hero.level = level;
			}
			Recompute(Player.characters);
		}

		/// <summary>Starts (or restarts) a campaign playthrough: every dungeon of the campaign's
		/// regions locked and not completed, except the root region's entry (arenas are no part of it).</summary>
		public void ResetCampaign(int campaignId, int playthrough)
		{
			Map map = Game.Content.map;
			PlayerCampaign campaign = Player.map.campaigns.FirstOrDefault(c => c.campaignId == campaignId);
			if (campaign == null)
			{
				campaign = new PlayerCampaign { campaignId = campaignId, unlocked = true };
				Player.map.campaigns.Add(campaign);
			}
			campaign.currentPlaythrough = playthrough;
			campaign.completed = false;
			campaign.score = 0;
			campaign.completedDungeons = 0;
			campaign.completionRewardStatus = PlayerCampaign.RewardStatus.NONE;
			campaign.maxScoreRewardStatus = PlayerCampaign.RewardStatus.NONE;
			campaign.mapLocations.Clear();
			Player.map.locations.Clear();

			int entry = map.regions.First(r => r.id == map.root).entry;
			foreach (MapRegion region in map.regions.Where(r => r.campaign.Any(c => c.id == campaignId)))
			{
				foreach (MapLocation location in region.locations)
				{
					bool unlocked = location.id == entry;
					PlayerMapLocation state = new PlayerMapLocation { mapLocation = location.id, unlocked = unlocked, currentPlaythrough = true, difficultyLevel = 1, campaignDifficultyId = campaignId };
					Player.map.locations.Add(GameRules.Copy(state));
					if (location.type == MapLocation.Type.DUNGEON && location.arenaType == MapLocation.ArenaType.NONE)
					{
						campaign.mapLocations.Add(state);
					}
				}
			}
			campaign.totalDungeons = campaign.mapLocations.Count;
			campaign.maxScore = 3 * campaign.totalDungeons;
		}

		/// <summary>This player as another player sees them in an ally or leaderboard list.</summary>
		public Ally ToAlly(Ally.Status status)
		{
			Ally ally = new Ally
			{
				playerId = Player.id, status = status, name = Player.name, level = Player.level, lastActive = Player.lastActive,
				lastUpdated = GameRules.NowMs(), mapLocationId = Player.map.locations.Where(l => l.unlocked).Select(l => l.mapLocation).LastOrDefault(),
				playthrough = Player.map.campaigns.Select(c => c.currentPlaythrough).FirstOrDefault(), rating = Player.rating, rankingPoints = Player.rankingPoints,
				league = Player.league == null ? null : GameRules.Copy(Player.league),
			};
			ally.characterClassIds.AddRange(Player.characters.Select(c => c.classId));
			return ally;
		}

		// Replies.

		private byte[] Serialize()
		{
			MemoryStream stream = new MemoryStream();
			ProtoBuf.Serializer.Serialize(stream, Player);
			return stream.ToArray();
		}

		/// <summary>The player's bytes now; the version goes up when they differ from the last sent.</summary>
		private byte[] Current(out bool changed)
		{
			byte[] bytes = Serialize();
			changed = LastSent == null || !bytes.AsSpan().SequenceEqual(LastSent);
			if (changed && LastSent != null)
			{
				Player.version++;
				bytes = Serialize();
			}
			return bytes;
		}

		/// <summary>The full player (PlayerOrPatch.player).</summary>
		public PlayerOrPatch Reply()
		{
			bool changed;
			byte[] bytes = Current(out changed);
			LastSent = bytes;
			return new PlayerOrPatch { player = bytes };
		}

		/// <summary>The player as another player loads it (nothing recorded as sent).</summary>
		public PlayerOrPatch View()
		{
			return new PlayerOrPatch { player = Serialize() };
		}

		/// <summary>Poll: unchanged, or a patch against the bytes the client was last sent (the
		/// common prefix and suffix are copied, the middle is sent as data).</summary>
		public PlayerPollResult Poll()
		{
			bool changed;
			byte[] previous = LastSent;
			byte[] bytes = Current(out changed);
			LastSent = bytes;
			if (!changed)
			{
				return new PlayerPollResult { changed = false };
			}
			if (previous == null)
			{
				return new PlayerPollResult { changed = true, playerOrPatch = new PlayerOrPatch { player = bytes } };
			}
			return new PlayerPollResult { changed = true, playerOrPatch = new PlayerOrPatch { patch = Diff(previous, bytes) } };
		}

		public static Patch Diff(byte[] previous, byte[] next)
		{
			int prefix = 0;
			while (prefix < previous.Length && prefix < next.Length && previous[prefix] == next[prefix])
			{
				prefix++;
			}
			int suffix = 0;
			while (suffix < previous.Length - prefix && suffix < next.Length - prefix && previous[previous.Length - 1 - suffix] == next[next.Length - 1 - suffix])
			{
				suffix++;
			}

			Patch patch = new Patch();
			if (prefix > 0)
			{
				patch.instructions.Add(new PatchDataOrCopy { offset = 0, length = prefix });
			}
			int middle = next.Length - prefix - suffix;
			if (middle > 0)
			{
				byte[] data = new byte[middle];
				Buffer.BlockCopy(next, prefix, data, 0, middle);
				patch.instructions.Add(new PatchDataOrCopy { data = data });
			}
			if (suffix > 0)
			{
				patch.instructions.Add(new PatchDataOrCopy { offset = previous.Length - suffix, length = suffix });
			}
			return patch;
		}
	}
}
