/*
 * Holds the bindable state of an equipment screen: the shown character and item, visibility flags,
 * two counters, thirteen item-slot contexts and four attribute-group visibility flags. User
 * actions such as switching character, pressing the character, choosing the selection or toggling
 * info are forwarded to the model. The constructor creates every slot context around the model and
 * gathers them into Slots. Each slot's content definition is assigned later, once the content
 * manager reports it is ready. The four attribute-group flags are kept so that at most one group
 * is open, and UpdateAttributes opens the group that holds a highlighted attribute.
 */
using System;
using System.Collections.Generic;
using EZData;
using Service;

namespace UI
{
	public class EquipScreenContext : UIRootContext
	{
		/// <summary>
		/// The character lives in a VariableContext so the view can bind into the whole nested
		/// character context; the Character property reads and writes through it.
		/// </summary>
		public readonly VariableContext<CharacterContext> CharacterEzVariableContext = new VariableContext<CharacterContext>();
		public CharacterContext Character
		{
			get { return CharacterEzVariableContext.Value; }
			set { CharacterEzVariableContext.Value = value; }
		}
		/// <summary>
		/// Starts at true, unlike the flags below that are built without an initial value.
		/// </summary>
		private readonly Property<bool> _privateHasMultipleCharactersProperty = new Property<bool>(true);
		public Property<bool> HasMultipleCharactersProperty { get { return _privateHasMultipleCharactersProperty; } }
		public bool HasMultipleCharacters
		{
			get { return HasMultipleCharactersProperty.GetValue(); }
			set { HasMultipleCharactersProperty.SetValue(value); }
		}
		/// <summary>
		/// Also starts at true.
		/// </summary>
		private readonly Property<bool> _privateCharacterSwitchableProperty = new Property<bool>(true);
		public Property<bool> CharacterSwitchableProperty { get { return _privateCharacterSwitchableProperty; } }
		public bool CharacterSwitchable
		{
			get { return CharacterSwitchableProperty.GetValue(); }
			set { CharacterSwitchableProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateInfoVisibleProperty = new Property<bool>();
		public Property<bool> InfoVisibleProperty { get { return _privateInfoVisibleProperty; } }
		public bool InfoVisible
		{
			get { return InfoVisibleProperty.GetValue(); }
			set { InfoVisibleProperty.SetValue(value); }
		}
		/// <summary>
		/// Also starts at true; InfoVisible, by contrast, is built without an initial value.
		/// </summary>
		private readonly Property<bool> _privateToggleInfoVisibleProperty = new Property<bool>(true);
		public Property<bool> ToggleInfoVisibleProperty { get { return _privateToggleInfoVisibleProperty; } }
		public bool ToggleInfoVisible
		{
			get { return ToggleInfoVisibleProperty.GetValue(); }
			set { ToggleInfoVisibleProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateInventoryFullProperty = new Property<bool>();
		public Property<bool> InventoryFullProperty { get { return _privateInventoryFullProperty; } }
		public bool InventoryFull
		{
			get { return InventoryFullProperty.GetValue(); }
			set { InventoryFullProperty.SetValue(value); }
		}
		private readonly Property<int> _privateNextCounter = new Property<int>();
		public Property<int> NextCounterProperty { get { return _privateNextCounter; } }
		public int NextCounter
		{
			get { return NextCounterProperty.GetValue(); }
			set { NextCounterProperty.SetValue(value); }
		}
		private readonly Property<int> _privatePreviousCounter = new Property<int>();
		public Property<int> PreviousCounterProperty { get { return _privatePreviousCounter; } }
		public int PreviousCounter
		{
			get { return PreviousCounterProperty.GetValue(); }
			set { PreviousCounterProperty.SetValue(value); }
		}
		/// <summary>
		/// The current item is held the same way as Character, in a VariableContext that bindings
		/// can reach into.
		/// </summary>
		public readonly VariableContext<ItemContext> ItemEzVariableContext = new VariableContext<ItemContext>();
		public ItemContext Item
		{
			get { return ItemEzVariableContext.Value; }
			set { ItemEzVariableContext.Value = value; }
		}
		private readonly Property<bool> _privateHasSelectedProperty = new Property<bool>();
		public Property<bool> HasSelectedProperty { get { return _privateHasSelectedProperty; } }
		public bool HasSelected
		{
			get { return HasSelectedProperty.GetValue(); }
			set { HasSelectedProperty.SetValue(value); }
		}
		/// <summary>
		/// The slot properties hold nothing until the constructor assigns a fresh ItemSlotContext
		/// to each.
		/// </summary>
		private readonly Property<ItemSlotContext> _privateBodyProperty = new Property<ItemSlotContext>();
		public Property<ItemSlotContext> BodyProperty { get { return _privateBodyProperty; } }
		public ItemSlotContext Body
		{
			get { return BodyProperty.GetValue(); }
			set { BodyProperty.SetValue(value); }
		}
		private readonly Property<ItemSlotContext> _privateFeetProperty = new Property<ItemSlotContext>();
		public Property<ItemSlotContext> FeetProperty { get { return _privateFeetProperty; } }
		public ItemSlotContext Feet
		{
			get { return FeetProperty.GetValue(); }
			set { FeetProperty.SetValue(value); }
		}
		private readonly Property<ItemSlotContext> _privateHandsProperty = new Property<ItemSlotContext>();
		public Property<ItemSlotContext> HandsProperty { get { return _privateHandsProperty; } }
		public ItemSlotContext Hands
		{
			get { return HandsProperty.GetValue(); }
			set { HandsProperty.SetValue(value); }
		}
		private readonly Property<ItemSlotContext> _privateNecklaceProperty = new Property<ItemSlotContext>();
		public Property<ItemSlotContext> NecklaceProperty { get { return _privateNecklaceProperty; } }
		public ItemSlotContext Necklace
		{
			get { return NecklaceProperty.GetValue(); }
			set { NecklaceProperty.SetValue(value); }
		}
		private readonly Property<ItemSlotContext> _privateRingProperty = new Property<ItemSlotContext>();
		public Property<ItemSlotContext> RingProperty { get { return _privateRingProperty; } }
		public ItemSlotContext Ring
		{
			get { return RingProperty.GetValue(); }
			set { RingProperty.SetValue(value); }
		}
		private readonly Property<ItemSlotContext> _privateHeadProperty = new Property<ItemSlotContext>();
		public Property<ItemSlotContext> HeadProperty { get { return _privateHeadProperty; } }
		public ItemSlotContext Head
		{
			get { return HeadProperty.GetValue(); }
			set { HeadProperty.SetValue(value); }
		}
		private readonly Property<ItemSlotContext> _privateLeftHandProperty = new Property<ItemSlotContext>();
		public Property<ItemSlotContext> LeftHandProperty { get { return _privateLeftHandProperty; } }
		public ItemSlotContext LeftHand
		{
			get { return LeftHandProperty.GetValue(); }
			set { LeftHandProperty.SetValue(value); }
		}
		private readonly Property<ItemSlotContext> _privateRightHandProperty = new Property<ItemSlotContext>();
		public Property<ItemSlotContext> RightHandProperty { get { return _privateRightHandProperty; } }
		public ItemSlotContext RightHand
		{
			get { return RightHandProperty.GetValue(); }
			set { RightHandProperty.SetValue(value); }
		}
		private readonly Property<ItemSlotContext> _privateSkill1Property = new Property<ItemSlotContext>();
		public Property<ItemSlotContext> Skill1Property { get { return _privateSkill1Property; } }
		public ItemSlotContext Skill1
		{
			get { return Skill1Property.GetValue(); }
			set { Skill1Property.SetValue(value); }
		}
		private readonly Property<ItemSlotContext> _privateSkill2Property = new Property<ItemSlotContext>();
		public Property<ItemSlotContext> Skill2Property { get { return _privateSkill2Property; } }
		public ItemSlotContext Skill2
		{
			get { return Skill2Property.GetValue(); }
			set { Skill2Property.SetValue(value); }
		}
		private readonly Property<ItemSlotContext> _privateSkill3Property = new Property<ItemSlotContext>();
		public Property<ItemSlotContext> Skill3Property { get { return _privateSkill3Property; } }
		public ItemSlotContext Skill3
		{
			get { return Skill3Property.GetValue(); }
			set { Skill3Property.SetValue(value); }
		}
		private readonly Property<ItemSlotContext> _privateSkill4Property = new Property<ItemSlotContext>();
		public Property<ItemSlotContext> Skill4Property { get { return _privateSkill4Property; } }
		public ItemSlotContext Skill4
		{
			get { return Skill4Property.GetValue(); }
			set { Skill4Property.SetValue(value); }
		}
		private readonly Property<ItemSlotContext> _privateSkill5Property = new Property<ItemSlotContext>();
		public Property<ItemSlotContext> Skill5Property { get { return _privateSkill5Property; } }
		public ItemSlotContext Skill5
		{
			get { return Skill5Property.GetValue(); }
			set { Skill5Property.SetValue(value); }
		}
		private readonly Property<bool> _privateStrengthChildrenVisibleProperty = new Property<bool>();
		public Property<bool> StrengthChildrenVisibleProperty { get { return _privateStrengthChildrenVisibleProperty; } }
		public bool StrengthChildrenVisible
		{
			get { return StrengthChildrenVisibleProperty.GetValue(); }
			set { StrengthChildrenVisibleProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateDexterityChildrenVisibleProperty = new Property<bool>();
		public Property<bool> DexterityChildrenVisibleProperty { get { return _privateDexterityChildrenVisibleProperty; } }
		public bool DexterityChildrenVisible
		{
			get { return DexterityChildrenVisibleProperty.GetValue(); }
			set { DexterityChildrenVisibleProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIntelligenceChildrenVisibleProperty = new Property<bool>();
		public Property<bool> IntelligenceChildrenVisibleProperty { get { return _privateIntelligenceChildrenVisibleProperty; } }
		public bool IntelligenceChildrenVisible
		{
			get { return IntelligenceChildrenVisibleProperty.GetValue(); }
			set { IntelligenceChildrenVisibleProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateAffinityChildrenVisibleProperty = new Property<bool>();
		public Property<bool> AffinityChildrenVisibleProperty { get { return _privateAffinityChildrenVisibleProperty; } }
		public bool AffinityChildrenVisible
		{
			get { return AffinityChildrenVisibleProperty.GetValue(); }
			set { AffinityChildrenVisibleProperty.SetValue(value); }
		}
/// <summary>
/// The constructor replaces this list with the same thirteen instances held by the named slot
/// properties, so all slots can be handled in one pass.
/// </summary>
public List<ItemSlotContext> Slots = new List<ItemSlotContext>();
		
		public IEquipScreenModel Model;
		
		
		/// <summary>
		/// Every slot context shares the given model. Its Slot definition is left unset here and is
		/// filled only when InitSlots runs.
		/// </summary>
		public EquipScreenContext(IEquipScreenModel model)
		{
			Model = model;

			Head = new ItemSlotContext(Model);
			Necklace = new ItemSlotContext(Model);
			Body = new ItemSlotContext(Model);
			Hands = new ItemSlotContext(Model);
			Ring = new ItemSlotContext(Model);
			Feet = new ItemSlotContext(Model);
			LeftHand = new ItemSlotContext(Model);
			RightHand = new ItemSlotContext(Model);
			Skill1 = new ItemSlotContext(Model);
			Skill2 = new ItemSlotContext(Model);
			Skill3 = new ItemSlotContext(Model);
			Skill4 = new ItemSlotContext(Model);
			Skill5 = new ItemSlotContext(Model);

			// Built after the slot properties are assigned, so the list holds the live instances
			// and not nulls.
			Slots = new List<ItemSlotContext> { Head, Necklace, Body, Hands, Ring, Feet, LeftHand, RightHand, Skill1, Skill2, Skill3, Skill4, Skill5 };

			// WhenReady is continued with ContinueWith, so InitSlots runs when the content is
			// ready, which may be after this constructor has returned.
			PersistentSingleton<ContentManager>.Instance.WhenReady()
				.ContinueWith(t => InitSlots());
		}
		
		
		/// <summary>
		/// This method and the four that follow only pass the request on to the model, which owns
		/// the character and selection logic.
		/// </summary>
		public void SelectPreviousCharacter()
		{
			Model.SelectPreviousCharacter();
		}
		
		public void SelectNextCharacter()
		{
			Model.SelectNextCharacter();
		}
		
		public void CharacterPressed()
		{
			Model.CharacterPressed();
		}
		
		public void CharacterReleased()
		{
			Model.CharacterReleased();
		}
		
		public void ChooseSelected()
		{
			Model.ChooseSelected();
		}
		
		/// <summary>
		/// Flips the strength group and closes the other three, so at most one group is open.
		/// Pressing it twice closes it again. For example, if dexterity is open, this opens
		/// strength and closes dexterity.
		/// </summary>
		public void ToggleStrengthChildren()
		{
			StrengthChildrenVisible = !StrengthChildrenVisible;
			DexterityChildrenVisible = false;
			IntelligenceChildrenVisible = false;
			AffinityChildrenVisible = false;
		}

		public void ToggleDexterityChildren()
		{
			DexterityChildrenVisible = !DexterityChildrenVisible;
			StrengthChildrenVisible = false;
			IntelligenceChildrenVisible = false;
			AffinityChildrenVisible = false;
		}

		public void ToggleIntelligenceChildren()
		{
			IntelligenceChildrenVisible = !IntelligenceChildrenVisible;
			StrengthChildrenVisible = false;
			DexterityChildrenVisible = false;
			AffinityChildrenVisible = false;
		}

		public void ToggleAffinityChildren()
		{
			AffinityChildrenVisible = !AffinityChildrenVisible;
			StrengthChildrenVisible = false;
			DexterityChildrenVisible = false;
			IntelligenceChildrenVisible = false;
		}

		/// <summary>
		/// Closes all four groups, unlike the toggles, which can open one.
		/// </summary>
		public void HideChildAttributes()
		{
			StrengthChildrenVisible = false;
			DexterityChildrenVisible = false;
			IntelligenceChildrenVisible = false;
			AffinityChildrenVisible = false;
		}

		/// <summary>
		/// Highlights the item's attributes on the current character, then scans the groups in the
		/// order strength, dexterity, intelligence, affinity. The first group that has a
		/// highlighted child and is not yet open is toggled open, which closes the others. Groups
		/// that are already open are passed over. For example, if strength is open and both a
		/// strength child and a dexterity child are highlighted, dexterity opens and strength
		/// closes. With nothing highlighted, the flags stay as they were. Character must be set
		/// beforehand.
		/// </summary>
		public void UpdateAttributes(Item item)
		{
			CharacterAttributesContext attributes = Character.Attributes;
			attributes.SetHighlightedItem(item);

			foreach (CharacterAttributeContext child in attributes.StrengthChildren.Items)
			{
				// An already open group is skipped, because toggling it would close it.
				if (!child.Highlighted || StrengthChildrenVisible)
				{
					continue;
				}

				ToggleStrengthChildren();
				return;
			}

			foreach (CharacterAttributeContext child in attributes.DexterityChildren.Items)
			{
				if (!child.Highlighted || DexterityChildrenVisible)
				{
					continue;
				}

				ToggleDexterityChildren();
				return;
			}

			foreach (CharacterAttributeContext child in attributes.IntelligenceChildren.Items)
			{
				if (!child.Highlighted || IntelligenceChildrenVisible)
				{
					continue;
				}

				ToggleIntelligenceChildren();
				return;
			}

			foreach (CharacterAttributeContext child in attributes.AffinityChildren.Items)
			{
				if (!child.Highlighted || AffinityChildrenVisible)
				{
					continue;
				}

				ToggleAffinityChildren();
				return;
			}
		}

		public void ToggleInfo()
		{
			Model.ToggleInfo();
		}

		/// <summary>
		/// Runs from the content-ready continuation and binds each slot context to the content slot
		/// of its type. Necklace maps to the first accessory type, Ring to the second, and Skill1
		/// to Skill5 to the five active-skill choices.
		/// </summary>
		void InitSlots()
		{
			var content = PersistentSingleton<ContentManager>.Instance.Content;
			Head.Slot = content.SlotWithType(Proto.Slot.Type.SlotTypeHead);
			Necklace.Slot = content.SlotWithType(Proto.Slot.Type.SlotTypeAccessory1);
			Body.Slot = content.SlotWithType(Proto.Slot.Type.SlotTypeBody);
			Hands.Slot = content.SlotWithType(Proto.Slot.Type.SlotTypeHands);
			Ring.Slot = content.SlotWithType(Proto.Slot.Type.SlotTypeAccessory2);
			Feet.Slot = content.SlotWithType(Proto.Slot.Type.SlotTypeFeet);
			LeftHand.Slot = content.SlotWithType(Proto.Slot.Type.SlotTypeHandLeft);
			RightHand.Slot = content.SlotWithType(Proto.Slot.Type.SlotTypeHandRight);
			Skill1.Slot = content.SlotWithType(Proto.Slot.Type.SlotTypeActiveSkillChoice1);
			Skill2.Slot = content.SlotWithType(Proto.Slot.Type.SlotTypeActiveSkillChoice2);
			Skill3.Slot = content.SlotWithType(Proto.Slot.Type.SlotTypeActiveSkillChoice3);
			Skill4.Slot = content.SlotWithType(Proto.Slot.Type.SlotTypeActiveSkillChoice4);
			Skill5.Slot = content.SlotWithType(Proto.Slot.Type.SlotTypeActiveSkillChoice5);
		}
	}
}
