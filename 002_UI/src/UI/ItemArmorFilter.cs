/*
 * Item filters for inventory views: each one has a Name string and a Show predicate that tests one
 * Item. Simple filters check a single flag or field on the item (armor, weapon, model type,
 * affinity, rarity, upgradeable, salvageable, equippable by a character, non-zero quantity). Those
 * built on ItemBaseFilter pass their name to the base constructor and return it again through an
 * explicit IItemFilter.Name. The ItemSelect… and ItemSalvageCategoryFilter classes group several
 * of these into a fixed array for ItemSelectableFilter. Each array starts with ItemAllFilter and
 * is passed along with 0.
 */
using UnityEngine;
using Service;


namespace UI
{
	/// <summary>
	/// Implements Name itself instead of deriving from ItemBaseFilter; the returned string is fixed
	/// for every instance.
	/// </summary>
	public class ItemArmorFilter : IItemFilter
	{
		public ItemArmorFilter()
		{
		}
		
		public string Name { get { return "ItemFilterArmor"; } }
		
		public bool Show(Item item)
		{
			return item.IsArmor;
		}
	}
	
	public class ItemWeaponsFilter : IItemFilter
	{
		public ItemWeaponsFilter()
		{
		}
		
		public string Name { get { return "ItemFilterWeapons"; } }
		
		public bool Show(Item item)
		{
			return item.IsWeapon;
		}
	}

	/// <summary>
	/// Matches items whose model type equals the type given at construction; subclasses only fix
	/// the name and the type.
	/// </summary>
	public class ItemTypeFilter : ItemBaseFilter, IItemFilter
	{
		private readonly Proto.ItemModel.Type _type;
		
		public ItemTypeFilter(string name, Proto.ItemModel.Type type) : base(name)
		{
			_type = type;
		}

		public bool Show(Item item)
		{
			return item.Model.type == _type;
		}
		
		/// <summary>
		/// Explicit implementation that returns the name stored by ItemBaseFilter; subclasses
		/// inherit it unchanged.
		/// </summary>
		string IItemFilter.Name { get { return Name; } }
	}
	
	public class ItemEquipmentFilter : ItemTypeFilter
	{
		public ItemEquipmentFilter() : base("ItemFilterEquipment", Proto.ItemModel.Type.Equipment)
		{
		}
	}
	
	public class ItemSkillsFilter : ItemTypeFilter
	{
		public ItemSkillsFilter() : base("ItemFilterSkills", Proto.ItemModel.Type.Skill)
		{
		}
	}
	
	public class ItemSubstancesFilter : ItemTypeFilter
	{
		public ItemSubstancesFilter() : base("ItemFilterSubstances", Proto.ItemModel.Type.Substance)
		{
		}
	}

	public class ItemUpgradeableFilter : ItemBaseFilter, IItemFilter
	{
		public ItemUpgradeableFilter() : base("ItemFilterUpgradeable")
		{
		}
		
		public bool Show(Item item)
		{
			return item.IsUpgradeable;
		}
		
		string IItemFilter.Name { get { return Name; } }
	}
	
	public class ItemSalvageableFilter : ItemBaseFilter, IItemFilter
	{
		public ItemSalvageableFilter() : base("ItemFilterSalvageable")
		{
		}
		
		public bool Show(Item item)
		{
			return item.IsSalvageable;
		}
		
		string IItemFilter.Name { get { return Name; } }
	}

	public class ItemAffinityFilter : ItemBaseFilter, IItemFilter
	{
		private readonly Proto.Element _affinity;
		
		/// <summary>
		/// Compares the item model's affinity with the stored element, so an item whose affinity
		/// differs from every listed element passes none of these filters.
		/// </summary>
		public ItemAffinityFilter(string name, Proto.Element affinity) : base(name)
		{
			_affinity = affinity;
		}

		public bool Show(Item item)
		{
			return item.Model.affinity == _affinity;
		}
		
		string IItemFilter.Name { get { return Name; } }
	}
	
	public class ItemRarityFilter : ItemBaseFilter, IItemFilter
	{
		private readonly Proto.ItemModelRarity.Type _rarity;
		
		public ItemRarityFilter(string name, Proto.ItemModelRarity.Type rarity) : base(name)
		{
			_rarity = rarity;
		}

		public bool Show(Item item)
		{
			// Reads Item.Rarity rather than the model field, unlike the affinity and type filters.
			return item.Rarity == _rarity;
		}
		
		string IItemFilter.Name { get { return Name; } }
	}

	public class ItemSelectAffinityFilter : ItemSelectableFilter
	{
		/// <summary>
		/// Five elements follow ItemAllFilter, in the order Fire, Water, Nature, Metal, Light.
		/// </summary>
		public ItemSelectAffinityFilter() : base(new IItemFilter[] {
			new ItemAllFilter(),
			new ItemAffinityFilter("ItemFilterFire", Proto.Element.Fire),
			new ItemAffinityFilter("ItemFilterWater", Proto.Element.Water),
			new ItemAffinityFilter("ItemFilterNature", Proto.Element.Nature),
			new ItemAffinityFilter("ItemFilterMetal", Proto.Element.Metal),
			new ItemAffinityFilter("ItemFilterLight", Proto.Element.Light)
		}, 0)
		{
		}
	}
	
	public class ItemSelectRarityFilter : ItemSelectableFilter
	{
		public ItemSelectRarityFilter() : base(new IItemFilter[] {
			new ItemAllFilter(),
			new ItemRarityFilter("ItemFilterCommon", Proto.ItemModelRarity.Type.Common),
			new ItemRarityFilter("ItemFilterUncommon", Proto.ItemModelRarity.Type.Uncommon),
			new ItemRarityFilter("ItemFilterRare", Proto.ItemModelRarity.Type.Rare),
			new ItemRarityFilter("ItemFilterExotic", Proto.ItemModelRarity.Type.Exotic),
			new ItemRarityFilter("ItemFilterLegendary", Proto.ItemModelRarity.Type.Legendary)
		}, 0)
		{
		}
	}
	
	public class ItemSelectCategoryFilter : ItemSelectableFilter
	{
		/// <summary>
		/// Offers armor, weapons and skills.
		/// </summary>
		public ItemSelectCategoryFilter() : base(new IItemFilter[] {
			new ItemAllFilter(),
			new ItemArmorFilter(),
			new ItemWeaponsFilter(),
			new ItemSkillsFilter()
		}, 0
		)
		{
		}
	}
	
	public class ItemSalvageCategoryFilter : ItemSelectableFilter
	{
		/// <summary>
		/// Same as the category list above but without the skills entry.
		/// </summary>
		public ItemSalvageCategoryFilter() : base(new IItemFilter[] {
			new ItemAllFilter(),
			new ItemArmorFilter(),
			new ItemWeaponsFilter()
		}, 0
		)
		{
		}
	}
	
	public class ItemPlayerCharacterFilter : ItemBaseFilter, IItemFilter
	{
		private readonly PlayerCharacter _character;
		
		public ItemPlayerCharacterFilter(PlayerCharacter character) : base("ItemFilterPlayerCharacter")
		{
			_character = character;
		}

		public bool Show(Item item)
		{
			// The test is delegated to Item.CanEquipToCharacter with the character captured at
			// construction.
			return item.CanEquipToCharacter(_character);
		}
		
		string IItemFilter.Name { get { return Name; } }
	}
	
	public class ItemNonZeroQuantityFilter : ItemBaseFilter, IItemFilter
	{
		public ItemNonZeroQuantityFilter() : base("ItemFilterNonZeroQuantity")
		{
		}
		
		public bool Show(Item item)
		{
			// Potions pass even at zero quantity; for example, a potion with Quantity 0 is shown,
			// while any other item with Quantity 0 is hidden.
			return item.Quantity > 0 || item.IsPotion;
		}
		
		string IItemFilter.Name { get { return Name; } }
	}
}
