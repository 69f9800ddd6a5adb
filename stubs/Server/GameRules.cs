// Stand-in for the game's server: its plain game rules. Items are made from their model, level
// and rarity; character attributes come from the class (or enemy) base values, the level and the
// equipped items; packs are opened by their entries and weights.
using System;
using System.Collections.Generic;
using System.Linq;
using Proto;
using Attribute = Proto.Attribute;

namespace StandInServer
{
	internal static class GameRules
	{
		private static readonly Attribute[] AllAttributes = Enum.GetValues(typeof(Attribute)).Cast<Attribute>().Distinct().ToArray();

		public const int BoardSize = 8;

		public static long NowMs()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		public static Item MakeItem(ItemModel model, string id, int level, ItemModelRarity.Type rarity, int quantity = 1)
		{
			Item item = new Item
			{
				id = id, modelId = model.id, quantity = model.stackable ? quantity : 1, level = Math.Max(1, level), craftLevel = 0,
				rarity = rarity == ItemModelRarity.Type.NONE ? ItemModelRarity.Type.COMMON : rarity,
			};
			Refresh(item, model);
			return item;
		}

		/// <summary>Recomputes what follows from model, level, craft count and rarity.</summary>
		public static void Refresh(Item item, ItemModel model)
		{
			ItemModelRarity rarity = model.rarities.FirstOrDefault(r => r.rarity == item.rarity);
			item.name = model.name;
			item.description = model.description;
			item.assetId = rarity != null && rarity.assetId != 0 ? rarity.assetId : model.assetId;
			item.iconAssetId = rarity != null && rarity.iconAssetId != 0 ? rarity.iconAssetId : model.iconAssetId;
			item.rarityLevels.Clear();
			item.rarityLevels.Add(new ItemRarityLevel { rarity = item.rarity, level = item.level });
			double rarityFactor = 1 + 0.25 * Math.Max(0, (int)item.rarity - 1);
			item.rating = (int)Math.Round(model.baseRating * item.level * rarityFactor);

			item.attributes.Clear();
			if (model.equipment != null)
			{
				foreach (EquipmentAttribute attribute in model.equipment.attributes)
				{
					if (attribute.rarity == ItemModelRarity.Type.NONE || attribute.rarity == item.rarity)
					{
						item.attributes.Add(new ItemAttribute { attribute = attribute.attribute, value = attribute.factor * item.level * rarityFactor });
					}
				}
			}

			item.skillStats.Clear();
			if (model.skill != null && model.type == ItemModel.Type.SKILL)
			{
				foreach (SkillAction action in model.skill.phases.SelectMany(p => p.actions).Where(a => a.instantAction != null))
				{
					SkillActionValueLevel value = ValueAt(action.instantAction.value, item.level);
					if (value == null)
					{
						continue;
					}
					SkillStat stat = new SkillStat { value = new DoubleRange { min = value.value.min * rarityFactor, max = value.value.max * rarityFactor } };
					switch (action.instantAction.type)
					{
						case SkillActionInstant.Type.HEAL: stat.type = SkillStat.Type.HEALTH; stat.unit = SkillStat.Unit.AMOUNT; break;
						case SkillActionInstant.Type.HEAL_PERCENT: stat.type = SkillStat.Type.HEALTH; stat.unit = SkillStat.Unit.PERCENT; break;
						case SkillActionInstant.Type.DEFENSE: stat.type = SkillStat.Type.SHIELD; stat.unit = SkillStat.Unit.AMOUNT; break;
						case SkillActionInstant.Type.DEFENSE_PERCENT: stat.type = SkillStat.Type.SHIELD; stat.unit = SkillStat.Unit.PERCENT; break;
						default: stat.type = SkillStat.Type.ENEMY_DAMAGE_INSTANT; stat.unit = SkillStat.Unit.AMOUNT; break;
					}
					item.skillStats.Add(stat);
				}
			}
		}

		private static SkillActionValueLevel ValueAt(List<SkillActionValueLevel> values, int level)
		{
			return values.FirstOrDefault(v => v.level == level) ?? values.OrderByDescending(v => v.level).FirstOrDefault();
		}

		/// <summary>One craft (an upgrade): the craft count, craft level and level go up by one.</summary>
		public static void Upgrade(Item item, ItemModel model)
		{
			item.craftCount++;
			item.craftLevel++;
			item.level++;
			Refresh(item, model);
		}

		/// <summary>Sets every attribute: base hit points, damage and defense, fixed defaults for the
		/// rest, plus what the equipped items add; none has a cap (maxValue 0). The rating follows level and items.</summary>
		public static void SetAttributes(Character character, double hitPoints, double damage, double defense)
		{
			Dictionary<Attribute, double> values = new Dictionary<Attribute, double>();
			foreach (Attribute attribute in AllAttributes)
			{
				values[attribute] = 0;
			}
			values[Attribute.STRENGTH] = 10 + character.level;
			values[Attribute.DEXTERITY] = 10 + character.level;
			values[Attribute.INTELLIGENCE] = 10 + character.level;
			values[Attribute.HIT_POINTS] = hitPoints;
			values[Attribute.DAMAGE] = damage;
			values[Attribute.DEFENSE] = defense;
			values[Attribute.ARMOR] = Math.Round(defense / 10);
			values[Attribute.REGENERATION] = 1;
			values[Attribute.DODGE] = 0.05;
			values[Attribute.CRITICAL] = 0.05;
			values[Attribute.SPELL_DODGE] = 0.05;
			values[Attribute.SPELL_CRITICAL] = 0.05;
			values[Attribute.SPELL_POWER] = 1;
			values[Attribute.SPELL_DURATION] = 1;
			values[Attribute.ACCURACY] = 1;
			values[Attribute.CRITICAL_FACTOR] = 1.5;

			int itemRating = 0;
			foreach (CharacterItem characterItem in character.items)
			{
				foreach (ItemAttribute attribute in characterItem.item.attributes)
				{
					values[attribute.attribute] += attribute.value;
				}
				itemRating += characterItem.item.rating;
			}

			character.attributes.Clear();
			foreach (Attribute attribute in AllAttributes)
			{
				character.attributes.Add(new CharacterAttribute { type = attribute, value = values[attribute] });
			}
			character.rating = character.level * 10 + itemRating;
		}

		/// <summary>A hero's attributes from its class, level and equipment.</summary>
		public static void SetHeroAttributes(Character hero, ContentBuilder data)
		{
			double[] stats;
			if (!data.ClassStats.TryGetValue(hero.classId, out stats))
			{
				stats = data.ClassStats[Ids.Warrior];
			}
			int level = Math.Max(1, hero.level) - 1;
			SetAttributes(hero, stats[0] + stats[1] * level, stats[2] + stats[3] * level, stats[4] + stats[5] * level);
		}

		private static double AttributeValue(Character character, Attribute attribute)
		{
			CharacterAttribute found = character.attributes.FirstOrDefault(a => a.type == attribute);
			return found == null ? 0 : found.value;
		}

		/// <summary>A party member as it enters a fight: full health and defense, one spell
		/// container per equipped skill.</summary>
		public static CharacterPartyMember PartyMember(Character character)
		{
			DungeonCharacter state = new DungeonCharacter();
			Heal(state, character);
			foreach (CharacterItem item in character.items)
			{
				if (item.slotId >= Ids.SlotSkill1)
				{
					state.skillContainers.Add(new Proto.SkillContainerState { level = 0 });
				}
			}
			return new CharacterPartyMember { character = character, dungeonCharacter = state };
		}

		/// <summary>The fighter back at the character's full health and defense.</summary>
		public static void Heal(DungeonCharacter state, Character character)
		{
			state.health = (int)Math.Round(AttributeValue(character, Attribute.HIT_POINTS));
			state.defense = (int)Math.Round(AttributeValue(character, Attribute.DEFENSE));
		}

		/// <summary>A full board of random plain pieces (BoardSize x BoardSize).</summary>
		public static BoardState Board(Random random)
		{
			Element[] elements = { Element.FIRE, Element.METAL, Element.NATURE, Element.LIGHT, Element.WATER };
			BoardState board = new BoardState();
			for (int i = 0; i < BoardSize; i++)
			{
				for (int j = 0; j < BoardSize; j++)
				{
					board.slots.Add(new BoardSlotState
					{
						index = new BoardSlotIndex { i = i, j = j },
						piece = new BoardPieceState { type = elements[random.Next(elements.Length)], special = BoardPieceState.SpecialType.NONE },
					});
				}
			}
			return board;
		}

		public static T Copy<T>(T message) where T : class
		{
			return ProtoBuf.Serializer.DeepClone(message);
		}

		/// <summary>Opens a pack once: every guaranteed entry, then the pack's draws from the
		/// weighted entries. Items are made at the given level; nothing is granted here.</summary>
		public static List<PlayerReward> OpenPack(Game game, Pack pack, int level, Random random)
		{
			List<PlayerReward> rewards = new List<PlayerReward>();
			foreach (PackEntry entry in pack.entries.Where(e => e.type == PackEntry.Type.GUARANTEED))
			{
				for (int i = 0; i < Math.Max(1, entry.count); i++)
				{
					AddEntryReward(game, pack, entry, level, random, rewards);
				}
			}

			List<PackEntry> weighted = pack.entries.Where(e => e.type == PackEntry.Type.WEIGHTED && e.weight > 0).ToList();
			int draws = pack.draws == null ? 1 : random.Next(pack.draws.min, Math.Max(pack.draws.min, pack.draws.max) + 1);
			for (int draw = 0; draw < draws && weighted.Count > 0; draw++)
			{
				int roll = random.Next(weighted.Sum(e => e.weight));
				PackEntry entry = weighted.First(e => (roll -= e.weight) < 0);
				AddEntryReward(game, pack, entry, level, random, rewards);
			}
			return rewards;
		}

		private static void AddEntryReward(Game game, Pack pack, PackEntry entry, int level, Random random, List<PlayerReward> rewards)
		{
			int quantity = entry.quantity == null ? 1 : random.Next(entry.quantity.min, Math.Max(entry.quantity.min, entry.quantity.max) + 1);
			PlayerReward reward = new PlayerReward { packId = pack.id, packEntryId = entry.id };
			switch (entry.rewardType)
			{
				case PackEntry.RewardType.CURRENCY:
					reward.type = PlayerReward.Type.CURRENCY;
					reward.currency = new CurrencyAmount { currency = entry.currency, value = quantity };
					break;
				case PackEntry.RewardType.SHIELD:
					reward.type = PlayerReward.Type.SHIELD;
					reward.shieldHours = entry.shieldHours;
					break;
				default:
					List<ItemModel> candidates = entry.rewardType == PackEntry.RewardType.TAGGED
						? game.Content.items.Where(m => m.tags.Any(t => entry.includeTags.Contains(t)) && !m.tags.Any(t => entry.excludeTags.Contains(t))).ToList()
						: entry.itemIds.Select(id => game.Content.items.FirstOrDefault(m => m.id == id)).Where(m => m != null).ToList();
					if (candidates.Count == 0)
					{
						return;
					}
					ItemModel model = candidates[random.Next(candidates.Count)];
					reward.type = PlayerReward.Type.ITEM;
					reward.item = MakeItem(model, game.NewId("item"), model.stackable ? 1 : level, entry.rarity, Math.Max(1, quantity));
					break;
			}
			rewards.Add(reward);
		}

		/// <summary>A pack entry given as a fixed reward (campaign and login rewards).</summary>
		public static PlayerReward FromPackEntry(Game game, PlayerPackEntry entry)
		{
			if (entry.currency != null)
			{
				return new PlayerReward { type = PlayerReward.Type.CURRENCY, packEntryId = entry.packEntryId, currency = Copy(entry.currency) };
			}
			if (entry.item != null)
			{
				Item item = Copy(entry.item);
				item.id = game.NewId("item");
				return new PlayerReward { type = PlayerReward.Type.ITEM, packEntryId = entry.packEntryId, item = item };
			}
			return null;
		}
	}
}
