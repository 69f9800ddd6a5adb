/*
 * Item filter for one equipment slot and one character. Its name comes from the slot type.
 * Equipment and skills pass if the item can be toggled in that slot for the character, and any
 * other item passes if it can go in the slot.
 */
using EZData;
using Proto;
using Service;
using UnityEngine;
using Item = Service.Item;

namespace UI
{
	using Slot = Proto.Slot;

	public class ItemToggleFilter : ItemBaseFilter, IItemFilter
	{
		/// <summary>
		/// The slot name is computed before the constructor body runs, because base(...) is called
		/// first; this is why GetSlotName is static.
		/// </summary>
		public ItemToggleFilter(Slot slot, PlayerCharacter character) : base(GetSlotName(slot))
		{
			Slot = slot;
			Character = character;
		}
		
		public bool Show(Item item)
		{
			if (item.IsEquipment || item.IsSkill)
			{
				return item.CanToggle(Character, Slot);
			}
			else
			{
				return item.CanEquipToSlot(Slot);
			}
		}
		
		/// <summary>
		/// Both weapon slots share one name, all five skill slots share one, and the six potion
		/// slots share one; any other slot type gets ItemFilterSlot.
		/// </summary>
		private static string GetSlotName(Slot slot)
		{
			switch (slot.type)
			{
				case Slot.Type.Armor1HandedBody:
					return "ItemFilterBody";
				case Slot.Type.Armor1HandedFeet:
					return "ItemFilterFeet";
				case Slot.Type.Armor1HandedHead:
					return "ItemFilterHead";
				case Slot.Type.Armor1HandedHands:
					return "ItemFilterHands";
				case Slot.Type.Weapon1HandedPrimary:
				case Slot.Type.Weapon1HandedSecondary:
					return "ItemFilterWeapon";
				case Slot.Type.JewelryNecklace:
					return "ItemFilterNecklace";
				case Slot.Type.JewelryRing:
					return "ItemFilterRing";
				case Slot.Type.SkillActive1:
				case Slot.Type.SkillActive2:
				case Slot.Type.SkillActive3:
				case Slot.Type.SkillPassive1:
				case Slot.Type.SkillPassive2:
					return "ItemFilterSkill";
				case Slot.Type.Consumable1HandedPotionExoticMagicka:
				case Slot.Type.Consumable1HandedPotionExoticPower:
				case Slot.Type.Consumable1HandedPotionExoticHealth:
				case Slot.Type.Consumable1HandedPotionStandardMagicka:
				case Slot.Type.Consumable1HandedPotionStandardPower:
				case Slot.Type.Consumable1HandedPotionStandardHealth:
					return "ItemFilterPotion";
				default:
					return "ItemFilterSlot";
			}
		}
		string IItemFilter.Name { get { return Name; } }
		/// <summary>
		/// A public mutable field, so reassigning it changes what Show tests, while Name keeps the
		/// value from the slot given at construction.
		/// </summary>
		public Slot Slot;
		public PlayerCharacter Character { get; private set; }
	}
}
