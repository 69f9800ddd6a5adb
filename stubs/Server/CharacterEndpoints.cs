// Stand-in for the game's server: the character service (character//{id}/...: equip, unequip,
// rename a hero) and the spell service (spell//...: upgrade and unlock specs and commits).
using System;
using System.Linq;
using Proto;

namespace StandInServer
{
	internal static class CharacterEndpoints
	{
		private static bool IsSkillSlot(int slotId)
		{
			return slotId >= Ids.SlotSkill1;
		}

		private static bool Fits(ItemModel model, Proto.Slot slot)
		{
			if (model.type == ItemModel.Type.SKILL)
			{
				return IsSkillSlot(slot.id);
			}
			return model.type == ItemModel.Type.EQUIPMENT && !IsSkillSlot(slot.id) && slot.itemTypes.Contains(model.slotType);
		}

		private static void Unequip(PlayerState state, Character hero, CharacterItem characterItem)
		{
			hero.items.Remove(characterItem);
			state.AddItem(characterItem.item, false);
		}

		/// <summary>POST character//{characterId}/item (CharacterItem): the item goes into the
		/// hero's slot (slot 0: the first that fits, a free one first), from the inventory or from
		/// another hero. What held the slot goes back to the inventory; a two-handed weapon frees
		/// the left hand.</summary>
		public static object PutItem(Call c)
		{
			PlayerState state = c.State;
			Character hero = state.FindCharacter(c.Arg("characterId"));
			CharacterItem request = c.Body<CharacterItem>();
			string itemId = request.item == null ? null : request.item.id;

			Item item = state.FindInventory(itemId);
			Character holder = state.Player.characters.FirstOrDefault(h => h.items.Any(i => i.item.id == itemId));
			if (item == null && holder != null)
			{
				item = holder.items.First(i => i.item.id == itemId).item;
			}
			if (item == null)
			{
				throw ApiException.NotFound("No item " + itemId + " to equip");
			}
			ItemModel model = state.ModelOf(item);
			if (model.classIds.Count > 0 && !model.classIds.Contains(hero.classId))
			{
				throw ApiException.Invalid(model.name + " is not for class " + hero.classId);
			}

			Proto.Slot slot;
			if (request.slotId != 0)
			{
				slot = state.Game.Content.slots.FirstOrDefault(s => s.id == request.slotId);
				if (slot == null || !Fits(model, slot))
				{
					throw ApiException.Invalid(model.name + " does not go into slot " + request.slotId);
				}
			}
			else
			{
				Proto.Slot[] fitting = state.Game.Content.slots.Where(s => Fits(model, s)).ToArray();
				slot = fitting.FirstOrDefault(s => hero.items.All(i => i.slotId != s.id)) ?? fitting.FirstOrDefault();
				if (slot == null)
				{
					throw ApiException.Invalid(model.name + " goes into no hero slot");
				}
			}

			if (holder != null)
			{
				holder.items.RemoveAll(i => i.item.id == itemId);
			}
			else
			{
				state.Player.inventory.Remove(item);
			}

			foreach (CharacterItem occupant in hero.items.Where(i => i.slotId == slot.id).ToList())
			{
				Unequip(state, hero, occupant);
			}
			if (model.slotType == ItemSlotType.TWO_HANDED_WEAPON)
			{
				foreach (CharacterItem leftHand in hero.items.Where(i => i.slotId == Ids.SlotLeftHand).ToList())
				{
					Unequip(state, hero, leftHand);
				}
			}
			if (slot.id == Ids.SlotLeftHand)
			{
				foreach (CharacterItem twoHanded in hero.items.Where(i => state.ModelOf(i.item).slotType == ItemSlotType.TWO_HANDED_WEAPON).ToList())
				{
					Unequip(state, hero, twoHanded);
				}
			}
			hero.items.Add(new CharacterItem { item = item, slotId = slot.id });

			state.Recompute(new[] { hero, holder });
			return state.Reply();
		}

		/// <summary>POST character//{characterId}/remove/item (CharacterItem): back to the inventory.</summary>
		public static object RemoveItem(Call c)
		{
			PlayerState state = c.State;
			Character hero = state.FindCharacter(c.Arg("characterId"));
			CharacterItem request = c.Body<CharacterItem>();
			CharacterItem equipped = hero.items.FirstOrDefault(i => request.item != null && i.item.id == request.item.id);
			if (equipped == null)
			{
				throw ApiException.NotFound("The item is not on hero " + hero.id);
			}
			Unequip(state, hero, equipped);
			state.Recompute(new[] { hero });
			return state.Reply();
		}

		/// <summary>POST character//{characterId}/changename/{name}: free the first time, then
		/// CHARACTER_NAME_CHANGE_EMERALDS_COST; an empty name or one of another hero is refused.</summary>
		public static object ChangeName(Call c)
		{
			PlayerState state = c.State;
			Character hero = state.FindCharacter(c.Arg("characterId"));
			string name = c.Arg("name");
			if (string.IsNullOrWhiteSpace(name))
			{
				return new NameChangeResult { success = false, reason = NameChangeResult.FailureReason.PROFANE, patch = state.Reply() };
			}
			if (state.Player.characters.Any(h => h != hero && string.Equals(h.name, name.Trim(), StringComparison.OrdinalIgnoreCase)))
			{
				return new NameChangeResult { success = false, reason = NameChangeResult.FailureReason.TAKEN, patch = state.Reply() };
			}
			if (hero.nameChanges > 0)
			{
				state.Spend(Currency.HARD, state.Constant("CHARACTER_NAME_CHANGE_EMERALDS_COST", 1));
			}
			hero.name = name.Trim();
			hero.nameChanges++;
			return new NameChangeResult { success = true, reason = NameChangeResult.FailureReason.NONE, patch = state.Reply() };
		}

		// Spells.

		private static Item OwnedSpell(PlayerState state, string itemId)
		{
			Item item = state.FindOwned(itemId);
			if (item == null || state.ModelOf(item).type != ItemModel.Type.SKILL)
			{
				throw ApiException.NotFound("No spell " + itemId);
			}
			return item;
		}

		private static ItemModel UnlockableSpell(PlayerState state, int modelId)
		{
			ItemModel model = state.Game.Content.items.FirstOrDefault(m => m.id == modelId);
			if (model == null || model.type != ItemModel.Type.SKILL || model.skill == null || model.skill.rarity == ItemModelRarity.Type.NONE || model.classIds.Count == 0)
			{
				throw ApiException.NotFound("No spell model " + modelId + " to unlock");
			}
			return model;
		}

		/// <summary>GET spell//spec/upgrade/{itemId}: the spell at its next level.</summary>
		public static object SpellSpecUpgrade(Call c)
		{
			CraftSpec spec = ItemEndpoints.Spec(c.State, OwnedSpell(c.State, c.Arg("itemId")));
			if (spec.isMax)
			{
				throw ApiException.Invalid("The spell is at its highest level");
			}
			return new SpellUpgradeSpec { upgradedItem = spec.craftedItem };
		}

		/// <summary>GET spell//spec/unlock/{skillModelId}: the spell as unlocking would give it.</summary>
		public static object SpellSpecUnlock(Call c)
		{
			ItemModel model = UnlockableSpell(c.State, c.IntArg("skillModelId"));
			return GameRules.MakeItem(model, "spec-" + model.id, 1, model.skill.rarity);
		}

		/// <summary>POST spell//upgrade/{itemId}: one upgrade point for one level.</summary>
		public static object SpellUpgrade(Call c)
		{
			PlayerState state = c.State;
			Item item = OwnedSpell(state, c.Arg("itemId"));
			if (ItemEndpoints.Spec(state, item).isMax)
			{
				throw ApiException.Invalid("The spell is at its highest level");
			}
			state.Spend(Currency.SKILL_UPGRADE, 1);
			state.Upgrade(item);
			return state.Reply();
		}

		/// <summary>POST spell//unlock/{skillModelId}: one unlock point for the spell.</summary>
		public static object SpellUnlock(Call c)
		{
			PlayerState state = c.State;
			ItemModel model = UnlockableSpell(state, c.IntArg("skillModelId"));
			bool owned = state.Player.inventory.Any(i => i.modelId == model.id)
				|| state.Player.characters.Any(h => h.items.Any(i => i.item.modelId == model.id));
			if (owned)
			{
				throw ApiException.Invalid("Spell " + model.id + " is already unlocked");
			}
			state.Spend(Currency.SKILL_UNLOCK, 1);
			state.AddItem(GameRules.MakeItem(model, state.Game.NewId("item"), 1, model.skill.rarity));
			return new SpellUnlockResult { playerOrPatch = state.Reply() };
		}
	}
}
