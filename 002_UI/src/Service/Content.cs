/*
 * Turns a Proto.Content payload into lookup tables keyed by id, type, name or key.
 * PopulateCollections fills every table once, during construction. Typed accessors, including a
 * private constants table with default fallbacks, sit on top of those tables. Character,
 * CharacterItem and Item read these tables to resolve the ids they hold.
 */
using System.Collections.Generic;
using System.Linq;
using Proto;

namespace Service {
	public class Content {
		public Content(Proto.Content proto) {
			Data = proto;
			PopulateCollections();		
		}

		public Proto.Content Data { get; private set; }

		/// <summary>
		/// Keeps only the text before the first underscore, so "a_b_c" gives "a"; text without an
		/// underscore is returned whole.
		/// </summary>
		public string Version { get { return Data.version.Split('_')[0]; } }

		public Dictionary<int, Proto.CharacterClass> Classes { get; private set; }

		public Dictionary<string, Proto.CharacterOptions> CharacterOptions { get; private set; }

		public Dictionary<int, Proto.Dungeon> Dungeons { get; private set; }

		public Proto.Map Map { get { return Data.map; } }

		public Dictionary<string, Proto.Character> Enemies { get; private set; }

		public Dictionary<int, Pack> Packs { get; private set; }

		public Dictionary<int, Proto.Product> Products { get; private set; }

		public Dictionary<int, Proto.Asset> Assets { get; private set; }

		public Dictionary<int, ItemModel> ItemModels { get; private set; }

		public Dictionary<int, Proto.Slot> Slots { get; private set; }

		public Dictionary<ItemModel.Type, Proto.Craft> Crafts { get; private set; }

		public Dictionary<string, Locale> Locales { get; private set; }

		public Dictionary<int, Proto.MapLocation> MapLocations { get; private set; }

		public Dictionary<int, Proto.MapLocation> DungeonLocations { get; private set; }

		public Dictionary<int, Proto.StorySection> StorySections { get; private set; }

		public Dictionary<int, Proto.IdValue> StoryStepEventTypes { get; private set; }

		public Dictionary<int, Proto.StoryStepUIElement> StoryStepUIElements { get; private set; }

		public Dictionary<int, Achievement> Achievements { get; private set; }

		public Dictionary<int, League> Leagues { get; private set; }

		public string Path(int assetId) {
			// Returns null rather than throwing when the asset id is unknown.
			return Assets.ContainsKey(assetId) ? Assets[assetId].path : null;
		}

		public Proto.Slot SlotWithType(Proto.Slot.Type type) {
			// Searches the raw slot list and returns the first slot of that type, or null when
			// none matches.
			return Data.slots.FirstOrDefault(slot => slot.type == type);
		}

		public Proto.CharacterOptions GetCharacterOptions(Proto.Gender gender, int classId) {
			// The key must be built exactly as in PopulateCollections, as the gender's string form
			// followed by the class id digits; a pair with no entry throws KeyNotFoundException.
			return CharacterOptions[string.Concat(string.Empty, gender, classId)];
		}

		private Dictionary<string, Constant> _constants;

		public bool HasConstant(string key) {
			return _constants.ContainsKey(key);
		}

		public string GetStringConstant(string key, string defaultValue = null) {
			if (!HasConstant(key)) {
				return defaultValue;
			}

			return _constants[key].stringValue;
		}

		public double GetNumericConstant(string key, double defaultValue = 0) {
			if (!HasConstant(key)) {
				return defaultValue;
			}

			return _constants[key].numericValue;
		}

		public int GetIntConstant(string key, int defaultValue = 0) {
			// The cast truncates toward zero, so a stored 2.9 gives 2 and -2.9 gives -2; a missing
			// key returns the default unchanged.
			return (int)GetNumericConstant(key, defaultValue);
		}

		public bool GetBoolConstant(string key, bool defaultValue = false) {
			if (!HasConstant(key)) {
				return defaultValue;
			}

			return _constants[key].boolValue;
		}

		public List<string> GetStringArrayConstant(string key, List<string> defaultValue = null) {
			if (!HasConstant(key)) {
				return defaultValue;
			}

			return _constants[key].stringArray;
		}

		public List<double> GetNumericArrayConstant(string key, List<double> defaultValue = null) {
			if (!HasConstant(key)) {
				return defaultValue;
			}

			return _constants[key].numericArray;
		}

		public bool ItemIsWeapon(ItemModel model) {
			// Only Equipment models are checked, and model.equipment is read only after that test
			// passes, so other models need no equipment data.
			return model.type == ItemModel.Type.Equipment &&
				(
					model.equipment.type == Proto.Equipment.Type.MeleeWeapon ||
					model.equipment.type == Proto.Equipment.Type.MeleeWeapon2H ||
					model.equipment.type == Proto.Equipment.Type.RangedWeapon ||
					model.equipment.type == Proto.Equipment.Type.RangedWeapon2H ||
					model.equipment.type == Proto.Equipment.Type.MeleeOffHand ||
					model.equipment.type == Proto.Equipment.Type.RangedOffHand ||
					model.equipment.type == Proto.Equipment.Type.SpellOffHand ||
					model.equipment.type == Proto.Equipment.Type.SpellWeapon
				);
		}

        public CurrencyAmount GetCurrencyRewardFromPack(int id) {
            if (!Packs.ContainsKey(id)) {
                return null;
            }
            
            var pack = Packs[id];

			// Takes the first entry that is a currency reward granted on a win; the pack's other
			// entries are ignored.
			var entry = pack.entries.FirstOrDefault(e => 
				e.rewardType == PackEntry.RewardType.Win && 
				e.type == PackEntry.Type.Currency
			);

            if (entry == null) {
                return null;
            }

			// The reward uses the lower bound of the quantity range, so a range of 10 to 20
			// reports 10.
			return new CurrencyAmount { currency = entry.currency, value = entry.quantity.min };
        }

		public League GetPreviousLeague(League league) {
			if (league == null) {
				return null;
			}

			// Order comes from the raw league list, not from the Leagues table; the first league
			// (index 0) and a league missing from the list (index -1) both give null.
			var leagueIndex = Data.leagues.FindIndex(l => l.id == league.id);
			return leagueIndex > 0 ? Data.leagues[leagueIndex - 1] : null;
		}

		private void PopulateCollections() {
			Classes = new Dictionary<int, Proto.CharacterClass>();
			// This table and the tables below are filled by indexer assignment, so a repeated key
			// keeps the last entry instead of throwing.
			Data.classes.ForEach(x => Classes[x.id] = x);

			CharacterOptions = new Dictionary<string, Proto.CharacterOptions>();
			// The key joins the gender enum's string form with the class id, and
			// GetCharacterOptions rebuilds it the same way; the two formats must stay in step.
			Data.characterOptions.ForEach(x => CharacterOptions[string.Concat(string.Empty, x.gender, x.classId)] = x);

			Dungeons = new Dictionary<int, Proto.Dungeon>();
			Data.dungeons.ForEach(x => Dungeons[x.id] = x);

			Enemies = new Dictionary<string, Proto.Character>();
			Data.enemies.ForEach(x => Enemies[x.id] = x);

			Packs = new Dictionary<int, Pack>();
			Data.packs.ForEach(x => Packs[x.id] = x);

			Products = new Dictionary<int, Proto.Product>();
			Data.products.ForEach(x => Products[x.id] = x);

			Assets = new Dictionary<int, Proto.Asset>();
			Data.assets.ForEach(x => Assets[x.id] = x);

			ItemModels = new Dictionary<int, ItemModel>();
			Data.items.ForEach(x => ItemModels[x.id] = x);

			Slots = new Dictionary<int, Proto.Slot>();
			Data.slots.ForEach(x => Slots[x.id] = x);

			Crafts = new Dictionary<ItemModel.Type, Proto.Craft>();
			Data.crafts.ForEach(x => Crafts[x.type] = x);

			Locales = new Dictionary<string, Locale>();
			Data.locales.ForEach(x => Locales[x.name] = x);

			StorySections = new Dictionary<int, Proto.StorySection>();
			Data.storySections.ForEach(x => StorySections[x.id] = x);

			_constants = new Dictionary<string, Constant>();
			Data.constants.ForEach(x => _constants[x.key] = x);

			StoryStepEventTypes = new Dictionary<int, Proto.IdValue>();
			Data.storyStepEventTypes.ForEach(x => StoryStepEventTypes[x.id] = x);

			StoryStepUIElements = new Dictionary<int, Proto.StoryStepUIElement>();
			Data.storyStepUIElements.ForEach(x => StoryStepUIElements[x.id] = x);

			Achievements = new Dictionary<int, Achievement>();
			Data.achievements.ForEach(x => Achievements[x.id] = x);

			Leagues = new Dictionary<int, League>();
			Data.leagues.ForEach(x => Leagues[x.id] = x);

			MapLocations = new Dictionary<int, Proto.MapLocation>();
			DungeonLocations = new Dictionary<int, Proto.MapLocation>();

			// Locations from every region share one table and are added with Add, so the same id
			// in two regions throws ArgumentException. Dungeon-type locations are also copied into
			// their own table.
			Data.map.regions.ForEach(r => r.locations.ForEach(l => {
				MapLocations.Add(l.id, l);

				if (l.type == Proto.MapLocation.Type.Dungeon) {
					DungeonLocations.Add(l.id, l);
				}
			}));
		}
	}
}
