/*
 * Binds one equipment slot to the UI. It holds at most one item context, an active flag, a
 * selected flag and a counter of unseen items that fit the slot. Player-unseen and
 * character-change events both recompute that counter. A click is forwarded to the screen model
 * with the held item (or null) and the Slot field. Slot is assigned after construction, and the
 * counter stays at its default until it is set, because UpdateCounter returns early while Slot is
 * null.
 */
using System;
using System.Linq;
using EZData;
using UnityEngine;

namespace UI
{
    public class ItemSlotContext : Context
    {
        public ISlotScreenModel Model;

        /// <summary>
        /// Not set by the constructor; until it is assigned, UpdateCounter does nothing and
        /// IsPlayerSlot must not be called.
        /// </summary>
        public Proto.Slot Slot;

        // Active

        private readonly Property<bool> _privateActiveProperty = new Property<bool>(true);

        /// <summary>
        /// The backing property is created with true, so a slot starts active, while Selected
        /// starts false.
        /// </summary>
        public Property<bool> ActiveProperty
        {
            get
            {
                return _privateActiveProperty;
            }
        }

        public bool Active
        {
            get
            {
                return ActiveProperty.GetValue();
            }
            set
            {
                ActiveProperty.SetValue(value);
            }
        }

        // Selected

        private readonly Property<bool> _privateSelectedProperty = new Property<bool>();

        public Property<bool> SelectedProperty
        {
            get
            {
                return _privateSelectedProperty;
            }
        }

        public bool Selected
        {
            get
            {
                return SelectedProperty.GetValue();
            }
            set
            {
                SelectedProperty.SetValue(value);
            }
        }

        // Items

        private readonly Collection<ItemContext> _privateItems = new Collection<ItemContext>();

        public Collection<ItemContext> Items
        {
            get
            {
                return _privateItems;
            }
        }

        /// <summary>
        /// A single-item view over Items: the getter returns the first entry, or null when the
        /// collection is empty.
        /// </summary>
        public ItemContext Item
        {
            get
            {
                return Items.Count > 0 ? Items.GetItem(0) : null;
            }
            set
            {
                // Assigning the item already held does nothing, so bound views are not cleared and
                // refilled. Any other value, including null, clears the collection first, which
                // keeps at most one entry.
                if (Items.Count > 0 && value == Items.GetItem(0))
                {
                    return;
                }

                Items.Clear ();

                if (value != null)
                {
                    Items.Add (value);
                }
            }
        }

        // Count

        private readonly Property<int> _privateCounter = new Property<int>();

        public Property<int> CounterProperty
        {
            get
            {
                return _privateCounter;
            }
        }

        public int Counter
        {
            get
            {
                return CounterProperty.GetValue();
            }
            set
            {
                CounterProperty.SetValue(value);
            }
        }

        // Model

        public ItemSlotContext(ISlotScreenModel model)
        {
            Model = model;

            // Update counter
            PersistentSingleton<Service.PlayerManager>.Instance.PlayerUnseenChangeEvent += OnPlayerUnseenChanged;
            // Both subscriptions are removed in OnDestroy, which the view that made this context
            // calls when it is destroyed.
            PersistentSingleton<CharacterManager>.Instance.Changed += OnCharacterChanged;
        }

        // Custom

        public void OnDestroy ()
        {
            // Each handler is removed only when its manager still exists, so teardown does not
            // depend on either singleton being alive.
            if (PersistentSingleton<Service.PlayerManager>.HasExistingInstance)
            {
                PersistentSingleton<Service.PlayerManager>.Instance.PlayerUnseenChangeEvent -= OnPlayerUnseenChanged;
            }

            if (PersistentSingleton<CharacterManager>.HasExistingInstance)
            {
                PersistentSingleton<CharacterManager>.Instance.Changed -= OnCharacterChanged;
            }
        }

        public void Click ()
        {
            // An empty slot reports a null item to the model together with the slot.
            Service.Item item = Item != null ? Item.Item : null;
            Model.SlotClicked(item, Slot);
        }

        public void UpdateContext ()
        {
            UpdateCounter ();
        }

        // Events

        private void OnPlayerUnseenChanged (Service.Player player)
        {
            UpdateCounter ();
        }

        private void OnCharacterChanged(Service.PlayerCharacter character)
        {
            UpdateCounter ();
        }

        private void UpdateCounter()
        {
            if (Slot == null)
            {
                return;
            }

            // The previous count is kept to decide below whether the held item must refresh its
            // unseen state.
            int oldCounter = Counter;
            Service.Player player = PersistentSingleton<Service.PlayerManager>.Instance.LocalPlayer;
            // Character slots count unseen equippables that the currently selected character can
            // toggle into this slot. Player slots count unseen items that can be equipped to it.
            // E.g. three unseen hats of which two fit a PLAYER_HAT slot set Counter to 2.
            if (!IsPlayerSlot ())
            {
                Service.PlayerCharacter character = PersistentSingleton<CharacterManager>.Instance.Selected;
                Counter = player.UnseenEquippable.Count (unseen => unseen.CanToggle (character, Slot));
            }
            else
            {
                Counter = player.UnseenItems.Count(unseen => unseen.CanEquipToSlot(Slot));
            }

            // Update unseen
            ItemContext item = Item;
            // The held item refreshes its unseen state only when the count actually changed, so
            // repeated events with an equal result do no extra work.
            if (item != null && oldCounter != Counter)
            {
                item.UpdateUnseen();
            }
        }

        /// <summary>
        /// True only for the six PLAYER_ slot types; every other slot type is treated as a
        /// character slot.
        /// </summary>
        private bool IsPlayerSlot()
        {
            switch (Slot.type)
            {
                case Proto.Slot.Type.PLAYER_HAT:
                case Proto.Slot.Type.PLAYER_MASK:
                case Proto.Slot.Type.PLAYER_WINGS:
                case Proto.Slot.Type.PLAYER_SHIRT:
                case Proto.Slot.Type.PLAYER_PANTS:
                case Proto.Slot.Type.PLAYER_ANIMATIONS:
                    return true;
                default:
                    return false;
            }
        }
    }
}
