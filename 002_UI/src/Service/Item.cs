/*
 * Wraps a Proto.Item together with its ItemModel and answers questions about type, equipping,
 * crafting, sort order and localisation keys. The model is looked up from Content at construction,
 * and after that attribute wrappers are built for equipment and stat wrappers for skills. A
 * CharacterItem or PlayerItem link, set by the matching constructor, drives Equipped, Slot and the
 * EquippedTo checks. CompareTo orders items best first.
 */
using System.Linq;
using System.Collections.Generic;
using Proto;

namespace Service {
	public class Item : System.IComparable<Item> {
		/// <summary>
		/// Both linking constructors run the base constructor first, so Model and the wrapper lists
		/// exist before the link is stored.
		/// </summary>
		public Item(Proto.Item proto, Content content, PlayerItem playerItem) : this(proto, content) {
			PlayerItem = playerItem;
		}

		public Item(Proto.Item proto, Content content, CharacterItem characterItem) : this(proto, content) {
			CharacterItem = characterItem;
		}

		public Item(Proto.Item proto, Content content) {
			Data = proto;
			Content = content;
			// An unknown modelId throws KeyNotFoundException from the dictionary indexer.
			Model = Content.ItemModels[Data.modelId];
			
			// Attributes stays null for non-equipment and SkillStats stays null for non-skills, so
			// callers must check the type or test for null first.
			if (Model.type == ItemModel.Type.Equipment) {
				PopulateAttributes();
			}

			if (Model.type == ItemModel.Type.Skill) {
				PopulateSkillStats();
			}

			PopulateClassIds();
		}

		public Proto.Item Data { get; private set; }

		public Content Content { get; private set; }

		public string Id { get { return Data.id; } }

		/// <summary>
		/// Non-stackable types report 1 whatever quantity is stored.
		/// </summary>
		public int Quantity { get { return IsStackable ? Data.quantity : 1; } }

		public int Level { get { return Data.level; } }

		/// <summary>
		/// Level minus the crafts already applied; level 12 after 2 crafts gives 10.
		/// </summary>
		public int BaseLevel { get { return Data.level - Data.craftCount; } }

		public int Rating { get { return Data.rating; } }

		public bool HasRating { get { return IsEquipment || IsSkill; } }

		public int CraftLevel { get { return Data.craftLevel;} }

		public int CraftCount { get { return Data.craftCount;} }

		/// <summary>
		/// Read from the global ContentManager content, not from this item's Content field.
		/// </summary>
		public int MaxCraftCount { get { return GetMaxCraftCount();} }

		public bool CanCraft { get { return CraftCount < MaxCraftCount; } }

		public ItemModelRarity.Type Rarity { get { return Data.rarity; } }

		public string RarityKey { get { return GetRarityKey(Rarity); } }

		public ItemModel Model { get; private set; }

		public ItemModel.Type Type { get { return Model.type; } }

		public string TypeKey { get { return GetTypeKey(Type); } }

		public Element Affinity { get { return Model.affinity; } }

		public Element StrongAgainst { get { return GetStrongAgainst(); } }

		public CharacterItem CharacterItem { get; private set; }

		public PlayerItem PlayerItem { get; private set; }

		public bool Equipped { get { return CharacterItem != null || PlayerItem != null; } }

		public bool EquippedToPlayer { get { return PlayerItem != null; } }

		/// <summary>
		/// The character link is checked first; each constructor sets at most one of the two links.
		/// </summary>
		public Proto.Slot Slot {
			get {
				if (CharacterItem != null) {
					return CharacterItem.Slot;
				}

				return PlayerItem != null ? PlayerItem.Slot : null;
			}
		}

		public List<ItemAttribute> Attributes { get; private set; }

		public List<ItemSkillStat> SkillStats { get; private set; }

		public HashSet<int> ClassIds { get; private set; }

		//
		// Extensions
		//
		public bool IsEquipment { get { return Model.type == ItemModel.Type.Equipment; } }

		public bool IsSkill { get { return Model.type == ItemModel.Type.Skill; } }

		public bool IsSubstance { get { return Model.type == ItemModel.Type.Substance; } }

		public bool IsPotion { get { return Model.type == ItemModel.Type.Potion; } }

		public bool IsKey { get { return Model.type == ItemModel.Type.Key; } }

		public bool IsUpgradeable { get { return IsEquipment || IsSkill; } }

		public bool IsSalvageable { get { return IsEquipment && !Equipped; } }

		/// <summary>
		/// The non-short-circuit | on bools gives the same result as ||.
		/// </summary>
		public bool IsStackable { get { return IsSubstance | IsPotion | IsKey; } }

		/// <summary>
		/// Decided by the model's slot type, not by ItemModel.Type; Ring counts as armor here.
		/// </summary>
		public bool IsArmor {
			get {
				switch (Model.slotType) {
				case Proto.ItemSlotType.Body:
				case Proto.ItemSlotType.Feet:
				case Proto.ItemSlotType.Hands:
				case Proto.ItemSlotType.Head:
				case Proto.ItemSlotType.Legs:
				case Proto.ItemSlotType.Ring:
				case Proto.ItemSlotType.Shoulders:
					return true;

				default:
					return false;
				}
			}
		}

		public bool IsWeapon {
			get {
				switch (Model.slotType) {
				case Proto.ItemSlotType.OneHandedWeapon:
				case Proto.ItemSlotType.TwoHandedWeapon:
					return true;

				default:
					return false;
				}
			}
		}

		public bool EquippedTo(Character character) {
			if (CharacterItem == null || character == null) {
				return false;
			}

			// Character does not override Equals, so this compares references, and a second
			// wrapper built from the same proto does not match.
			return CharacterItem.Character.Equals(character);
		}

		public bool EquippedTo(Proto.Slot slot)  {
			return Slot != null && Slot.Equals(slot);
		}

		public bool EquippedTo(Character character, Proto.Slot slot) {
			return EquippedTo(character) && EquippedTo(slot);
		}

		public bool EquippedToPlayerOnSlot(Proto.Slot slot) {
			return EquippedToPlayer && EquippedTo(slot);
		}

		public bool CanEquipToSlot(Proto.Slot slot) {
			// Only the slot's allowed slot types matter here; class limits are checked separately.
			return slot.itemTypes.Contains(Model.slotType);
		}

		public bool CanEquipToCharacter(Character character) {
			return CanEquipToClass(character.Data.classId);
		}

		public bool CanEquipToPlayer(Player player) {
			// True when any of the player's characters could use the item by class; slots are not
			// considered.
			return player.Characters.Any(character => CanEquipToCharacter(character));
		}

		public bool CanEquipTo(Character character, Proto.Slot slot) {
			// An item already equipped, whether on a character or on a player, cannot be equipped
			// again.
			return CanEquipToCharacter(character) && CanEquipToSlot(slot) && !Equipped;
		}

		public bool CanToggle(Character character, Proto.Slot slot) {
			// True when the item can go on this character and slot or is already there, so one
			// check covers both equipping and unequipping.
			return CanEquipTo(character, slot) || EquippedTo(character, slot);
		}                                                       

		public bool CanEquipToClass(int classId) {
			var classIds = Model.classIds;

			// A model with no class list is usable by every class; otherwise the ClassIds set
			// built at construction decides.
			if (classIds == null || classIds.Count == 0) {
				return true;
			}

			return ClassIds.Contains(classId);
		}
			
		public int CompareTo(Item other) {
			// reverse order
			// [best items are first]
			var lhsRarity = this.Rarity;
			var rhsRarity = other.Rarity;
			var rarityCompare = ((int)lhsRarity).CompareTo((int)rhsRarity);

			if (rarityCompare != 0) {
				// Negated so that a greater rarity value gives a negative result and sorts
				// earlier; with equal rarity, craft levels 5 and 3 put the level 5 item first.
				return -rarityCompare;
			}

			var lhsLevel = this.CraftLevel;
			var rhsLevel = other.CraftLevel;
			var levelCompare = lhsLevel.CompareTo(rhsLevel);

			if (levelCompare != 0) {
				return -levelCompare;
			}

			var lhsId = this.Model.id;
			var rhsId = other.Model.id;
			var idCompare = lhsId.CompareTo(rhsId);

			// Model id is not negated, so ties end in ascending id order; other must not be null,
			// or reading its fields throws.
			return idCompare;
		}

		public static string GetRarityKey(ItemModelRarity.Type rarity) {
			switch (rarity) {
			case ItemModelRarity.Type.Common:
				return "RarityCommon";
			case ItemModelRarity.Type.Uncommon:
				return "RarityUncommon";
			case ItemModelRarity.Type.Rare:
				return "RarityRare";
			case ItemModelRarity.Type.Exotic:
				return "RarityExotic";
			case ItemModelRarity.Type.Legendary:
				return "RarityLegendary";
			default:
				return "RarityUnknown";
			}
		}

		public static string GetTypeKey(ItemModel.Type type) {
			switch (type) {
			case ItemModel.Type.Equipment:
				return "ItemTypeEquipment";
			case ItemModel.Type.Key:
				return "ItemTypeKey";
			case ItemModel.Type.Potion:
				return "ItemTypePotion";
			case ItemModel.Type.Skill:
				return "ItemTypeSkill";
			case ItemModel.Type.Substance:
				return "ItemTypeSubstance";
			default:
				return "ItemTypeUnknown";
			}
		}

		public static string GetAffinityKey(Element element) {
			switch (element) {
			case Element.Fire:
				return "AffinityFire";
			case Element.Water:
				return "AffinityWater";
			case Element.Nature:
				return "AffinityNature";
			case Element.Metal:
				return "AffinityMetal";
			case Element.Light:
				return "AffinityLight";
			case Element.None:
				return "AffinityNone";
			default:
				return "AffinityUnknown";
			}
		}

		private void PopulateAttributes() {
			Attributes = Data.attributes.Select(attribute => new ItemAttribute(this, attribute)).ToList();
		}

		private void PopulateSkillStats() {
			SkillStats = Data.skillStats.Select(stat => new ItemSkillStat(this, stat)).ToList();
		}

		private void PopulateClassIds() {
			// The set is always created, so ClassIds is empty rather than null when the model
			// lists no classes.
			ClassIds = new HashSet<int>();

			if (Model.classIds == null) {
				return;
			}

			foreach (var classId in Model.classIds) {
				ClassIds.Add(classId);
			}
		}

		private int GetMaxCraftCount() {
			var content = PersistentSingleton<ContentManager>.Instance.Content;

			// An item type without a craft entry gets a maximum of 0, so CanCraft is false for it.
			if (!content.Crafts.ContainsKey(Model.type)) {
				return 0;
			}

			var craft = content.Crafts[Model.type];

			return craft.maxCrafts;
		}

		private Element GetStrongAgainst() {
			// Only damaging skills that have an elemental affinity get a counter element;
			// everything else reports None.
			if (!IsSkill) {
				return Element.None;
			}

			if (Affinity == Element.None) {
				return Element.None;
			}

			if (SkillStats == null) {
				return Element.None;
			}

			if (!SkillStats.Exists(stat => stat.DamagesEnemy)) {
				return Element.None;
			}

			// The counters form one cycle: Fire beats Metal, Metal beats Nature, Nature beats
			// Light, Light beats Water and Water beats Fire.
			switch (Affinity) {
			case Element.Fire:
				return Element.Metal;
			case Element.Metal:
				return Element.Nature;
			case Element.Nature:
				return Element.Light;
			case Element.Light:
				return Element.Water;
			case Element.Water:
				return Element.Fire;
			default:
				return Element.None;
			}
		}
	}
}
