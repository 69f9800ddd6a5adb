/*
 * Wraps a Proto.Player message with lookup tables and filtered views for the UI to read. The
 * constructor stores the proto and the Content tables, then PopulateCollections turns the raw
 * lists into lists and dictionaries of items, characters, products, allies, messages,
 * achievements, login rewards, arena results and campaigns. Each of these also gets an "unseen"
 * dictionary, built from the Unseen list. Many properties read Data directly or are LINQ queries
 * that run again on every enumeration, while the dictionaries are snapshots taken during
 * construction. After construction, only Seen, UpdateParty and the lazily cached ItemsByModelId
 * change state.
 */
using Proto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Service
{
    /// <summary>
    /// Represents the player response message in the game.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Filled from Data.completeSectionIds in PopulateCollections; GetAutoLoadStoryLocation
        /// reads it to skip story sections that are already finished.
        /// </summary>
        public HashSet<int> CompletedStorySectionIds;

        /// <summary>
        /// Any entry of the proto's unseen list whose id matches an entry in seen is dropped from
        /// Unseen, so the caller can pass entries already marked seen on this side.
        /// </summary>
        public Player(global::Proto.Player proto, Content content, List<PlayerUnseen> seen)
        {
            // Content and Data must be assigned before PopulateCollections runs, because unseen
            // queries such as UnseenMapLocations read the Content property and every builder reads
            // Data.
            this.Content = content;
            Data = proto;

            PopulateCollections(content, seen);
        }

        public Content Content { get; private set; }
        public global::Proto.Player Data { get; private set; }

        public string Id { get { return Data.id; } }
        public int Level { get { return Data.level; } }
        public string Name { get { return Data.name; } }

        public List<PlayerCharacter> Characters { get; private set; }
        public Dictionary<string, PlayerCharacter> CharactersById { get; private set; }
        public Dictionary<int, PlayerCharacter> CharactersByClass { get; private set; }

        /// <summary>
        /// Reads the list built in PopulateCollections, so it is false when the proto has no
        /// characters.
        /// </summary>
        public bool HasCharacter { get { return Characters.Count > 0; } }

        public List<PlayerCharacter> Party { get; private set; }
        public string PartyAllyId { get; private set; }

        public Dictionary<Currency, int> Currencies { get; private set; }
        public List<Item> Inventory { get; private set; }
        public bool InventoryFull { get { return Data.inventoryFull; } }
        public List<Item> Items { get; private set; }
        public List<Item> Keys { get; private set; }
        public List<Item> Substances { get; private set; }
        public List<Item> Potions { get; private set; }
        public List<Item> Skills { get; private set; }

        public Dictionary<string, Item> ItemsById { get; private set; }

        /// <summary>
        /// Cache behind ItemsByModelId; it stays null until the first read and is never rebuilt,
        /// since Items does not change after construction.
        /// </summary>
        private Dictionary<int, Item> _itemsByModelId;
        public Dictionary<int, Item> ItemsByModelId
        {
            get { return GetItemsByModelId(); }
        }

        public List<PlayerItem> Equipped { get; private set; }

        public DungeonState Dungeon { get; private set; }
        public List<PlayerPack> Packs { get; private set; }
        public List<PlayerProduct> Products { get; private set; }
        public Dictionary<int, PlayerProduct> ProductsById { get; private set; }

        public global::Proto.Player.DifficultyMode DifficultyMode { get { return Data.difficultyMode; } }

        /// <summary>
        /// Each enumeration of the ally queries filters Data.allies again, so changes made to that
        /// proto list later show up, unlike AlliesById, which is a snapshot.
        /// </summary>
        public IEnumerable<Proto.Ally> ApprovedAllies
        {
            get
            {
                return
                    from a in Data.allies
                    where a.status == Ally.Status.Approved
                    select a;
            }
        }
        public IEnumerable<Proto.Ally> SuggestedAllies
        {
            get
            {
                return
                    from a in Data.allies
                    where a.status == Ally.Status.Suggested
                    select a;
            }
        }
        public IEnumerable<Proto.Ally> RequestedAllies
        {
            get
            {
                return
                    from a in Data.allies
                    where a.status == Ally.Status.Sent
                    select a;
            }
        }
        /// <summary>
        /// Union of Approved and Suggested; Sent allies are excluded.
        /// </summary>
        public IEnumerable<Proto.Ally> UsableAllies
        {
            get
            {
                return
                    from a in Data.allies
                    where a.status == Ally.Status.Approved || a.status == Ally.Status.Suggested
                    select a;
            }
        }

        public Dictionary<string, Proto.Ally> AlliesById { get; private set; }

        /// <summary>
        /// Gifts and Messages split Data.messages by opposite conditions, so each message is in
        /// exactly one of them: a gift has a nonzero rewardPackId or a custom reward.
        /// </summary>
        public IEnumerable<Proto.PlayerMessage> Gifts
        {
            get
            {
                return
                    from a in Data.messages
                    where a.rewardPackId != 0 || a.customReward != null
                    select a;
            }
        }

        public IEnumerable<Proto.PlayerMessage> Messages
        {
            get
            {
                return
                    from a in Data.messages
                    where a.rewardPackId == 0 && a.customReward == null
                    select a;
            }
        }

        public Dictionary<string, PlayerMessage> MessagesById { get; private set; }

        public Dictionary<string, Item> UnseenItemsById { get; private set; }
        public Dictionary<string, Ally> UnseenAlliesById { get; private set; }
        public Dictionary<int, MapLocation> UnseenLocationsById { get; private set; }
        public Dictionary<string, PlayerMessage> UnseenMessagesById { get; private set; }
        public Dictionary<int, PlayerProduct> UnseenProductsById { get; private set; }
        public List<PlayerAchievement> Achievements { get; private set; }
        public Dictionary<int, PlayerAchievement> AchievementsById { get; private set; }
        public Dictionary<int, PlayerAchievement> UnseenAchievementsById { get; private set; }
        public Dictionary<int, PlayerCampaign> UnseenCampaignsById { get; private set; }

        /// <summary>
        /// With no map, a new empty list is returned on each call, so anything added to that result
        /// is lost.
        /// </summary>
        public List<PlayerCampaign> Campaigns
        {
            get
            {
                if (Map == null)
                {
                    return new List<PlayerCampaign>();
                }

                return Map.campaigns;
            }
        }

        public Dictionary<int, PlayerCampaign> CampaignsById { get; private set; }

        public List<LoginReward> LoginRewards
        {
            get
            {
                return Data.loginRewards;
            }
        }

        /// <summary>
        /// Missed rewards count as claimable, so MissedRewards is always a subset of this query.
        /// </summary>
        public IEnumerable<LoginReward> ClaimableRewards
        {
            get
            {
                return
                    from r in LoginRewards
                    where r.status == LoginReward.Status.Claimable || r.status == LoginReward.Status.Missed
                    select r;
            }
        }

        public IEnumerable<LoginReward> MissedRewards
        {
            get
            {
                return
                    from r in LoginRewards
                    where r.status == LoginReward.Status.Missed
                    select r;
            }
        }

        public Dictionary<string, LoginReward> LoginRewardsById { get; private set; }
        public Dictionary<string, LoginReward> UnseenLoginRewardsById { get; private set; }

        public int UnlockPoints { get { return Balance(Currency.UNLOCK_POINTS); } }
        public int UpgradePoints { get { return Balance(Currency.UPGRADE_POINTS); } }

        public bool CraftingUnlocked { get { return IsCraftingUnlocked(); } }

        public bool RemoteLogging { get { return Data.remoteLogging; } }

        /// <summary>
        /// Any positive paid timestamp means the player has paid; zero or negative means not.
        /// </summary>
        public bool HasPaid { get { return Data.paidTimestamp > 0L; } }

        public PlayerMap Map { get { return Data.map; } }
        /// <summary>
        /// The campaign id comes from the PLAYTHROUGH_1_CAMPAIGN_ID constant, defaulting to 0.
        /// Data.map is dereferenced without a check, so callers must make sure the map exists, as
        /// IsCraftingUnlocked does.
        /// </summary>
        public global::Proto.PlayerCampaign FirstCampaign
        {
            get
            {
                var campaignId = Content.GetIntConstant("PLAYTHROUGH_1_CAMPAIGN_ID", 0);
                return Data.map.campaigns.FirstOrDefault(c => c.campaignId == campaignId);
            }
        }

        public string CurrentDeviceId { get { return Data.currentDeviceId; } }

        public int Rating { get { return Data.rating; } }
        public int RankingPoints { get { return Data.rankingPoints; } }
        public PlayerLeague PlayerLeague { get { return Data.league; } }
        /// <summary>
        /// 0 stands for "no league" when the proto has no league entry.
        /// </summary>
        public int LeagueId { get { return (PlayerLeague == null ? 0 : PlayerLeague.leagueId); } }
        /// <summary>
        /// Returns null when LeagueId, including the 0 used for "no league", has no entry in
        /// Content.Leagues.
        /// </summary>
        public League League
        {
            get
            {
                var leaguesById = Content.Leagues;
                if (!leaguesById.ContainsKey(LeagueId))
                {
                    return null;
                }

                return leaguesById[LeagueId];
            }
        }
        public List<PlayerLeague> PreviousLeagues { get { return Data.previousLeagues; } }
        public List<ArenaResult> RankedArenaResults { get { return Data.rankedArenaResults; } }
        public List<ArenaResult> UnrankedArenaResults { get { return Data.casualArenaResults; } }
        public Dictionary<string, ArenaResult> RankedArenaResultsById { get; private set; }
        public Dictionary<string, ArenaResult> UnrankedArenaResultsById { get; private set; }
        public Dictionary<string, ArenaResult> UnseenArenaResultsById { get; private set; }

        public List<PlayerUnseen> Unseen { get; private set; }

        /// <summary>
        /// Unseen entries whose target is not in ItemsById are skipped. Distinct collapses repeats,
        /// so two unseen entries for the same item id yield that item once, at the position of its
        /// first entry.
        /// </summary>
        public IEnumerable<Item> UnseenItems
        {
            get
            {
                return
                    (from u in Unseen
                     where u.type == PlayerUnseen.Type.Item && ItemsById.ContainsKey(u.targetId)
                     select u.targetId).Distinct().Select(id => ItemsById[id]);
            }
        }

        /// <summary>
        /// Keeps unseen equipment and skills that this player can equip, as decided by
        /// Item.CanEquipToPlayer.
        /// </summary>
        public IEnumerable<Item> UnseenEquippable
        {
            get
            {
                return (UnseenItems)
                    .Where(item => item.IsEquipment || item.IsSkill)
                    .Where(item => item.CanEquipToPlayer(this));
            }
        }

        public IEnumerable<Item> UnseenSkills
        {
            get
            {
                return (UnseenItems)
                    .Where(item => item.IsSkill);
            }
        }

        public IEnumerable<Proto.Ally> UnseenAllies
        {
            get
            {
                return
                    (from u in Unseen
                     where u.type == PlayerUnseen.Type.Ally && AlliesById.ContainsKey(u.targetId)
                     select u.targetId).Distinct().Select(id => AlliesById[id]);
            }
        }

        public IEnumerable<Ally> UnseenApprovedAllies
        {
            get
            {
                return
                        from a in UnseenAllies
                        where a.status == Ally.Status.Approved
                        select a;
            }
        }

        public IEnumerable<Ally> UnseenRequestedAllies
        {
            get
            {
                return
                        from a in UnseenAllies
                        where a.status == Ally.Status.Sent
                        select a;
            }
        }

        /// <summary>
        /// Unseen entries pointing at messages absent from MessagesById are ignored; the two
        /// queries below split the result with the same gift rule as Gifts and Messages.
        /// </summary>
        public IEnumerable<PlayerMessage> UnseenMessages
        {
            get
            {
                return
                    (from u in Unseen
                     where u.type == PlayerUnseen.Type.Message && MessagesById.ContainsKey(u.targetId)
                     select u.targetId).Distinct().Select(id => MessagesById[id]);
            }
        }

        public IEnumerable<PlayerMessage> UnseenGiftMessages
        {
            get
            {
                return
                       from a in UnseenMessages
                       where a.rewardPackId != 0 || a.customReward != null
                       select a;
            }
        }

        public IEnumerable<PlayerMessage> UnseenInboxMessages
        {
            get
            {
                return
                       from a in UnseenMessages
                       where a.rewardPackId == 0 && a.customReward == null
                       select a;
            }
        }

        /// <summary>
        /// Product target ids are stored as strings and parsed with int.Parse, which throws
        /// FormatException for a non-numeric targetId during enumeration. The same applies to the
        /// map location, achievement and campaign queries below.
        /// </summary>
        public IEnumerable<PlayerProduct> UnseenProducts
        {
            get
            {
                return
                    (from u in Unseen
                     where u.type == PlayerUnseen.Type.Product && ProductsById.ContainsKey(int.Parse(u.targetId))
                     select u.targetId).Distinct().Select(id => ProductsById[int.Parse(id)]);
            }
        }

        public IEnumerable<MapLocation> UnseenMapLocations
        {
            get
            {
                return
                    (from u in Unseen
                     where u.type == PlayerUnseen.Type.MapLocation && Content.MapLocations.ContainsKey(int.Parse(u.targetId))
                     select u.targetId).Distinct().Select(id => Content.MapLocations[int.Parse(id)]);
            }
        }

        /// <summary>
        /// Returns both achievements and quests; UnseenAchievements and UnseenQuests apply the same
        /// lookup and then split on AchievementData.isQuest.
        /// </summary>
        public IEnumerable<PlayerAchievement> UnseenAchievementsAndQuests
        {
            get
            {
                return
                    (from u in Unseen
                     where u.type == PlayerUnseen.Type.Achievement && AchievementsById.ContainsKey(int.Parse(u.targetId))
                     select u.targetId).Distinct().Select(id => AchievementsById[int.Parse(id)]);
            }
        }

        public IEnumerable<PlayerAchievement> UnseenAchievements
        {
            get
            {
                return
                    (from u in Unseen
                     where u.type == PlayerUnseen.Type.Achievement && AchievementsById.ContainsKey(int.Parse(u.targetId))
                     select u.targetId).Distinct().Select(id => AchievementsById[int.Parse(id)]).Where(a => !a.AchievementData.isQuest);
            }
        }

        public IEnumerable<PlayerAchievement> UnseenQuests
        {
            get
            {
                return
                    (from u in Unseen
                     where u.type == PlayerUnseen.Type.Achievement && AchievementsById.ContainsKey(int.Parse(u.targetId))
                     select u.targetId).Distinct().Select(id => AchievementsById[int.Parse(id)]).Where(a => a.AchievementData.isQuest);
            }
        }

        public IEnumerable<LoginReward> UnseenLoginRewards
        {
            get
            {
                return
                    (from u in Unseen
                     where u.type == PlayerUnseen.Type.LoginReward && LoginRewardsById.ContainsKey(u.targetId)
                     select u.targetId).Distinct().Select(id => LoginRewardsById[id]);
            }
        }

        /// <summary>
        /// Arena entries are checked against both ranked and unranked tables. No Distinct is
        /// applied here, so a repeated unseen entry yields the same result twice; the dictionaries
        /// built from these queries collapse such repeats by id.
        /// </summary>
        public IEnumerable<ArenaResult> UnseenRankedArenaResults
        {
            get
            {
                return
                    (from u in Unseen
                     where u.type == PlayerUnseen.Type.Arena && RankedArenaResultsById.ContainsKey(u.targetId)
                     select u.targetId).Select(id => RankedArenaResultsById[id]);
            }
        }

        public IEnumerable<ArenaResult> UnseenUnrankedArenaResults
        {
            get
            {
                return
                    (from u in Unseen
                     where u.type == PlayerUnseen.Type.Arena && UnrankedArenaResultsById.ContainsKey(u.targetId)
                     select u.targetId).Select(id => UnrankedArenaResultsById[id]);
            }
        }

        public IEnumerable<Proto.PlayerCampaign> UnseenCampaigns
        {
            get
            {
                return
                    (from u in Unseen
                     where u.type == PlayerUnseen.Type.Campaign && CampaignsById.ContainsKey(int.Parse(u.targetId))
                     select u.targetId).Distinct().Select(id => CampaignsById[int.Parse(id)]);
            }
        }

        public int Energy { get { return Balance(Currency.ENERGY); } }
        /// <summary>
        /// The fill rule period is treated as minutes and added to energyFillTime in milliseconds.
        /// With no rule the period is 60, so the result is energyFillTime + 60 * 60 * 1000 =
        /// energyFillTime + 3,600,000 before conversion by Timestamp.GetDateTime.
        /// </summary>
        public DateTime EnergyRechargeTime
        {
            get
            {
                var rule = Data.energyFillRule;
                var period = 60;
                if (rule != null)
                {
                    period = rule.period;
                }

                var fillTime = Data.energyFillTime;
                var time = fillTime + (period * 60 * 1000);
                return Timestamp.GetDateTime(time);
            }
        }

        /// <summary>
        /// The cap comes from the MAX_ENERGY_RECHARGE constant, defaulting to 20; energy above it
        /// counts as full, not as recharging.
        /// </summary>
        public int EnergyRechargeMax { get { return Content.GetIntConstant("MAX_ENERGY_RECHARGE", 20); } }

        public bool IsEnergyEmpty { get { return Energy <= 0; } }
        public bool IsEnergyRechargeMax { get { return Energy >= EnergyRechargeMax; } }
        public bool IsEnergyRecharging { get { return Energy < EnergyRechargeMax; } }
        /// <summary>
        /// At or above the cap a recharge is never due. For example, with Energy 5, a cap of 20 and
        /// a recharge time of 12:00, any t from 12:00 onward returns true.
        /// </summary>
        public bool IsEnergyRechargeDue(DateTime t)
        {
            if (IsEnergyRechargeMax)
            {
                return false;
            }

            return t >= EnergyRechargeTime;
        }

        public int ArenaEnergy { get { return Balance(Currency.ARENA_ENERGY); } }
        /// <summary>
        /// Reads the same energyFillRule and energyFillTime fields as EnergyRechargeTime, with the
        /// same 60-minute default and millisecond arithmetic.
        /// </summary>
        public DateTime ArenaEnergyRechargeTime
        {
            get
            {
                var rule = Data.energyFillRule;
                var period = 60;
                if (rule != null)
                {
                    period = rule.period;
                }

                var fillTime = Data.energyFillTime;
                var time = fillTime + (period * 60 * 1000);
                return Timestamp.GetDateTime(time);
            }
        }

        /// <summary>
        /// The cap comes from the MAX_ARENA_ENERGY_RECHARGE constant, defaulting to 20.
        /// </summary>
        public int ArenaEnergyRechargeMax { get { return Content.GetIntConstant("MAX_ARENA_ENERGY_RECHARGE", 20); } }

        public bool IsArenaEnergyEmpty { get { return ArenaEnergy <= 0; } }
        public bool IsArenaEnergyRechargeMax { get { return ArenaEnergy >= ArenaEnergyRechargeMax; } }
        public bool IsArenaEnergyRecharging { get { return ArenaEnergy < ArenaEnergyRechargeMax; } }
        public bool IsArenaEnergyRechargeDue(DateTime t)
        {
            if (IsArenaEnergyRechargeMax)
            {
                return false;
            }

            return t >= ArenaEnergyRechargeTime;
        }

        /// <summary>
        /// Matches on item instance id, covering inventory, player-equipped items and items
        /// equipped on characters, since all of them are put into ItemsById.
        /// </summary>
        public bool Owns(string itemId)
        {
            return ItemsById.ContainsKey(itemId);
        }

        public bool Owns(Item item)
        {
            if (item == null)
            {
                return false;
            }

            return ItemsById.ContainsKey(item.Id);
        }

        /// <summary>
        /// Looks at model id, not instance id, and only at the first item stored for that model in
        /// ItemsByModelId, so the quantity tested is that single item's quantity.
        /// </summary>
        public bool Owns(int itemModelId)
        {
            return ItemsByModelId.ContainsKey(itemModelId) && ItemsByModelId[itemModelId].Quantity > 0;
        }

        /// <summary>
        /// Checks both the player-level equipped list and every character's equipped list.
        /// </summary>
        public bool IsEquipped(int itemModelId)
        {
            return
                Equipped.Any(item => item.Item.Model.id == itemModelId) ||
                Characters.Any(character => character.Equipped.Any(item => item.Item.Model.id == itemModelId));
        }

        /// <summary>
        /// A currency the player has no entry for reads as 0, because TryGetValue leaves val at its
        /// default.
        /// </summary>
        public int Balance(Currency currency)
        {
            int val = 0;
            Currencies.TryGetValue(currency, out val);
            return val;
        }

        /// <summary>
        /// A null amount means no cost, so it is always affordable.
        /// </summary>
        public bool CanAfford(CurrencyAmount amount)
        {
            return amount == null || CanAfford(amount.currency, amount.value);
        }

        public bool CanAfford(Currency currency, int amount)
        {
            return Balance(currency) >= amount;
        }

        /// <summary>
        /// Sums only Inventory, so items equipped by the player or by a character do not count
        /// toward the owned quantity.
        /// </summary>
        public int QuantityOwned(int modelId)
        {
            return Inventory.Where(item => item.Model.id == modelId).Sum(item => item.Quantity);
        }

        public bool HasEnough(Proto.ItemModelQuantity quantity)
        {
            if (quantity == null)
            {
                return true;
            }

            int ownedQty = QuantityOwned(quantity.modelId);
            return ownedQty >= quantity.quantity;
        }
        /// <summary>
        /// A null or empty list needs nothing, so it returns true.
        /// </summary>
        public bool HasEnough(List<Proto.ItemModelQuantity> quantities)
        {
            if (quantities == null || quantities.Count == 0)
            {
                return true;
            }

            // aggregate quantities, since recipes might have same item in multiple slots
            var distinctQuantities = from q in quantities
                                     group q by q.modelId
                                     into ql
                                     select new ItemModelQuantity()
                                     {
                                         // Every entry in a group shares the key, so the first
                                         // one's modelId is the group's model id. For example,
                                         // {5,2}, {5,3} and {7,1} become {5,5} and {7,1}, and
                                         // model 5 must then have at least 5 owned.
                                         modelId = ql.First().modelId,
                                         quantity = ql.Sum(q => q.quantity)
                                     };

            return distinctQuantities.All(q => HasEnough(q));
        }

        public bool HasCharacterWithClass(Proto.CharacterClass characterClass)
        {
            if (characterClass == null)
            {
                return false;
            }

            return HasCharacterWithClass(characterClass.id);
        }

        /// <summary>
        /// CharactersByClass keeps one character per class, so this is a class membership test
        /// only.
        /// </summary>
        public bool HasCharacterWithClass(int classId)
        {
            return CharactersByClass.ContainsKey(classId);
        }

        /// <summary>
        /// Reads Data.map.campaigns directly, and the campaign must exist and also be flagged
        /// unlocked.
        /// </summary>
        public bool CampaignUnlocked(int campaignId)
        {
            var campaigns = Data.map.campaigns;
            return campaigns.Any(c => c.campaignId == campaignId && c.unlocked);
        }

        /// <summary>
        /// Walks the player's story section ids in order and returns the dungeon location of the
        /// first section that auto-loads, is not completed and has a positive location id. The
        /// Content indexers throw KeyNotFoundException if a section or location id is missing, and
        /// null means no section qualifies.
        /// </summary>
        public Proto.MapLocation GetAutoLoadStoryLocation()
        {
            foreach (int sectionId in Data.storySectionIds)
            {
                StorySection storySection = Content.StorySections[sectionId];
                if (storySection.autoLoadLocation && !CompletedStorySectionIds.Contains(storySection.id) && storySection.locationId > 0)
                {
                    return Content.DungeonLocations[storySection.locationId];
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the entry from Unseen, which the unseen queries read, and then from the matching
        /// unseen dictionary. Types without a case here, such as login reward, arena and campaign,
        /// are only removed from Unseen.
        /// </summary>
        public void Seen(PlayerUnseen unseen)
        {
            Unseen.Remove(unseen);
            switch (unseen.type)
            {
                case PlayerUnseen.Type.Item:
                    if (UnseenItemsById.ContainsKey(unseen.targetId))
                    {
                        UnseenItemsById.Remove(unseen.targetId);
                    }
                    break;
                case PlayerUnseen.Type.Ally:
                    if (UnseenAlliesById.ContainsKey(unseen.targetId))
                    {
                        UnseenAlliesById.Remove(unseen.targetId);
                    }
                    break;
                case PlayerUnseen.Type.Message:
                    if (UnseenMessagesById.ContainsKey(unseen.targetId))
                    {
                        UnseenMessagesById.Remove(unseen.targetId);
                    }
                    break;

                // A targetId that fails to parse leaves the id at 0, so only an entry keyed 0
                // could be removed.
                case PlayerUnseen.Type.MapLocation:
                    int mid;
                    int.TryParse(unseen.targetId, out mid);
                    if (UnseenLocationsById.ContainsKey(mid))
                    {
                        UnseenLocationsById.Remove(mid);
                    }
                    break;

                case PlayerUnseen.Type.Product:
                    int productId;
                    int.TryParse(unseen.targetId, out productId);
                    if (UnseenProductsById.ContainsKey(productId))
                    {
                        UnseenProductsById.Remove(productId);
                    }
                    break;

                case PlayerUnseen.Type.Achievement:
                    int achievementId;
                    int.TryParse(unseen.targetId, out achievementId);
                    if (UnseenAchievementsById.ContainsKey(achievementId))
                    {
                        UnseenAchievementsById.Remove(achievementId);
                    }
                    break;
            }
        }

        /// <summary>
        /// Replaces the party list reference and ally id as given; the characters are not checked
        /// against CharactersById.
        /// </summary>
        public void UpdateParty(List<PlayerCharacter> characters, string allyId)
        {
            Party = characters;
            PartyAllyId = allyId;
        }

        /// <summary>
        /// An action with no achievement ids returns true; any id missing from AchievementsById
        /// returns false, as does any achievement that is not Complete.
        /// </summary>
        public bool AllAchievementsComplete(AchievementAction action)
        {
            foreach (int achievementId in action.achievementIds)
            {
                if (!AchievementsById.ContainsKey(achievementId))
                {
                    return false;
                }
                PlayerAchievement achievement = AchievementsById[achievementId];
                if (!achievement.Complete)
                {
                    return false;
                }
            }

            return true;
        }

        public int GetSkillCount(int classId)
        {
            int skillCount = Skills.Count(skill => skill.CanEquipToClass(classId));
            return skillCount;
        }

        /// <summary>
        /// A skill counts as maxed when the class can equip it and it can no longer be crafted.
        /// </summary>
        public int GetMaxedSkillCount(int classId)
        {
            int skillCount = Skills.Count(skill => skill.CanEquipToClass(classId) && !skill.CanCraft);
            return skillCount;
        }

        /// <summary>
        /// Energy maps to the scrolls ad config and arena energy to the tickets ad config; any
        /// other currency returns null.
        /// </summary>
        public global::Proto.PlayerAdConfig GetAdConfigForCurrency(Currency currency)
        {
            switch (currency)
            {
                case Currency.EMERALDS:
                    return Data.emeraldsAd;
                case Currency.GOLD:
                    return Data.goldAd;
                case Currency.ENERGY:
                    return Data.scrollsAd;
                case Currency.ARENA_ENERGY:
                    return Data.ticketsAd;
            }

            return null;
        }

        /// <summary>
        /// Builds a new Approved Ally entry describing this player, with one class id per owned
        /// character and rank 0 when there is no league.
        /// </summary>
        public global::Proto.Ally ToAlly()
        {
            var ally = new Proto.Ally();
            ally.characterClassIds.AddRange(Characters.Select(c => c.ClassId));
            ally.league = Data.league;
            ally.rankingPoints = Data.rankingPoints;
            ally.rank = (Data.league == null ? 0 : Data.league.rank);
            ally.rating = Data.rating;
            ally.level = Data.level;
            ally.playerId = Data.id;
            ally.name = Data.name;
            ally.status = Ally.Status.Approved;

            // The Facebook user id is only filled in when a profile is loaded.
            var facebook = FacebookManager.Instance;
            if (facebook.Profile != null)
            {
                ally.facebookUserId = facebook.Profile.Id;
            }
            return ally;
        }

        /// <summary>
        /// Order matters here. Unseen is filtered first, because every unseen query reads it, and
        /// each lookup dictionary is filled before the unseen dictionary that queries it.
        /// Achievements are sorted and indexed before the hierarchy is linked.
        /// </summary>
        private void PopulateCollections(Content content, List<PlayerUnseen> seen)
        {
            // Matching uses object.Equals on ids, so a null id on both sides also counts as seen.
            // The check scans the whole seen list for each unseen entry.
            Unseen = Data.unseen.Where(u => !seen.Exists(s => object.Equals(s.id, u.id))).ToList();

            Currencies = new Dictionary<Currency, int>();
            // If the proto lists a currency twice, the last value wins.
            Data.currencies.ForEach(x => Currencies[x.currency] = x.value);

            Inventory = new List<Item>();
            Items = new List<Item>();
            ItemsById = new Dictionary<string, Item>();
            Keys = new List<Item>();
            Substances = new List<Item>();
            Potions = new List<Item>();
            Skills = new List<Item>();
            // Inventory items go into Inventory and Items, plus any category list whose flag they
            // carry; one item can be in several categories.
            Data.inventory.ForEach(x =>
            {
                var item = new Item(x, content);
                Inventory.Add(item);
                Items.Add(item);
                if (item.IsKey)
                {
                    Keys.Add(item);
                }
                if (item.IsSubstance)
                {
                    Substances.Add(item);
                }
                if (item.IsPotion)
                {
                    Potions.Add(item);
                }
                if (item.IsSkill)
                {
                    Skills.Add(item);
                }

                // The warning prints the model id, but the duplicate check is on the instance id,
                // and the indexer below keeps the later item.
                if (ItemsById.ContainsKey(item.Data.id))
                {
                    Logger.LogWarning("Duplicate item with model id: " + item.Model.id);
                }

                ItemsById[item.Data.id] = item;
            });

            Equipped = new List<PlayerItem>();
            // Player-equipped items join Items, ItemsById and Potions but not Inventory.
            // ItemsById.Add throws ArgumentException if the same id was already added from
            // inventory.
            Data.equipped.ForEach(x =>
            {
                var equip = new PlayerItem(x, content);
                Equipped.Add(equip);
                Items.Add(equip.Item);
                ItemsById.Add(equip.Item.Data.id, equip.Item);
                if (equip.Item.IsPotion)
                {
                    Potions.Add(equip.Item);
                }
            });

            Characters = new List<PlayerCharacter>();
            CharactersById = new Dictionary<string, PlayerCharacter>();
            CharactersByClass = new Dictionary<int, PlayerCharacter>();
            // Items equipped on characters are added to Items and ItemsById with Add, which throws
            // on an id already present.
            Data.characters.ForEach(x =>
            {
                var playerCharacter = new PlayerCharacter(x, Data, content);
                CharactersById[x.id] = playerCharacter;
                // When two characters share a class, the later one replaces the earlier in
                // CharactersByClass, while both stay in Characters and CharactersById.
                CharactersByClass[playerCharacter.Data.classId] = playerCharacter;
                Characters.Add(playerCharacter);
                playerCharacter.Equipped.ForEach(item =>
                {
                    Items.Add(item.Item);
                    ItemsById.Add(item.Item.Data.id, item.Item);
                });
            });

            // Must run after all three item sources are in ItemsById, since UnseenItems filters on
            // it.
            UnseenItemsById = new Dictionary<string, Item>();
            foreach (var item in UnseenItems)
            {
                UnseenItemsById[item.Id] = item;
            }

            Party = new List<PlayerCharacter>();
            // Party ids with no matching character are logged and skipped, so Party can be shorter
            // than partyCharacterIds.
            Data.partyCharacterIds.ForEach(id =>
            {
                if (CharactersById.ContainsKey(id))
                {
                    Party.Add(CharactersById[id]);
                }
                else
                {
                    Logger.LogWarning("Invalid party character id: " + id);
                }
            });

            // Dungeon stays null when the proto carries no dungeon state.
            if (Data.dungeon != null)
            {
                Dungeon = new DungeonState(Data.dungeon);
            }

            Packs = new List<PlayerPack>();
            foreach (var proto in Data.packs)
            {
                if (content.Packs.ContainsKey(proto.packId))
                {
                    Packs.Add(new PlayerPack(proto, content.Packs[proto.packId]));
                }
                else
                {
                    Logger.LogWarning("Invalid pack id: " + proto.packId);
                }
            }

            // Products are kept only when Content knows the id and the price is valid. An invalid
            // price is logged only when LCDManager is enabled; otherwise it is dropped without a
            // log.
            Products = new List<PlayerProduct>();
            foreach (var proto in Data.products)
            {
                if (content.Products.ContainsKey(proto.productId))
                {
                    var product = new PlayerProduct(proto, content.Products[proto.productId], this);
                    if (product.HasValidPrice())
                    {
                        Products.Add(product);
                    }
                    else
                    {
                        if (LCDManager.Enabled)
                        {
                            Logger.LogWarning("Invalid product price product id:" + proto.productId);
                        }
                    }
                }
                else
                {
                    Logger.LogWarning("Invalid product id: " + proto.productId);
                }
            }

            // Built only from accepted products, so UnseenProducts skips unseen entries for
            // products dropped above.
            ProductsById = new Dictionary<int, PlayerProduct>();
            Products.ForEach(x => ProductsById[x.Id] = x);

            UnseenProductsById = new Dictionary<int, PlayerProduct>();
            foreach (var product in UnseenProducts)
            {
                UnseenProductsById[product.Id] = product;
            }

            CompletedStorySectionIds = new HashSet<int>();
            foreach (int sectionId in Data.completeSectionIds)
            {
                CompletedStorySectionIds.Add(sectionId);
            }

            // When LCDManager is enabled, the emerald balance from its wallet replaces the value
            // sent in the proto. This happens after the products above were built.
            if (LCDManager.Enabled)
            {
                Currencies[Currency.EMERALDS] = PersistentSingleton<LCDManager>.Instance.Wallet.balance;
            }

            // Allies are keyed by playerId; a repeated playerId keeps the later entry.
            AlliesById = new Dictionary<string, Ally>();
            Data.allies.ForEach(x => AlliesById[x.playerId] = x);
            UnseenAlliesById = new Dictionary<string, Ally>();
            foreach (var ally in UnseenAllies)
            {
                UnseenAlliesById[ally.playerId] = ally;
            }

            MessagesById = new Dictionary<string, PlayerMessage>();
            Data.messages.ForEach(x => MessagesById[x.id] = x);
            UnseenMessagesById = new Dictionary<string, PlayerMessage>();
            foreach (var message in UnseenMessages)
            {
                UnseenMessagesById[message.id] = message;
            }

            UnseenLocationsById = new Dictionary<int, MapLocation>();
            foreach (var location in UnseenMapLocations)
            {
                UnseenLocationsById[location.id] = location;
            }

            // List.Sort without a comparer uses PlayerAchievement's own ordering, so Achievements
            // ends up in that order before indexing.
            Achievements = new List<PlayerAchievement>();
            Data.achievements.ForEach(x => Achievements.Add(new PlayerAchievement(x, content)));
            Achievements.Sort();
            AchievementsById = new Dictionary<int, PlayerAchievement>();
            Achievements.ForEach(x => AchievementsById[x.AchievementData.id] = x);

            // Needs AchievementsById complete, because it looks up every next achievement id
            // there.
            CreateAchievementHierarchy();

            UnseenAchievementsById = new Dictionary<int, PlayerAchievement>();
            foreach (var achievement in UnseenAchievements)
            {
                UnseenAchievementsById[achievement.AchievementData.id] = achievement;
            }

            LoginRewardsById = new Dictionary<string, LoginReward>();
            Data.loginRewards.ForEach(x => LoginRewardsById[x.id] = x);
            UnseenLoginRewardsById = new Dictionary<string, LoginReward>();
            foreach (var reward in UnseenLoginRewards)
            {
                UnseenLoginRewardsById[reward.id] = reward;
            }

            // Ranked and unranked results share one unseen dictionary; an id found in both tables
            // keeps the unranked result, which is written second.
            RankedArenaResultsById = new Dictionary<string, ArenaResult>();
            Data.rankedArenaResults.ForEach(x => RankedArenaResultsById[x.id] = x);
            UnrankedArenaResultsById = new Dictionary<string, ArenaResult>();
            Data.casualArenaResults.ForEach(x => UnrankedArenaResultsById[x.id] = x);
            UnseenArenaResultsById = new Dictionary<string, ArenaResult>();
            foreach (var result in UnseenRankedArenaResults)
            {
                UnseenArenaResultsById[result.id] = result;
            }
            foreach (var result in UnseenUnrankedArenaResults)
            {
                UnseenArenaResultsById[result.id] = result;
            }

            // Uses the Campaigns property, so a missing map gives an empty CampaignsById rather
            // than an exception.
            CampaignsById = new Dictionary<int, PlayerCampaign>();
            Campaigns.ForEach(x => CampaignsById[x.campaignId] = x);
            UnseenCampaignsById = new Dictionary<int, PlayerCampaign>();
            foreach (var campaign in UnseenCampaigns)
            {
                UnseenCampaignsById[campaign.campaignId] = campaign;
            }
        }

        /// <summary>
        /// Links each achievement to its next achievements with AddChild. Next ids the player has
        /// no entry for are skipped, so the links only cover achievements present in this player's
        /// data.
        /// </summary>
        private void CreateAchievementHierarchy()
        {
            foreach (PlayerAchievement playerAchievement in Achievements)
            {
                foreach (int nextAchievementId in playerAchievement.AchievementData.nextAchievementIds)
                {
                    if (!AchievementsById.ContainsKey(nextAchievementId))
                    {
                        continue;
                    }

                    PlayerAchievement nextPlayerAchievement = AchievementsById[nextAchievementId];
                    playerAchievement.AddChild(nextPlayerAchievement);
                }
            }
        }

        /// <summary>
        /// Built on first read from Items, in the order inventory, player-equipped, then
        /// character-equipped, keeping the first item for each model id. Later items with the same
        /// model are not in the table.
        /// </summary>
        private Dictionary<int, Item> GetItemsByModelId()
        {
            if (_itemsByModelId != null)
            {
                return _itemsByModelId;
            }

            _itemsByModelId = new Dictionary<int, Item>();
            foreach (var item in Items)
            {
                if (!_itemsByModelId.ContainsKey(item.Model.id))
                {
                    _itemsByModelId.Add(item.Model.id, item);
                }
            }

            return _itemsByModelId;
        }

        /// <summary>
        /// Crafting is unlocked when the first campaign is beyond its first playthrough or the
        /// UNLOCK_CRAFTING_LOCATION_ID location is completed. With no map or no such campaign it
        /// stays locked, and the map check comes first because FirstCampaign reads Data.map without
        /// a guard.
        /// </summary>
        private bool IsCraftingUnlocked()
        {
            if (Data.map == null)
            {
                return false;
            }

            var campaign = this.FirstCampaign;
            int id = Content.GetIntConstant("UNLOCK_CRAFTING_LOCATION_ID", 0);
            return campaign != null && (campaign.currentPlaythrough > 1 || campaign.mapLocations.Any(l => l.mapLocation == id && l.completed));
        }

    }
}
