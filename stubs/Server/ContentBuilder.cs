// Stand-in for the game's server: the content it hands out (GET /content), built in code in its
// plainest working form, plus the server-side tables the content does not carry (XP levels, the
// enemies of each dungeon room). Names are localization keys or plain text; asset paths are
// placeholders that the asset stand-ins resolve to blank objects.
using System.Collections.Generic;
using System.Linq;
using Proto;

namespace StandInServer
{
	/// <summary>Ids of the content entries the server's rules refer to.</summary>
	internal static class Ids
	{
		public const int Warrior = 1, Mage = 2, Rogue = 3;

		public const int SlotHead = 1, SlotBody = 2, SlotLeftHand = 3, SlotRightHand = 4, SlotHands = 5, SlotFeet = 6,
			SlotRing = 7, SlotNecklace = 8, SlotPotion1 = 9, SlotPotion2 = 10, SlotPotion3 = 11, SlotSkill1 = 12;

		public const int IronSword = 1001, OakStaff = 1002, WoodenShield = 1003, LeatherCap = 1004, ChainMail = 1005,
			LeatherGloves = 1006, LeatherBoots = 1007, CopperRing = 1008, Dagger = 1009, BoneAmulet = 1010;
		public const int FireEssence = 2001, WaterEssence = 2002, NatureEssence = 2003, MetalEssence = 2004,
			LightEssence = 2005, ArcaneDust = 2006, ForgeRecipe = 2007;
		public const int HealthPotion = 3001, PowerPotion = 3002, ManaPotion = 3003;
		public const int BronzeKey = 4001, SilverKey = 4002, GoldKey = 4003;
		public const int Slash = 5001, Cleave = 5002, CrushingBlow = 5003;
		public const int Fireball = 5101, FrostShard = 5102, ShieldBash = 5103, WarCry = 5104, PoisonBlade = 5105,
			ShadowStep = 5106, Meteor = 5107;
		public const int BoneClaw = 5201, EmberSpit = 5202, IceSlam = 5203;

		public const int PackRoomLoot = 1, PackHeroChest = 2, PackWelcomeGift = 3, PackAchievement = 4, PackArenaShield = 5,
			PackKeyChest = 6, PackCampaignRewards = 7, PackLoginRewards = 8;

		public const int ProductGold = 1, ProductEnergy = 2, ProductEmeraldsIap = 3, ProductHeroChest = 4,
			ProductArenaEnergy = 5, ProductArenaShield = 6, ProductKeyChest = 7;
		public const int ProductStarterPackage = 8, PackStarter = 9;

		public const int RegionGreenwood = 1, RegionFrozenPass = 2;
		public const int OldCrypt = 101, GoblinCamp = 102, BanditFort = 103, FrozenPassGate = 110, IceCave = 201;
		public const int RankedArena = 301, UnrankedArena = 302;
		public const int Campaign = 1;

		public const int LeagueBronze = 1, LeagueSilver = 2, LeagueGold = 3;
		public const int AchievementFirstVictory = 1, AchievementTenVictories = 2, QuestDailyDungeons = 3;
		public const int StoryIntro = 2;
		public const int RegionPrologue = 3, Prologue = 401;
	}

	internal class ContentBuilder
	{
		private readonly string _baseUrl;
		private readonly bool _lcd;
		private int _nextAssetId = 1;

		/// <summary>The size in bytes of each platform's main bundle file (bundles/&lt;platform&gt;/content.unity3d).</summary>
		public const int BundleSize = 4096;

		/// <param name="lcd">Turns the publisher SDK on (LCD_ENABLED), so its bundles sell the real-money products.</param>
		public ContentBuilder(string baseUrl, bool lcd)
		{
			_baseUrl = baseUrl;
			_lcd = lcd;
			Build();
		}

		public Content Content { get; private set; }

		/// <summary>Server-side XP table: XP needed in each level to reach the next, and the spell
		/// points granted on reaching it.</summary>
		public List<XPLevel> XpLevels { get; private set; }

		/// <summary>Server-side: the enemy (content enemy id) waiting in each dungeon room.</summary>
		public Dictionary<int, string> RoomEnemies { get; private set; }

		/// <summary>Base hit points, damage and defense of each class at level 1, and per level.</summary>
		public Dictionary<int, double[]> ClassStats { get; private set; }

		public ItemModel Model(int id)
		{
			return Content.items.First(m => m.id == id);
		}

		/// <summary>The essence that crafting and salvage use for an element (arcane dust for none).</summary>
		public static int EssenceFor(Element element)
		{
			switch (element)
			{
				case Element.FIRE: return Ids.FireEssence;
				case Element.WATER: return Ids.WaterEssence;
				case Element.NATURE: return Ids.NatureEssence;
				case Element.METAL: return Ids.MetalEssence;
				case Element.LIGHT: return Ids.LightEssence;
				default: return Ids.ArcaneDust;
			}
		}

		private int Asset(string path)
		{
			int id = _nextAssetId++;
			Content.assets.Add(new Proto.Asset { id = id, path = path });
			return id;
		}

		private void Build()
		{
			Content = new Content { version = "1.0_standin" };
			RoomEnemies = new Dictionary<int, string>();
			ClassStats = new Dictionary<int, double[]>
			{
				{ Ids.Warrior, new double[] { 320, 40, 22, 4, 80, 10 } },
				{ Ids.Mage, new double[] { 240, 30, 16, 3, 50, 6 } },
				{ Ids.Rogue, new double[] { 270, 34, 20, 4, 60, 8 } },
			};

			AddConstants();
			foreach (Platform.Type type in new[] { Platform.Type.ANDROID, Platform.Type.IOS, Platform.Type.WEB, Platform.Type.STANDALONE })
			{
				Content.platforms.Add(new Platform { type = type, bundles = { new Bundle { id = "Content", filename = "content.unity3d", version = 1, size = BundleSize } } });
			}
			foreach (string locale in new[] { "English", "French", "German", "Spanish" })
			{
				Content.locales.Add(new Locale { name = locale });
			}
			AddClasses();
			AddSlots();
			AddItems();
			AddCrafts();
			AddPacks();
			AddProducts();
			AddEnemies();
			AddMapAndDungeons();
			AddLeaguesAndAchievements();
			AddIntroStory();

			Content.board = new Board
			{
				rules = new BoardRules { matchMin = 3, allowAngular = true, allowDirectionChange = true, allowLines = true, allowLoops = true },
				matcher = new BoardMatcher { matchDuration = 300 },
			};
			Content.spellUnlockRequirements.Add(new SpellUnlockRequirement { rarity = ItemModelRarity.Type.COMMON, requiredSpells = 1 });
			Content.spellUnlockRequirements.Add(new SpellUnlockRequirement { rarity = ItemModelRarity.Type.UNCOMMON, requiredSpells = 1 });
			Content.standardLootPackIds.Add(Ids.PackRoomLoot);

			XpLevels = new List<XPLevel>();
			for (int level = 1; level <= 30; level++)
			{
				XpLevels.Add(new XPLevel { level = level, requiredXP = 100 + 60 * (level - 1), spellUpgrades = 1, spellUnlocks = level % 3 == 2 ? 1 : 0 });
			}
		}

		private void Constant(string key, double value)
		{
			Content.constants.Add(new Constant { key = key, numericValue = value });
		}

		private void Constant(string key, bool value)
		{
			Content.constants.Add(new Constant { key = key, boolValue = value });
		}

		private void Constant(string key, string value)
		{
			Content.constants.Add(new Constant { key = key, stringValue = value });
		}

		private void Constant(string key, params double[] values)
		{
			Constant c = new Constant { key = key };
			c.numericArray.AddRange(values);
			Content.constants.Add(c);
		}

		private void Constant(string key, params string[] values)
		{
			Constant c = new Constant { key = key };
			c.stringArray.AddRange(values);
			Content.constants.Add(c);
		}

		private void AddConstants()
		{
			// Start and account.
			Constant("LCD_ENABLED", _lcd);
			Constant("MULTIPLE_DEVICE_RESTRICTION", false);
			Constant("PLAYER_POLL_INTERVAL", 30);
			Constant("BUNDLES_FETCH_OBB_ENABLED", false);
			Constant("BUNDLES_MAIN_OBB_ENABLED", false);
			Constant("BUNDLES_PATCH_OBB_ENABLED", false);
			Constant("BUNDLES_MAIN_OBB_VERSION", 0);
			Constant("BUNDLES_PATCH_OBB_VERSION", 0);
			Constant("CONTENT_MIN_DEVICE_STORAGE", 64 * 1024 * 1024);
			Constant("CONTENT_STORAGE_WARNING", false);
			Constant("UPDATE_CLIENT_URL", _baseUrl + "update");
			Constant("UPDATE_CLIENT_URL_ANDROID", _baseUrl + "update/android");
			Constant("UPDATE_CLIENT_URL_IOS", _baseUrl + "update/ios");
			Constant("RATE_URL", _baseUrl + "rate");
			Constant("RATE_URL_ANDROID", _baseUrl + "rate/android");
			Constant("RATE_URL_IOS", _baseUrl + "rate/ios");
			Constant("RATE_FIRST_COUNT", 5);
			Constant("RATE_LATER_COUNT", 10);
			Constant("LOADING_TIP_COUNT", 3);
			Constant("MESSAGE_SHORT_LENGTH", 30);
			Constant("MAX_STARTUP_MESSAGES", 2);

			// Energy, prices and levels.
			Constant("MAX_ENERGY_RECHARGE", 20);
			Constant("MAX_ARENA_ENERGY_RECHARGE", 5);
			Constant("ENERGY_LOW_THRESHOLD", 3);
			Constant("ARENA_ENERGY_LOW_THRESHOLD", 1);
			Constant("NAME_CHANGE_EMERALDS_COST", 2);
			Constant("CHARACTER_NAME_CHANGE_EMERALDS_COST", 1);
			Constant("REVIVE_HARD_CURRENCY_COST", 5);
			Constant("RETREAT_HARD_CURRENCY_COST", 2);
			Constant("PLAYER_USE_ALLY_MIN_LEVEL", 2);
			Constant("PLAYER_USE_POTIONS_MIN_LEVEL", 1);
			Constant("PLAYTHROUGH_1_CAMPAIGN_ID", Ids.Campaign);
			Constant("UNLOCK_CRAFTING_LOCATION_ID", Ids.OldCrypt);
			Constant("PRODUCT_ID_ARENA_ENERGY", Ids.ProductArenaEnergy);
			Constant("PRODUCT_ID_ARENA_SHIELD", Ids.ProductArenaShield);
			Constant("KEY_MODEL_ID_COMMON", Ids.BronzeKey);
			Constant("KEY_MODEL_ID_STANDARD", Ids.SilverKey);
			Constant("KEY_MODEL_ID_BEST", Ids.GoldKey);
			Constant("UPGRADE_TIME_SCALE", 1);

			// Arena.
			Constant("ARENA_RANKED_LOCATION_ID", Ids.RankedArena);
			Constant("ARENA_UNRANKED_LOCATION_ID", Ids.UnrankedArena);
			Constant("ARENA_RANKED_MIN_LEVEL", 5);
			Constant("ARENA_RANKED_BACKDROP", "Arena/Prefabs/ArenaButtonRanked.prefab");
			Constant("ARENA_UNRANKED_BACKDROP", "Arena/Prefabs/ArenaButtonUnranked.prefab");
			Constant("ARENA_LEADERS_BACKDROP", "Arena/Prefabs/ArenaButtonLeaders.prefab");
			Constant("ARENA_COMINGSOON_BACKDROP", "Arena/Prefabs/ArenaButtonComingSoon.prefab");
			Constant("PVP_USE_ELEMENTAL_BONUS", false);
			Constant("AUTO_MATCH_CONNECT_INTERVAL", 0.1);
			Constant("AUTO_MATCH_INTERVAL_MIN", 0.5);
			Constant("AUTO_MATCH_INTERVAL_MAX", 3.0);

			// Combat.
			Constant("CHARACTER_SEPARATION_DISTANCE", 2000);
			Constant("DEFENSE_PER_PIECE_DIVISOR", 10);
			Constant("MELEE_CRITICAL_MULTIPLIER", 1.5);
			Constant("SPELL_CRITICAL_MULTIPLIER", 1.5);
			Constant("STRONG_ELEMENT_DAMAGE_MULTIPLIER", 1.5);
			Constant("STRONG_ELEMENT_DURATION_MULTIPLIER", 1.5);
			Constant("ROOM_COMPLETE_ADD_HP_FACTOR", 0.1);
			Constant("DUNGEON_DEFEAT_COUNTDOWN_DURATION", 10);
			Constant("MOVE_BETWEEN_ROOMS_SPEED", 10);
			Constant("PVE_PAUSED_SHOW_LEVEL", true);
			Constant("WEAK_MELEE_SKILL_ITEM_ID", Ids.Slash);
			Constant("MEDIUM_MELEE_SKILL_ITEM_ID", Ids.Cleave);
			Constant("STRONG_MELEE_SKILL_ITEM_ID", Ids.CrushingBlow);
			Constant("WEAK_MELEE_SKILL_THRESHOLD", 3);
			Constant("MEDIUM_MELEE_SKILL_THRESHOLD", 5);
			Constant("STRONG_MELEE_SKILL_THRESHOLD", 7);
			Constant("FINAL_BOSS_CHARACTER_NAME", "Ice Troll");

			// Performance model of a player's matching (lengths in pieces, times in ms).
			Constant("PLAYER_PERFORMANCE_SET_ITERATIONS", 10);
			Constant("PLAYER_PERFORMANCE_BASE_LINEAR_MATCH_WEIGHT", 10);
			Constant("PLAYER_PERFORMANCE_BASE_LOOP_MATCH_WEIGHT", 2);
			Constant("PLAYER_PERFORMANCE_BASE_MATCH_LENGTH_WEIGHT", 10);
			Constant("PLAYER_PERFORMANCE_BASE_MATCH_TIME_WEIGHT", 10);
			Constant("PLAYER_PERFORMANCE_BASE_MATCH_TIME_ADJUST", 1);
			Constant("PLAYER_PERFORMANCE_MATCH_TIME_DISTRIBUTION_STEP", 250);
			Constant("PLAYER_PERFORMANCE_MAX_MATCH_LENGTH", 20);
			Constant("PLAYER_PERFORMANCE_MAX_MATCH_TIME", 10000);
			Constant("PLAYER_PERFORMANCE_BASE_LINEAR_MATCH_LENGTH_DISTRIBUTION", 3, 8, 4, 2);
			Constant("PLAYER_PERFORMANCE_BASE_LINEAR_MATCH_TIME_DISTRIBUTION", 500, 5000, 1500, 2);
			Constant("PLAYER_PERFORMANCE_BASE_LOOP_MATCH_LENGTH_DISTRIBUTION", 4, 12, 6, 2);
			Constant("PLAYER_PERFORMANCE_BASE_LOOP_MATCH_TIME_DISTRIBUTION", 1000, 6000, 2500, 2);
			Constant("PLAYER_PERFORMANCE_BASE_SPECIAL_MATCH_LENGTH_DISTRIBUTION", 3, 10, 5, 2);
			Constant("PLAYER_PERFORMANCE_BASE_SPECIAL_MATCH_TIME_DISTRIBUTION", 500, 5000, 2000, 2);

			// Stories and hero names.
			Constant("STORY_UI_TARGET_ITEM_IDS", new double[0]);
			Constant("MALE_FIRST_NAMES", "Aric", "Bram", "Corin", "Dain", "Edric");
			Constant("FEMALE_FIRST_NAMES", "Alys", "Brenna", "Cora", "Dara", "Elin");
			Constant("LAST_NAMES", "Ashford", "Blackwood", "Stone", "Thorne", "Vale");
		}

		private void AddClasses()
		{
			Content.classes.Add(new CharacterClass { id = Ids.Warrior, name = "ClassWarrior", description = "ClassWarriorDescription" });
			Content.classes.Add(new CharacterClass { id = Ids.Mage, name = "ClassMage", description = "ClassMageDescription" });
			Content.classes.Add(new CharacterClass { id = Ids.Rogue, name = "ClassRogue", description = "ClassRogueDescription" });

			int colorId = 1;
			foreach (CharacterClass characterClass in Content.classes)
			{
				foreach (Gender gender in new[] { Gender.MALE, Gender.FEMALE })
				{
					string prefix = HeroAssetFolder(characterClass, gender);
					CharacterOptions options = new CharacterOptions { gender = gender, classId = characterClass.id };
					Asset(prefix + "/Body");
					for (int i = 1; i <= 3; i++)
					{
						options.faceAssetIds.Add(Asset(prefix + "/Face" + i));
						options.hairAssetIds.Add(Asset(prefix + "/Hair" + i));
					}
					options.skinColors.Add(new Color { id = colorId++, r = 0.96f, g = 0.80f, b = 0.69f, a = 1 });
					options.skinColors.Add(new Color { id = colorId++, r = 0.55f, g = 0.38f, b = 0.26f, a = 1 });
					options.hairColors.Add(new Color { id = colorId++, r = 0.20f, g = 0.12f, b = 0.06f, a = 1 });
					options.hairColors.Add(new Color { id = colorId++, r = 0.85f, g = 0.70f, b = 0.35f, a = 1 });
					Content.characterOptions.Add(options);
				}
			}
		}

		/// <summary>"Characters/Heroes/WarriorMale" and so on: a hero's body, faces and hair.</summary>
		public static string HeroAssetFolder(CharacterClass characterClass, Gender gender)
		{
			return "Characters/Heroes/" + characterClass.name.Substring("Class".Length) + (gender == Gender.FEMALE ? "Female" : "Male");
		}

		private void AddSlots()
		{
			Slot(Ids.SlotHead, Proto.Slot.Type.HEAD, ItemSlotType.HEAD);
			Slot(Ids.SlotBody, Proto.Slot.Type.BODY, ItemSlotType.BODY);
			Slot(Ids.SlotLeftHand, Proto.Slot.Type.LEFT_HAND, ItemSlotType.ONE_HANDED_WEAPON);
			Slot(Ids.SlotRightHand, Proto.Slot.Type.RIGHT_HAND, ItemSlotType.ONE_HANDED_WEAPON, ItemSlotType.TWO_HANDED_WEAPON);
			Slot(Ids.SlotHands, Proto.Slot.Type.HANDS, ItemSlotType.HANDS);
			Slot(Ids.SlotFeet, Proto.Slot.Type.FEET, ItemSlotType.FEET);
			Slot(Ids.SlotRing, Proto.Slot.Type.RING, ItemSlotType.RING);
			Slot(Ids.SlotNecklace, Proto.Slot.Type.NECKLACE, ItemSlotType.RING);
			// The potion slots take the potions' type; spells carry no equipment slot type (NONE_IST).
			Slot(Ids.SlotPotion1, Proto.Slot.Type.POTION_1, ItemSlotType.POTION);
			Slot(Ids.SlotPotion2, Proto.Slot.Type.POTION_2, ItemSlotType.POTION);
			Slot(Ids.SlotPotion3, Proto.Slot.Type.POTION_3, ItemSlotType.POTION);
			Proto.Slot.Type[] skills = { Proto.Slot.Type.SKILL_1, Proto.Slot.Type.SKILL_2, Proto.Slot.Type.SKILL_3, Proto.Slot.Type.SKILL_4, Proto.Slot.Type.SKILL_5 };
			for (int i = 0; i < skills.Length; i++)
			{
				Slot(Ids.SlotSkill1 + i, skills[i], ItemSlotType.NONE_IST);
			}
		}

		private void Slot(int id, Proto.Slot.Type type, params ItemSlotType[] itemTypes)
		{
			Proto.Slot slot = new Proto.Slot { id = id, type = type };
			slot.itemTypes.AddRange(itemTypes);
			Content.slots.Add(slot);
		}

		private ItemModel Item(int id, ItemModel.Type type, string name, string assetFolder, Element affinity = Element.NONE)
		{
			string key = name.Replace(" ", string.Empty);
			ItemModel model = new ItemModel
			{
				id = id, type = type, name = "Item" + key, description = "Item" + key + "Description", details = string.Empty,
				assetId = Asset("Items/" + assetFolder + "/" + key), iconAssetId = Asset("Items/" + assetFolder + "/" + key + "Icon"),
				minLevel = 1, affinity = affinity, packWeight = 10,
				stackable = type == ItemModel.Type.SUBSTANCE || type == ItemModel.Type.POTION || type == ItemModel.Type.KEY,
			};
			string[] rarityNames = { "Common", "Uncommon", "Rare" };
			for (int i = 0; i < rarityNames.Length; i++)
			{
				model.rarities.Add(new ItemModelRarity
				{
					rarity = (ItemModelRarity.Type)(i + 1), name = model.name, description = model.description,
					assetId = model.assetId, iconAssetId = Asset("Items/" + assetFolder + "/" + key + rarityNames[i] + "Icon"),
				});
			}
			Content.items.Add(model);
			return model;
		}

		private void Equipment(int id, string name, Equipment.Type type, ItemSlotType slot, Element affinity, double rating, int[] classes, params object[] attributes)
		{
			ItemModel model = Item(id, ItemModel.Type.EQUIPMENT, name, "Equipment", affinity);
			model.slotType = slot;
			model.baseRating = rating;
			model.classIds.AddRange(classes);
			model.tags.Add("equipment");
			model.equipment = new Equipment { type = type };
			for (int i = 0; i < attributes.Length; i += 2)
			{
				model.equipment.attributes.Add(new EquipmentAttribute
				{
					rarity = ItemModelRarity.Type.NONE, attribute = (Attribute)attributes[i], factor = (double)attributes[i + 1],
				});
			}
		}

		private ItemModel Skill(int id, string name, Skill.Type type, Element element, ItemModelRarity.Type rarity, int[] classes,
			SkillActionInstant.Type effect, SkillAction.Target target, int value, SkillPhase.MotionTarget motion = SkillPhase.MotionTarget.NONE)
		{
			ItemModel model = Item(id, type == Proto.Skill.Type.POTION ? ItemModel.Type.POTION : ItemModel.Type.SKILL, name,
				type == Proto.Skill.Type.POTION ? "Potions" : "Spells", element);
			model.classIds.AddRange(classes);
			model.baseRating = value;
			model.tags.Add(type == Proto.Skill.Type.POTION ? "potion" : "spell");
			if (type == Proto.Skill.Type.POTION)
			{
				model.slotType = ItemSlotType.POTION;
			}

			SkillActionInstant instant = new SkillActionInstant { type = effect };
			for (int level = 1; level <= 5; level++)
			{
				int scaled = value + value * (level - 1) / 4;
				// A strike's value multiplies the hero's damage for each matched piece: a whole factor, not spread.
				Int32Range range = effect == SkillActionInstant.Type.MELEE_DAMAGE ? new Int32Range { min = value, max = value } : new Int32Range { min = scaled * 9 / 10, max = scaled * 11 / 10 };
				instant.value.Add(new SkillActionValueLevel { level = level, value = range });
			}
			model.skill = new Proto.Skill { type = type, element = element, rarity = rarity };
			// A spell fills from two matches of its element, so a three-room run casts it now and then.
			model.skill.defaultCharge.Add(new SkillCharge { level = 1, value = type == Proto.Skill.Type.SPELL ? 6 : 0 });
			model.skill.maxCharge.Add(new SkillCharge { level = 1, value = type == Proto.Skill.Type.SPELL ? 6 : 0 });
			model.skill.phases.Add(new SkillPhase
			{
				name = "Phase1", type = SkillPhase.Type.TIMED, motionTarget = motion, speed = 8, range = 1,
				timedPhase = new SkillPhaseTimed { duration = 0.8 },
				actions = { new SkillAction { id = 1, name = "Action1", type = SkillAction.Type.INSTANT, target = target, activation = SkillAction.Activation.IMMEDIATE, startPercent = 50, instantAction = instant } },
			});
			return model;
		}

		private void AddItems()
		{
			int[] all = { };
			Equipment(Ids.IronSword, "Iron Sword", Proto.Equipment.Type.BLADE_1H, ItemSlotType.ONE_HANDED_WEAPON, Element.METAL, 12, new[] { Ids.Warrior, Ids.Rogue }, Attribute.DAMAGE, 3.0);
			Equipment(Ids.OakStaff, "Oak Staff", Proto.Equipment.Type.STAFF, ItemSlotType.TWO_HANDED_WEAPON, Element.FIRE, 12, new[] { Ids.Mage }, Attribute.DAMAGE, 2.0, Attribute.SPELL_POWER, 0.05);
			Equipment(Ids.WoodenShield, "Wooden Shield", Proto.Equipment.Type.SHIELD, ItemSlotType.ONE_HANDED_WEAPON, Element.NATURE, 10, new[] { Ids.Warrior }, Attribute.DEFENSE, 6.0);
			Equipment(Ids.LeatherCap, "Leather Cap", Proto.Equipment.Type.ARMOR, ItemSlotType.HEAD, Element.NONE, 8, all, Attribute.HIT_POINTS, 10.0);
			Equipment(Ids.ChainMail, "Chain Mail", Proto.Equipment.Type.ARMOR, ItemSlotType.BODY, Element.METAL, 10, new[] { Ids.Warrior }, Attribute.HIT_POINTS, 16.0, Attribute.ARMOR, 2.0);
			Equipment(Ids.LeatherGloves, "Leather Gloves", Proto.Equipment.Type.ARMOR, ItemSlotType.HANDS, Element.NONE, 8, all, Attribute.DAMAGE, 1.0);
			Equipment(Ids.LeatherBoots, "Leather Boots", Proto.Equipment.Type.ARMOR, ItemSlotType.FEET, Element.NONE, 8, all, Attribute.DODGE, 0.005);
			Equipment(Ids.CopperRing, "Copper Ring", Proto.Equipment.Type.RING, ItemSlotType.RING, Element.LIGHT, 9, all, Attribute.CRITICAL, 0.005);
			Equipment(Ids.Dagger, "Dagger", Proto.Equipment.Type.BLADE_1H, ItemSlotType.ONE_HANDED_WEAPON, Element.NATURE, 11, new[] { Ids.Rogue }, Attribute.DAMAGE, 2.5, Attribute.CRITICAL, 0.01);
			Equipment(Ids.BoneAmulet, "Bone Amulet", Proto.Equipment.Type.NECKLACE, ItemSlotType.RING, Element.WATER, 9, all, Attribute.SPELL_POWER, 0.03);

			Item(Ids.FireEssence, ItemModel.Type.SUBSTANCE, "Fire Essence", "Substances", Element.FIRE).tags.Add("substance");
			Item(Ids.WaterEssence, ItemModel.Type.SUBSTANCE, "Water Essence", "Substances", Element.WATER).tags.Add("substance");
			Item(Ids.NatureEssence, ItemModel.Type.SUBSTANCE, "Nature Essence", "Substances", Element.NATURE).tags.Add("substance");
			Item(Ids.MetalEssence, ItemModel.Type.SUBSTANCE, "Metal Essence", "Substances", Element.METAL).tags.Add("substance");
			Item(Ids.LightEssence, ItemModel.Type.SUBSTANCE, "Light Essence", "Substances", Element.LIGHT).tags.Add("substance");
			Item(Ids.ArcaneDust, ItemModel.Type.SUBSTANCE, "Arcane Dust", "Substances").tags.Add("substance");
			Item(Ids.ForgeRecipe, ItemModel.Type.SUBSTANCE, "Forge Recipe", "Substances").tags.Add("recipe");

			Skill(Ids.HealthPotion, "Health Potion", Proto.Skill.Type.POTION, Element.NONE, ItemModelRarity.Type.COMMON, all, SkillActionInstant.Type.HEAL_PERCENT, SkillAction.Target.SELF, 30);
			Skill(Ids.PowerPotion, "Power Potion", Proto.Skill.Type.POTION, Element.NONE, ItemModelRarity.Type.COMMON, all, SkillActionInstant.Type.DEFENSE_PERCENT, SkillAction.Target.SELF, 50);
			Skill(Ids.ManaPotion, "Mana Potion", Proto.Skill.Type.POTION, Element.NONE, ItemModelRarity.Type.COMMON, all, SkillActionInstant.Type.HEAL, SkillAction.Target.SELF_PARTY, 60);

			Item(Ids.BronzeKey, ItemModel.Type.KEY, "Bronze Key", "Keys").tags.Add("key");
			Item(Ids.SilverKey, ItemModel.Type.KEY, "Silver Key", "Keys").tags.Add("key");
			Item(Ids.GoldKey, ItemModel.Type.KEY, "Gold Key", "Keys").tags.Add("key");

			// Melee strikes and enemy skills have rarity NONE, so the spells screen lists none of them.
			Skill(Ids.Slash, "Slash", Proto.Skill.Type.MELEE, Element.NONE, ItemModelRarity.Type.NONE, all, SkillActionInstant.Type.MELEE_DAMAGE, SkillAction.Target.OPPONENT, 1, SkillPhase.MotionTarget.OPPONENT);
			Skill(Ids.Cleave, "Cleave", Proto.Skill.Type.MELEE, Element.NONE, ItemModelRarity.Type.NONE, all, SkillActionInstant.Type.MELEE_DAMAGE, SkillAction.Target.OPPONENT, 2, SkillPhase.MotionTarget.OPPONENT);
			Skill(Ids.CrushingBlow, "Crushing Blow", Proto.Skill.Type.MELEE, Element.NONE, ItemModelRarity.Type.NONE, all, SkillActionInstant.Type.MELEE_DAMAGE, SkillAction.Target.OPPONENT, 3, SkillPhase.MotionTarget.OPPONENT);

			Skill(Ids.Fireball, "Fireball", Proto.Skill.Type.SPELL, Element.FIRE, ItemModelRarity.Type.COMMON, new[] { Ids.Mage }, SkillActionInstant.Type.DAMAGE, SkillAction.Target.OPPONENT, 60);
			Skill(Ids.FrostShard, "Frost Shard", Proto.Skill.Type.SPELL, Element.WATER, ItemModelRarity.Type.COMMON, new[] { Ids.Mage }, SkillActionInstant.Type.DAMAGE, SkillAction.Target.OPPONENT, 50);
			Skill(Ids.Meteor, "Meteor", Proto.Skill.Type.SPELL, Element.FIRE, ItemModelRarity.Type.UNCOMMON, new[] { Ids.Mage }, SkillActionInstant.Type.DAMAGE, SkillAction.Target.OPPONENT_PARTY, 90);
			// The bash asks its caster for a tap (a QTE) before it lands; unanswered, it misses.
			ItemModel bash = Skill(Ids.ShieldBash, "Shield Bash", Proto.Skill.Type.SPELL, Element.METAL, ItemModelRarity.Type.COMMON, new[] { Ids.Warrior }, SkillActionInstant.Type.DAMAGE, SkillAction.Target.OPPONENT, 45, SkillPhase.MotionTarget.OPPONENT);
			bash.skill.phases[0].actions.Insert(0, new SkillAction
			{
				id = 2, name = "QTE", type = SkillAction.Type.QTE, target = SkillAction.Target.SELF, activation = SkillAction.Activation.IMMEDIATE,
				startPercent = 0, qteAction = new SkillActionQTE { duration = 2, timeScalePercent = 25 },
			});
			Skill(Ids.WarCry, "War Cry", Proto.Skill.Type.SPELL, Element.LIGHT, ItemModelRarity.Type.UNCOMMON, new[] { Ids.Warrior }, SkillActionInstant.Type.DEFENSE, SkillAction.Target.SELF_PARTY, 40);
			Skill(Ids.PoisonBlade, "Poison Blade", Proto.Skill.Type.SPELL, Element.NATURE, ItemModelRarity.Type.COMMON, new[] { Ids.Rogue }, SkillActionInstant.Type.DAMAGE, SkillAction.Target.OPPONENT, 50, SkillPhase.MotionTarget.OPPONENT);
			Skill(Ids.ShadowStep, "Shadow Step", Proto.Skill.Type.SPELL, Element.LIGHT, ItemModelRarity.Type.UNCOMMON, new[] { Ids.Rogue }, SkillActionInstant.Type.HEAL_PERCENT, SkillAction.Target.SELF, 20);

			Skill(Ids.BoneClaw, "Bone Claw", Proto.Skill.Type.SPELL, Element.METAL, ItemModelRarity.Type.NONE, all, SkillActionInstant.Type.DAMAGE, SkillAction.Target.OPPONENT, 25, SkillPhase.MotionTarget.OPPONENT);
			Skill(Ids.EmberSpit, "Ember Spit", Proto.Skill.Type.SPELL, Element.FIRE, ItemModelRarity.Type.NONE, all, SkillActionInstant.Type.DAMAGE, SkillAction.Target.OPPONENT, 30);
			Skill(Ids.IceSlam, "Ice Slam", Proto.Skill.Type.SPELL, Element.WATER, ItemModelRarity.Type.NONE, all, SkillActionInstant.Type.DAMAGE, SkillAction.Target.OPPONENT, 45, SkillPhase.MotionTarget.OPPONENT);
		}

		private void AddCrafts()
		{
			foreach (ItemModel.Type type in new[] { ItemModel.Type.EQUIPMENT, ItemModel.Type.SKILL })
			{
				bool equipment = type == ItemModel.Type.EQUIPMENT;
				Craft craft = new Craft { type = type, maxCrafts = equipment ? 5 : 4 };
				foreach (ItemModelRarity.Type rarity in new[] { ItemModelRarity.Type.COMMON, ItemModelRarity.Type.UNCOMMON, ItemModelRarity.Type.RARE })
				{
					for (int craftLevel = 0; craftLevel < craft.maxCrafts; craftLevel++)
					{
						// A spell's substance is shown in five equal parts: its quantities divide by five.
						// A common piece of equipment's third upgrade also takes a recipe (won from the key chest).
						craft.rules.Add(new CraftRule
						{
							rarity = rarity, craftLevel = craftLevel,
							substanceType = equipment ? CraftRule.SubstanceType.ELEMENTAL : CraftRule.SubstanceType.ALL,
							substanceQuantity = equipment ? 2 + craftLevel + (int)rarity - 1 : 5 * (craftLevel + (int)rarity),
							recipeItemModelId = equipment && rarity == ItemModelRarity.Type.COMMON && craftLevel == 2 ? Ids.ForgeRecipe : 0,
						});
					}
				}
				for (int level = 1; level <= 30; level++)
				{
					craft.costs.Add(new CraftCost { itemLevel = level, cost = new CurrencyAmount { currency = Currency.SOFT, value = 40 * level } });
				}
				Content.crafts.Add(craft);
			}
		}

		private PackEntry CurrencyEntry(int id, PackEntry.Type type, Currency currency, int min, int max, int weight = 0)
		{
			return new PackEntry
			{
				id = id, type = type, weight = weight, rewardType = PackEntry.RewardType.CURRENCY, currency = currency,
				quantity = new Int32Range { min = min, max = max }, name = "RewardCurrency",
			};
		}

		private PackEntry ItemEntry(int id, PackEntry.Type type, int weight, ItemModelRarity.Type rarity, params int[] itemIds)
		{
			PackEntry entry = new PackEntry
			{
				id = id, type = type, weight = weight, rewardType = PackEntry.RewardType.EXPLICIT, rarity = rarity,
				quantity = new Int32Range { min = 1, max = 1 }, name = "RewardItem",
			};
			entry.itemIds.AddRange(itemIds);
			return entry;
		}

		private void AddPacks()
		{
			Pack roomLoot = new Pack { id = Ids.PackRoomLoot, name = "PackRoomLoot", draws = new Int32Range { min = 1, max = 2 }, assetId = Asset("Packs/RoomLoot") };
			roomLoot.entries.Add(CurrencyEntry(11, PackEntry.Type.WEIGHTED, Currency.SOFT, 10, 30, 60));
			roomLoot.entries.Add(ItemEntry(12, PackEntry.Type.WEIGHTED, 30, ItemModelRarity.Type.COMMON, Ids.FireEssence, Ids.WaterEssence, Ids.NatureEssence, Ids.MetalEssence, Ids.LightEssence, Ids.ArcaneDust));
			roomLoot.entries.Add(ItemEntry(13, PackEntry.Type.WEIGHTED, 10, ItemModelRarity.Type.COMMON, Ids.HealthPotion));
			Content.packs.Add(roomLoot);

			Pack heroChest = new Pack { id = Ids.PackHeroChest, name = "PackHeroChest", draws = new Int32Range { min = 3, max = 3 }, assetId = Asset("Packs/HeroChest") };
			heroChest.entries.Add(new PackEntry
			{
				id = 21, type = PackEntry.Type.WEIGHTED, weight = 70, rewardType = PackEntry.RewardType.TAGGED, rarity = ItemModelRarity.Type.COMMON,
				includeTags = { "equipment" }, quantity = new Int32Range { min = 1, max = 1 }, name = "RewardEquipment",
			});
			heroChest.entries.Add(ItemEntry(22, PackEntry.Type.WEIGHTED, 20, ItemModelRarity.Type.UNCOMMON, Ids.OakStaff, Ids.ChainMail, Ids.Dagger, Ids.BoneAmulet));
			heroChest.entries.Add(ItemEntry(23, PackEntry.Type.WEIGHTED, 10, ItemModelRarity.Type.RARE, Ids.IronSword, Ids.CopperRing));
			Content.packs.Add(heroChest);

			Pack welcome = new Pack { id = Ids.PackWelcomeGift, name = "PackWelcomeGift", draws = new Int32Range { min = 0, max = 0 }, assetId = Asset("Packs/Gift") };
			welcome.entries.Add(CurrencyEntry(31, PackEntry.Type.GUARANTEED, Currency.HARD, 10, 10));
			welcome.entries.Add(ItemEntry(32, PackEntry.Type.GUARANTEED, 0, ItemModelRarity.Type.COMMON, Ids.HealthPotion));
			Content.packs.Add(welcome);

			Pack achievement = new Pack { id = Ids.PackAchievement, name = "PackAchievement", draws = new Int32Range { min = 0, max = 0 }, assetId = Asset("Packs/Achievement") };
			achievement.entries.Add(CurrencyEntry(41, PackEntry.Type.GUARANTEED, Currency.HARD, 5, 5));
			Content.packs.Add(achievement);

			Pack shield = new Pack { id = Ids.PackArenaShield, name = "PackArenaShield", draws = new Int32Range { min = 0, max = 0 }, assetId = Asset("Packs/Shield") };
			shield.entries.Add(new PackEntry { id = 51, type = PackEntry.Type.GUARANTEED, rewardType = PackEntry.RewardType.SHIELD, shieldHours = 24, name = "RewardShield" });
			Content.packs.Add(shield);

			Pack keyChest = new Pack { id = Ids.PackKeyChest, name = "PackKeyChest", draws = new Int32Range { min = 1, max = 1 }, assetId = Asset("Packs/KeyChest") };
			keyChest.entries.Add(ItemEntry(61, PackEntry.Type.WEIGHTED, 1, ItemModelRarity.Type.UNCOMMON, Ids.WoodenShield, Ids.LeatherGloves, Ids.LeatherBoots));
			keyChest.entries.Add(ItemEntry(62, PackEntry.Type.WEIGHTED, 1, ItemModelRarity.Type.COMMON, Ids.ForgeRecipe));
			Content.packs.Add(keyChest);

			// The daily login rewards are entries of a pack of their own (entry 80 + day), as every reward the client shows.
			Pack loginRewards = new Pack { id = Ids.PackLoginRewards, name = "PackLoginRewards", draws = new Int32Range { min = 0, max = 0 } };
			for (int day = 1; day <= 7; day++)
				loginRewards.entries.Add(day == 7 ? CurrencyEntry(80 + day, PackEntry.Type.GUARANTEED, Currency.HARD, 10, 10) : CurrencyEntry(80 + day, PackEntry.Type.GUARANTEED, Currency.SOFT, 50 * day, 50 * day));
			Content.packs.Add(loginRewards);
		}

		private static Price Pay(Currency currency, int value)
		{
			return new Price { type = Price.Type.CURRENCY, currency = new CurrencyAmount { currency = currency, value = value } };
		}

		private void AddProducts()
		{
			Product gold = new Product { id = Ids.ProductGold, type = Product.Type.CURRENCY, category = Product.Category.ITEMS, name = "ProductGold", description = "ProductGoldDescription", currency = new CurrencyAmount { currency = Currency.SOFT, value = 1000 }, assetId = Asset("Products/Gold"), color = new Color { r = 1, g = 0.85f, b = 0.2f, a = 1 } };
			gold.prices.Add(Pay(Currency.HARD, 10));
			Product energy = new Product { id = Ids.ProductEnergy, type = Product.Type.CURRENCY, category = Product.Category.ITEMS, name = "ProductEnergy", description = "ProductEnergyDescription", currency = new CurrencyAmount { currency = Currency.ENERGY, value = 20 }, assetId = Asset("Products/Energy"), color = new Color { r = 0.3f, g = 0.7f, b = 1, a = 1 } };
			energy.prices.Add(Pay(Currency.HARD, 5));
			Product emeralds = new Product { id = Ids.ProductEmeraldsIap, type = Product.Type.CURRENCY, category = Product.Category.BANK, name = "ProductEmeralds", description = "ProductEmeraldsDescription", currency = new CurrencyAmount { currency = Currency.HARD, value = 100 }, assetId = Asset("Products/Emeralds"), color = new Color { r = 0.2f, g = 0.9f, b = 0.4f, a = 1 } };
			emeralds.prices.Add(new Price { type = Price.Type.IAP, sku = "emeralds_100" });
			Product chest = new Product { id = Ids.ProductHeroChest, type = Product.Type.PACK, category = Product.Category.GACHA, packId = Ids.PackHeroChest, name = "ProductHeroChest", description = "ProductHeroChestDescription", baseOpen = 1, assetId = Asset("Products/HeroChest"), color = new Color { r = 0.7f, g = 0.4f, b = 0.2f, a = 1 } };
			chest.prices.Add(Pay(Currency.SOFT, 200));
			chest.prices.Add(Pay(Currency.HARD, 4));
			chest.additionalOpenPrices.Add(Pay(Currency.SOFT, 180));
			Product arenaEnergy = new Product { id = Ids.ProductArenaEnergy, type = Product.Type.CURRENCY, category = Product.Category.ITEMS, name = "ProductArenaEnergy", description = "ProductArenaEnergyDescription", currency = new CurrencyAmount { currency = Currency.ARENA_ENERGY, value = 5 }, assetId = Asset("Products/ArenaEnergy"), color = new Color { r = 0.8f, g = 0.3f, b = 0.3f, a = 1 } };
			arenaEnergy.prices.Add(Pay(Currency.HARD, 3));
			Product shield = new Product { id = Ids.ProductArenaShield, type = Product.Type.PACK, category = Product.Category.ITEMS, packId = Ids.PackArenaShield, name = "ProductArenaShield", description = "ProductArenaShieldDescription", baseOpen = 1, assetId = Asset("Products/ArenaShield"), color = new Color { r = 0.6f, g = 0.6f, b = 0.7f, a = 1 } };
			shield.prices.Add(Pay(Currency.HARD, 10));
			Product keyChest = new Product { id = Ids.ProductKeyChest, type = Product.Type.PACK, category = Product.Category.GACHA, packId = Ids.PackKeyChest, name = "ProductKeyChest", description = "ProductKeyChestDescription", baseOpen = 1, assetId = Asset("Products/KeyChest"), color = new Color { r = 0.8f, g = 0.5f, b = 0.3f, a = 1 } };
			keyChest.prices.Add(new Price { type = Price.Type.KEY, keyItemModelId = Ids.BronzeKey });
			Content.products.AddRange(new[] { gold, energy, emeralds, chest, arenaEnergy, shield, keyChest });

			// A package (the shop's Packages tab): gold, emeralds and a potion for emeralds.
			Pack starter = new Pack { id = Ids.PackStarter, name = "PackStarter", draws = new Int32Range { min = 0, max = 0 } };
			starter.entries.Add(CurrencyEntry(91, PackEntry.Type.GUARANTEED, Currency.SOFT, 500, 500));
			starter.entries.Add(CurrencyEntry(92, PackEntry.Type.GUARANTEED, Currency.HARD, 5, 5));
			starter.entries.Add(ItemEntry(93, PackEntry.Type.GUARANTEED, 0, ItemModelRarity.Type.COMMON, Ids.HealthPotion));
			Content.packs.Add(starter);
			Product package = new Product { id = Ids.ProductStarterPackage, type = Product.Type.PACK, category = Product.Category.PACKAGES, packId = Ids.PackStarter, name = "ProductStarterPackage", description = "ProductStarterPackageDescription", baseOpen = 1 };
			package.prices.Add(Pay(Currency.HARD, 15));
			Content.products.Add(package);
		}

		private Character Enemy(string id, string name, int level, Element affinity, double hp, double damage, double defense, int skillId)
		{
			Character enemy = new Character
			{
				id = id, type = Character.Type.AVATAR, name = name, level = level, affinity = affinity, gender = Gender.MALE, radius = 0.5,
				assetId = Asset("Characters/Enemies/" + name.Replace(" ", string.Empty)),
				ai = new CharacterAI
				{
					defenceInterval = new DoubleRange { min = 6, max = 10 },
					defenceAmount = new DoubleRange { min = defense * 0.1, max = defense * 0.2 },
				},
			};
			enemy.ai.skillGroups.Add(new CharacterAISkillGroup
			{
				interval = new DoubleRange { min = 4, max = 7 },
				skills = { new CharacterAISkill { itemModelId = skillId, weight = 1, interval = new DoubleRange { min = 3, max = 6 }, damageMultiplier = 1 } },
			});
			enemy.items.Add(new CharacterItem { item = GameRules.MakeItem(Model(skillId), id + "-skill", level, ItemModelRarity.Type.COMMON), slotId = Ids.SlotSkill1 });
			GameRules.SetAttributes(enemy, hp, damage, defense);
			Content.enemies.Add(enemy);
			return enemy;
		}

		private void AddEnemies()
		{
			Enemy("skeleton", "Skeleton", 1, Element.METAL, 180, 14, 30, Ids.BoneClaw);
			Enemy("goblin", "Goblin", 2, Element.NATURE, 220, 16, 40, Ids.BoneClaw);
			Enemy("fire-imp", "Fire Imp", 3, Element.FIRE, 240, 20, 40, Ids.EmberSpit);
			Enemy("bandit", "Bandit", 4, Element.LIGHT, 300, 22, 60, Ids.BoneClaw);
			Enemy("ice-troll", "Ice Troll", 6, Element.WATER, 520, 30, 100, Ids.IceSlam);
		}

		private MapLocation Dungeon(int locationId, int dungeonId, string name, int regionId, float x, float y, int energyCost, int timeLimit, int[] exits, params string[] roomEnemies)
		{
			string key = name.Replace(" ", string.Empty);
			Proto.Dungeon dungeon = new Proto.Dungeon
			{
				id = dungeonId, assetId = Asset("Dungeons/" + key + "/Dungeon"), mapId = Asset("Dungeons/" + key + "/Minimap"),
				entry = dungeonId * 10 + 1,
			};
			for (int i = 0; i < roomEnemies.Length; i++)
			{
				int roomId = dungeonId * 10 + 1 + i;
				DungeonRoom room = new DungeonRoom { id = roomId, assetId = Asset("Dungeons/" + key + "/Room" + (i + 1)) };
				if (i + 1 < roomEnemies.Length)
				{
					room.exits.Add(roomId + 1);
				}
				room.loot.Add(Ids.PackRoomLoot);
				dungeon.rooms.Add(room);
				RoomEnemies[roomId] = roomEnemies[i];
			}
			Content.dungeons.Add(dungeon);

			MapLocation location = new MapLocation
			{
				id = locationId, type = MapLocation.Type.DUNGEON, name = "Location" + key, shortName = "Location" + key + "Short",
				description = "Location" + key + "Description", position = new Point2 { x = x, y = y }, dungeonId = dungeonId,
				regionId = regionId, affinity = Element.NONE, energyCost = energyCost, arenaType = MapLocation.ArenaType.NONE,
				timeLimit = timeLimit, track = true,
			};
			location.exits.AddRange(exits);
			return location;
		}

		private void AddMapAndDungeons()
		{
			// The campaign's rewards are entries of a pack of their own, as every reward the client shows.
			Pack rewards = new Pack { id = Ids.PackCampaignRewards, name = "PackCampaignRewards", draws = new Int32Range { min = 0, max = 0 } };
			rewards.entries.Add(CurrencyEntry(71, PackEntry.Type.GUARANTEED, Currency.HARD, 20, 20));
			rewards.entries.Add(ItemEntry(72, PackEntry.Type.GUARANTEED, 0, ItemModelRarity.Type.RARE, Ids.BoneAmulet));
			Content.packs.Add(rewards);

			MapCampaign campaign = new MapCampaign
			{
				id = Ids.Campaign, name = "CampaignNormal", difficulty = 1,
				completionReward = new PlayerPackEntry { packEntryId = 71, name = "CampaignCompletionReward", currency = new CurrencyAmount { currency = Currency.HARD, value = 20 }, rewardCount = 1 },
				maxScoreReward = new PlayerPackEntry { packEntryId = 72, name = "CampaignMaxScoreReward", item = GameRules.MakeItem(Model(Ids.BoneAmulet), "campaign-reward", 3, ItemModelRarity.Type.RARE), rewardCount = 1 },
			};

			MapRegion greenwood = new MapRegion
			{
				id = Ids.RegionGreenwood, assetId = Asset("Maps/Regions/Greenwood"), entry = Ids.OldCrypt, name = "RegionGreenwood",
				description = "RegionGreenwoodDescription", difficulty = 1,
				completionRule = new RegionCompletionRule { type = RegionCompletionRule.Type.ALL_LOCATIONS, locationIds = { Ids.OldCrypt, Ids.GoblinCamp, Ids.BanditFort } },
			};
			greenwood.locations.Add(Dungeon(Ids.OldCrypt, 1, "Old Crypt", Ids.RegionGreenwood, 0.2f, 0.3f, 2, 180, new[] { Ids.GoblinCamp }, "skeleton", "skeleton", "goblin"));
			greenwood.locations.Add(Dungeon(Ids.GoblinCamp, 2, "Goblin Camp", Ids.RegionGreenwood, 0.45f, 0.45f, 3, 180, new[] { Ids.BanditFort }, "goblin", "fire-imp", "goblin"));
			greenwood.locations.Add(Dungeon(Ids.BanditFort, 3, "Bandit Fort", Ids.RegionGreenwood, 0.7f, 0.55f, 3, 240, new[] { Ids.FrozenPassGate }, "bandit", "fire-imp", "bandit"));
			greenwood.locations.Add(new MapLocation
			{
				id = Ids.FrozenPassGate, type = MapLocation.Type.REGION, name = "LocationFrozenPass", shortName = "LocationFrozenPassShort",
				description = "LocationFrozenPassDescription", position = new Point2 { x = 0.9f, y = 0.8f }, regionId = Ids.RegionFrozenPass,
			});
			greenwood.campaign.Add(campaign);

			MapRegion frozenPass = new MapRegion
			{
				id = Ids.RegionFrozenPass, assetId = Asset("Maps/Regions/FrozenPass"), entry = Ids.IceCave, name = "RegionFrozenPass",
				description = "RegionFrozenPassDescription", difficulty = 1.5,
				completionRule = new RegionCompletionRule { type = RegionCompletionRule.Type.ALL_LOCATIONS, locationIds = { Ids.IceCave } },
			};
			frozenPass.locations.Add(Dungeon(Ids.IceCave, 4, "Ice Cave", Ids.RegionFrozenPass, 0.5f, 0.5f, 4, 300, new int[0], "bandit", "ice-troll"));
			// The arenas: dungeon locations of one room whose enemy is the opponent's party, paid in arena energy.
			MapLocation ranked = Dungeon(Ids.RankedArena, 5, "Ranked Arena", Ids.RegionFrozenPass, 0.2f, 0.8f, 1, 0, new int[0], "bandit");
			ranked.arenaType = MapLocation.ArenaType.RANKED;
			frozenPass.locations.Add(ranked);
			MapLocation unranked = Dungeon(Ids.UnrankedArena, 6, "Unranked Arena", Ids.RegionFrozenPass, 0.8f, 0.8f, 1, 0, new int[0], "bandit");
			unranked.arenaType = MapLocation.ArenaType.UNRANKED;
			frozenPass.locations.Add(unranked);
			frozenPass.campaign.Add(campaign);

			Content.map = new Map { id = 1, assetId = Asset("Maps/Map"), root = Ids.RegionGreenwood };
			Content.map.regions.Add(greenwood);
			Content.map.regions.Add(frozenPass);
			Content.map.campaigns.Add(campaign);
		}

		/// <summary>The story step event types and UI elements the client knows, the prologue (a
		/// region of its own, reached from no other: its one dungeon is the intro's) and the intro
		/// story a new player starts in: pages read by tapping, a fight whose steps hold the enemy
		/// back, point at the auto button, force a board, add defense and spell points, and hero
		/// creation after the victory.</summary>
		private void AddIntroStory()
		{
			string[] eventTypes =
			{
				"Tap", "Match", "Attacked", "DefeatEnemy", "EnterCombat", "StartCombat", "SpellFull", "UseSpell", "PlayerHealth",
				"Tag", "TagAttempt", "DungeonComplete", "DungeonVictory", "ItemSelected", "EquipmentSelected", "SkillSelected",
				"KeySelected", "PotionSelected", "SubstanceSelected", "OwnsItem", "ItemEquipped", "ItemNotEquipped",
				"CanAffordStandard", "CanAffordPremium", "VictoryContinue", "CampaignUnlocked", "UIStateHome", "UIStateCharacter",
			};
			for (int i = 0; i < eventTypes.Length; i++)
			{
				Content.storyStepEventTypes.Add(new IdValue { id = i + 1, value = eventTypes[i] });
			}
			Content.storyStepUIElements.Add(new StoryStepUIElement { id = 1, element = "Tap" });
			Content.storyStepUIElements.Add(new StoryStepUIElement { id = 2, element = "Pointer", target = "DungeonAuto", offset = new Point2 { x = 0, y = 40 } });
			Content.storyStepUIElements.Add(new StoryStepUIElement { id = 3, element = "SuppressBack" });

			MapRegion prologue = new MapRegion
			{
				id = Ids.RegionPrologue, assetId = Asset("Maps/Regions/Prologue"), entry = Ids.Prologue, name = "RegionPrologue",
				description = "RegionPrologueDescription", difficulty = 1,
			};
			MapLocation location = Dungeon(Ids.Prologue, 7, "Prologue", Ids.RegionPrologue, 0.5f, 0.5f, 0, 0, new int[0], "skeleton");
			prologue.locations.Add(location);
			// Its one room holds no loot.
			Content.dungeons.First(d => d.id == location.dungeonId).rooms[0].loot.Clear();
			Content.map.regions.Add(prologue);

			System.Func<string, StoryStepCondition> on = type => new StoryStepCondition { eventId = Content.storyStepEventTypes.First(t => t.value == type).id };
			// The intro's fight gives no XP (the first campaign dungeon is the first to).
			StorySection intro = new StorySection { id = Ids.StoryIntro, locationId = Ids.Prologue, autoLoadLocation = true, addPlayerCharacters = 1, blockXP = true, firstStepId = 1, track = true };
			// The pages: three panels, one more each tap; the enemy waits, spells are off and the hero
			// goes into the fight without defense.
			intro.steps.Add(new StoryStep
			{
				id = 1, nextStepIds = { 2 }, uiElementIds = { 1, 3 },
				page = new StoryStepPage { assetId = Asset("Stories/Pages/Intro"), skipToStepId = 4, texts = { "StoryIntroPage1", "StoryIntroPage2", "StoryIntroPage3" }, imageAssetIds = { Asset("Stories/Images/IntroVillage"), Asset("Stories/Images/IntroRaid"), Asset("Stories/Images/IntroHero") } },
				state = new StoryStepState { disableEnemyEnter = true, disableEnemyAttack = true, disableSpells = true, disableTagging = true, disablePlayerDefense = true },
			});
			intro.steps.Add(new StoryStep { id = 2, nextStepIds = { 3 }, uiElementIds = { 1, 3 }, hasTransition = true });
			intro.steps.Add(new StoryStep { id = 3, nextStepIds = { 4 }, uiElementIds = { 1, 3 }, hasTransition = true });
			// The fight: the page goes, the enemy comes in, the board is dealt from a known seed.
			int mentor = Asset("Stories/Images/Mentor");
			intro.steps.Add(new StoryStep
			{
				id = 4, nextStepIds = { 5 }, completionConditions = { on("StartCombat") }, track = true,
				page = new StoryStepPage(),
				dialog = new StoryStepDialog { style = StoryStepDialog.DialogStyle.LEFT, label = "StoryMentorName", imageAssetId = mentor, text = "StoryIntroEnemy", position = 200 },
				state = new StoryStepState { disableEnemyAttack = true, disableSpells = true, disableTagging = true, disablePlayerDefense = true },
				actions = new StoryStepActions { reshuffleBoardSeed = 1717 },
			});
			// A first match, pointed at; the hero's defense is raised by half, spells come on.
			intro.steps.Add(new StoryStep
			{
				id = 5, nextStepIds = { 6 }, completionConditions = { on("Match") }, uiElementIds = { 2 },
				dialog = new StoryStepDialog { style = StoryStepDialog.DialogStyle.LEFT, label = "StoryMentorName", imageAssetId = mentor, text = "StoryIntroMatch", position = 200, clearOnComplete = true },
				state = new StoryStepState { disableEnemyAttack = true },
				actions = new StoryStepActions { addPlayerDefensePercent = 50 },
			});
			// The enemy fights back; the spells fill at once. A spell cast or the enemy's fall goes on.
			intro.steps.Add(new StoryStep
			{
				id = 6, nextStepIds = { 7 }, completionConditions = { on("UseSpell"), on("DefeatEnemy") }, completeRequirement = StoryStep.ConditionRequirement.ANY,
				dialog = new StoryStepDialog { style = StoryStepDialog.DialogStyle.RIGHT, label = "StoryMentorName", imageAssetId = mentor, text = "StoryIntroSpell", position = -200, clearOnComplete = true },
				state = new StoryStepState(),
				actions = new StoryStepActions { addPlayerSpellPoints = 100 },
			});
			// The victory; hero creation (from the victory screen) completes the section, not the step.
			intro.steps.Add(new StoryStep
			{
				id = 7, completionConditions = { on("DungeonVictory") }, completeSection = true,
				dialog = new StoryStepDialog { style = StoryStepDialog.DialogStyle.INFO, text = "StoryIntroVictory", clearOnComplete = true },
			});
			Content.storySections.Add(intro);
		}

		private void AddLeaguesAndAchievements()
		{
			Content.leagues.Add(new League { id = Ids.LeagueBronze, name = "LeagueBronze", assetId = Asset("Leagues/Bronze"), color = new Color { r = 0.8f, g = 0.5f, b = 0.2f, a = 1 }, placementPoints = 0 });
			Content.leagues.Add(new League { id = Ids.LeagueSilver, name = "LeagueSilver", assetId = Asset("Leagues/Silver"), color = new Color { r = 0.75f, g = 0.75f, b = 0.8f, a = 1 }, placementPoints = 100 });
			Content.leagues.Add(new League { id = Ids.LeagueGold, name = "LeagueGold", assetId = Asset("Leagues/Gold"), color = new Color { r = 1, g = 0.84f, b = 0, a = 1 }, placementPoints = 300 });

			// Every achievement pays the same pack (emeralds): one reward icon for them all.
			int rewardIcon = Asset("Achievements/RewardIcon");
			Content.achievements.Add(new Achievement
			{
				id = Ids.AchievementFirstVictory, name = "AchievementFirstVictory", description = "AchievementFirstVictoryDescription", category = "Victory",
				iconAssetId = Asset("Achievements/FirstVictory"), requiredSteps = 1, rewardPackId = Ids.PackAchievement, rewardIconAssetId = rewardIcon, rewardLabel = "5", sortIndex = 1,
				nextAchievementIds = { Ids.AchievementTenVictories },
			});
			Content.achievements.Add(new Achievement
			{
				id = Ids.AchievementTenVictories, name = "AchievementTenVictories", description = "AchievementTenVictoriesDescription", category = "Victory",
				iconAssetId = Asset("Achievements/TenVictories"), requiredSteps = 10, rewardPackId = Ids.PackAchievement, rewardIconAssetId = rewardIcon, rewardLabel = "5", sortIndex = 2,
			});
			Content.achievements.Add(new Achievement
			{
				id = Ids.QuestDailyDungeons, name = "QuestDailyDungeons", description = "QuestDailyDungeonsDescription", category = "Victory",
				iconAssetId = Asset("Achievements/DailyDungeons"), requiredSteps = 3, rewardPackId = Ids.PackAchievement, rewardIconAssetId = rewardIcon, rewardLabel = "5", sortIndex = 3, isQuest = true,
			});
		}
	}
}
