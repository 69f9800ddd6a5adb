/*
 * Runs the equipment screen. It listens to UI state, player, character and dialog events, keeps
 * one selected item and slot, and rebuilds the bound EquipScreenContext through UpdateViewModel
 * whenever something changes. A first click on a slot selects it, and a second click opens a
 * chooser dialog; the picked item is then equipped or removed through the character service.
 * Requests are asynchronous: while one runs, Busy blocks input and the item's cached context is
 * marked busy, and when the reply arrives the player is updated before the view is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using Service;
using UnityEngine;

namespace UI
{
    public class EquipScreenModel : MainScreenModel, ISlotScreenModel, IEquipScreenModel
    {
        /// <summary>
        /// Seconds before the delayed EnableCharacterSwitching call runs. Until then slot clicks
        /// are ignored and CharacterPressed does not hook swipes.
        /// </summary>
        const float CharacterSwitchInterval = 0.5f;

        public GameObject EquipSelectItemDialog;

        public AudioClip SelectCharacterSound;
        public AudioClip SelectSound;
        public AudioClip PutSound;
        public AudioClip RemoveSound;

        public UITable AttributeTable;

        /// <summary>
        /// Selected item and slot, always written together by SelectItem. They are cleared on a
        /// character change or a removal, and set to the placed item after a successful put.
        /// </summary>
        private Item _selected;
        private Proto.Slot _selectedSlot;

        /// <summary>
        /// Item contexts keyed by item.Data.id and created lazily by GetItemContext. They are kept
        /// across refreshes, so their Busy and Active flags survive, and are emptied only when the
        /// language changes.
        /// </summary>
        private readonly Dictionary<string, ItemContext> _itemContexts = new Dictionary<string, ItemContext>();
        /// <summary>
        /// Language seen by the last UpdateItemContexts call. It starts null, so the first call
        /// compares against null.
        /// </summary>
        private string _language;

        public EquipScreenViewModel ViewModel { get; set; }
        /// <summary>
        /// True from sending a put or remove request until its reply arrives. It is set only
        /// through SetBusy and checked by nearly every input handler.
        /// </summary>
        public bool Busy { get; private set; }

        protected override bool IsCurrent { get { return ViewModel.IsCurrent; } }

        private EquipScreenContext Context { get { return ViewModel.Context; } }

        /// <summary>
        /// Subscribes to screen, player, character and dialog events, then sets the initial
        /// visibility.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            Singleton<UIController>.Instance.StateChangedEvent += OnGuiStateChanged;
            PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent += OnPlayerChanged;
            PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent += OnPlayerUnseenChanged;
            PersistentSingleton<CharacterManager>.Instance.Changed += OnCharacterChanged;
            Singleton<DialogManager>.Instance.Opened += OnDialogOpened;
            Singleton<DialogManager>.Instance.Closed += OnDialogClosed;
            ViewModel.UpdateVisibility();
        }

        protected override void Update()
        {
            base.Update();

            // The table is repositioned every frame, but only while this screen is current and the
            // info panel is open.
            if (ViewModel.IsCurrent && Context.InfoVisible)
            {
                AttributeTable.Reposition();
            }
        }

        void OnDestroy()
        {
            // Unsubscribes only from managers that still have an instance when this object is
            // destroyed.
            if (PersistentSingleton<PlayerManager>.HasExistingInstance)
            {
                PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent -= OnPlayerChanged;
                PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent -= OnPlayerUnseenChanged;
            }

            if (PersistentSingleton<CharacterManager>.HasExistingInstance)
            {
                PersistentSingleton<CharacterManager>.Instance.Changed -= OnCharacterChanged;
            }
        }

        /// <summary>
        /// Receives swipes only between CharacterPressed and CharacterReleased. Horizontal swipes
        /// change character, up hides the info panel and down shows it.
        /// </summary>
        protected virtual void OnSwipe(SwipeDirection direction, Vector2 position)
        {
            if (!ViewModel.IsCurrent) return;

            switch (direction)
            {
                case SwipeDirection.Left:
                    SelectPreviousCharacter();
                    break;
                case SwipeDirection.Right:
                    SelectNextCharacter();
                    break;
                case SwipeDirection.Up:
                    HideInfo();
                    break;
                case SwipeDirection.Down:
                    ShowInfo();
                    break;
            }
        }

        /// <summary>
        /// Becoming current clears the selection, lifts any switching lockout and rebuilds
        /// everything. Leaving empties the slot item lists. In both cases the info panel ends
        /// hidden.
        /// </summary>
        protected virtual void OnGuiStateChanged(UIController controller)
        {
            ViewModel.UpdateVisibility();

            if (ViewModel.IsCurrent)
            {
                SelectItem(null, null);
                EnableCharacterSwitching();
                UpdateViewModel();
            }
            else
            {
                CleanupViewModel();
            }

            Context.InfoVisible = false;
        }

        private void OnPlayerChanged(Player old, Player player)
        {
            UpdatePlayerContext();
        }

        private void OnPlayerUnseenChanged(Player player)
        {
            UpdateUnseenContext();
        }

        private void OnCharacterChanged(PlayerCharacter character)
        {
            UpdateUnseenContext();
        }

        public void SelectPreviousCharacter()
        {
            // Ignored while a request is running, while a dialog is open, or when the character
            // manager disallows selection.
            if (Busy || Singleton<DialogManager>.Instance.Showing) return;
            if (!PersistentSingleton<CharacterManager>.Instance.CanSelect) return;

            // The selection is cleared first because it names a slot of the character being left.
            SelectItem(null, null);
            NGUITools.PlaySound(SelectCharacterSound);
            PersistentSingleton<CharacterManager>.Instance.SelectPrevious();
            // Locks switching and slot clicks for CharacterSwitchInterval; the delayed
            // EnableCharacterSwitching call unlocks them.
            Context.CharacterSwitchable = false;
            Invoke("EnableCharacterSwitching", CharacterSwitchInterval);

            UpdateViewModel();
        }

        /// <summary>
        /// Same as SelectPreviousCharacter, but moves forward through the characters.
        /// </summary>
        public void SelectNextCharacter()
        {
            if (Busy || Singleton<DialogManager>.Instance.Showing) return;
            if (!PersistentSingleton<CharacterManager>.Instance.CanSelect) return;

            SelectItem(null, null);
            NGUITools.PlaySound(SelectCharacterSound);
            PersistentSingleton<CharacterManager>.Instance.SelectNext();
            Context.CharacterSwitchable = false;
            Invoke("EnableCharacterSwitching", CharacterSwitchInterval);

            UpdateViewModel();
        }

        /// <summary>
        /// A press resets the selection and starts listening for swipes only when switching is not
        /// locked. CharacterReleased stops listening.
        /// </summary>
        public void CharacterPressed()
        {
            if (Busy) return;

            SelectItem(null, null);
            UpdateViewModel();

            if (Context.CharacterSwitchable)
            {
                Singleton<SwipeInput>.Instance.SwipeEvent += OnSwipe;
            }
        }

        public void CharacterReleased()
        {
            Singleton<SwipeInput>.Instance.SwipeEvent -= OnSwipe;
        }

        /// <summary>
        /// Two-step selection: clicking slot A selects A and its item, and clicking A again opens
        /// the chooser for A. Clicking B instead simply moves the selection to B. Clicks are
        /// ignored during a request or a switch lockout.
        /// </summary>
        public void SlotClicked(Item item, Proto.Slot slot)
        {
            if (Busy || !Context.CharacterSwitchable) return;

            if (IsSelectedSlot(slot))
            {
                ChooseItem(item, slot);
            }
            else
            {
                SelectItem(item, slot);
                UpdateViewModel();
            }
        }

        /// <summary>
        /// The info panel handlers change only InfoVisible and the toggle button, not the rest of
        /// the view.
        /// </summary>
        public void ToggleInfo()
        {
            if (Busy) return;

            Context.InfoVisible = !Context.InfoVisible;
            UpdateButtonContexts();
        }

        public void ShowInfo()
        {
            if (Busy) return;

            Context.InfoVisible = true;
            UpdateButtonContexts();
        }

        public void HideInfo()
        {
            if (Busy) return;

            Context.InfoVisible = false;
            UpdateButtonContexts();
        }

        /// <summary>
        /// Opens the chooser for the current selection, which needs both an item and a slot set.
        /// </summary>
        public void ChooseSelected()
        {
            if (Busy) return;
            if (_selected == null || _selectedSlot == null) return;

            ChooseItem(_selected, _selectedSlot);
        }

        private void EnableCharacterSwitching()
        {
            ViewModel.Context.CharacterSwitchable = true;
        }

        /// <summary>
        /// Item contexts are refreshed first (or dropped after a language change), so the following
        /// steps fetch current contexts through GetItemContext. The character step also feeds the
        /// selected item into the attribute display.
        /// </summary>
        private void UpdateViewModel()
        {
            UpdateItemContexts();
            UpdateSelectionContext();
            UpdateSlotContexts();
            UpdateCharacterContext();
            UpdateButtonContexts();
            UpdatePlayerContext();
            UpdateUnseenContext();
        }

        /// <summary>
        /// Runs when the screen stops being current. It empties every slot's item list and hides
        /// the info toggle button.
        /// </summary>
        private void CleanupViewModel()
        {
            var context = ViewModel.Context;

            foreach (var slot in context.Slots)
            {
                slot.Items.Clear();
            }

            Context.ToggleInfoVisible = false;
        }

        private void UpdatePlayerContext()
        {
            var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;

            Context.InventoryFull = player.InventoryFull;
        }

        private void UpdateCharacterContext()
        {
            var context = ViewModel.Context;
            var character = PersistentSingleton<CharacterManager>.Instance.Selected;

            context.Character = new CharacterContext(character);
            // True only with two or more characters.
            context.HasMultipleCharacters = PersistentSingleton<CharacterManager>.Instance.Characters.Count > 1;
            // Attributes are computed with the selected item, which may be null.
            context.UpdateAttributes(_selected);
        }

        private void UpdateButtonContexts()
        {
            // The info toggle is shown only while no dialog is open. The dialog events re-run this
            // method.
            Context.ToggleInfoVisible = !Singleton<DialogManager>.Instance.Showing;
        }

        /// <summary>
        /// For each slot in the context, finds the selected character's equipped entry whose Slot
        /// matches. An empty slot passes a null item.
        /// </summary>
        private void UpdateSlotContexts()
        {
            var context = ViewModel.Context;
            var character = PersistentSingleton<CharacterManager>.Instance.Selected;

            foreach (var slot in context.Slots)
            {
                var item = character.Equipped.Find(i => i.Slot == slot.Slot);
                UpdateSlotContext(item != null ? item.Item : null, slot.Slot);
            }
        }

        /// <summary>
        /// Either context may be null: the slot context for slot types GetSlotContext does not map,
        /// and the item context for an empty slot.
        /// </summary>
        private void UpdateSlotContext(Item item, Proto.Slot slot)
        {
            var itemContext = GetItemContext(item);
            var slotContext = GetSlotContext(slot);

            if (slotContext != null)
            {
                slotContext.Item = itemContext;
                slotContext.Selected = IsSelectedSlot(slot);
                slotContext.UpdateContext();
            }

            if (itemContext != null)
            {
                itemContext.Selected = IsSelectedItem(item);
            }
        }

        /// <summary>
        /// Maps thirteen slot types to their fixed context fields. Any other type gets null, which
        /// UpdateSlotContext skips.
        /// </summary>
        private ItemSlotContext GetSlotContext(Proto.Slot slot)
        {
            switch (slot.type)
            {
                case Proto.Slot.Type.BODY: 
                    return Context.Body;
                case Proto.Slot.Type.FEET: 
                    return Context.Feet;
                case Proto.Slot.Type.HANDS: 
                    return Context.Hands;
                case Proto.Slot.Type.HEAD: 
                    return Context.Head;
                case Proto.Slot.Type.LEFT_HAND: 
                    return Context.LeftHand;
                case Proto.Slot.Type.RIGHT_HAND: 
                    return Context.RightHand;
                case Proto.Slot.Type.S_1:
                    return Context.Skill1;
                case Proto.Slot.Type.S_2:
                    return Context.Skill2;
                case Proto.Slot.Type.S_3:
                    return Context.Skill3;
                case Proto.Slot.Type.S_4:
                    return Context.Skill4;
                case Proto.Slot.Type.S_5:
                    return Context.Skill5;
                case Proto.Slot.Type.NECKLACE: 
                    return Context.Necklace;
                case Proto.Slot.Type.RING: 
                    return Context.Ring;
                default: 
                    return null;
            }
        }
        private void UpdateSelectionContext()
        {
            // Both values follow _selected: with no selection, Item is null and HasSelected is
            // false.
            Context.Item = _selected != null ? GetItemContext(_selected) : null;
            Context.HasSelected = _selected != null;
        }

        /// <summary>
        /// Badge counts for the neighbouring characters: the number of unseen equippable items each
        /// of them could equip. Nothing is updated when there is no local player.
        /// </summary>
        private void UpdateUnseenContext()
        {
            var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
            if (player == null) return;

            var nextCharacter = PersistentSingleton<CharacterManager>.Instance.Next;
            var prevCharacter = PersistentSingleton<CharacterManager>.Instance.Previous;

            Context.NextCounter = nextCharacter != null ? player.UnseenEquippable.Count(item => item.CanEquipToCharacter(nextCharacter)) : 0;
            // When Next and Previous are the same character, only NextCounter carries the count
            // and PreviousCounter is 0, so the items are not counted twice.
            Context.PreviousCounter = prevCharacter != null && nextCharacter != prevCharacter ? player.UnseenEquippable.Count(item => item.CanEquipToCharacter(prevCharacter)) : 0;
        }

        /// <summary>
        /// Returns null for a null item, otherwise the cached context for the item's data id,
        /// created on first use. Two items with the same data id share one context.
        /// </summary>
        protected ItemContext GetItemContext(Item item)
        {
            if (item == null) return null;

            if (!_itemContexts.ContainsKey(item.Data.id))
            {
                _itemContexts[item.Data.id] = CreateItemContext(item);
            }

            return _itemContexts[item.Data.id];
        }

        static ItemContext CreateItemContext(Item item)
        {
            return new ItemContext(item);
        }

        protected void UpdateItemContexts()
        {
            // A language change discards all contexts so that later GetItemContext calls build
            // fresh ones. The loop below then has nothing to update.
            if (_language != Localization.language)
            {
                _itemContexts.Clear();
            }

            _language = Localization.language;

            foreach (var itemContext in _itemContexts.Values)
            {
                // Existing contexts re-read their item.
                itemContext.UpdateItem();
            }
        }

        /// <summary>
        /// Compares Id values with Equals, so a different Item instance with the same Id still
        /// counts as selected.
        /// </summary>
        private bool IsSelectedItem(Item item)
        {
            return _selected != null && item != null && Equals(_selected.Id, item.Id);
        }

        private bool IsSelectedSlot(Proto.Slot slot)
        {
            return _selectedSlot == slot;
        }

        private void SelectItem(Item item, Proto.Slot slot)
        {
            _selected = item;
            _selectedSlot = slot;
        }

        /// <summary>
        /// Shows the chooser for the slot. Its first callback toggles the picked item in that slot
        /// and its second rebuilds the view. The info toggle stays hidden while the dialog is up.
        /// </summary>
        private void ChooseItem(Item item, Proto.Slot slot)
        {
            if (Busy) return;

            NGUITools.PlaySound(SelectSound);

            EquipSelectItemDialogModel.Show(EquipSelectItemDialog, item, slot, selected => ToggleItem(selected, slot), selected => UpdateViewModel());

            Context.ToggleInfoVisible = false;
        }

        /// <summary>
        /// An equipped item is removed even though a slot was given. An unequipped item is put in
        /// the slot only if the selected character can equip it there; otherwise nothing happens.
        /// </summary>
        protected void ToggleItem(Item item, Proto.Slot slot)
        {
            if (item == null || Busy) return;

            var character = PersistentSingleton<CharacterManager>.Instance.Selected;

            if (item.Equipped)
            {
                RemoveItem(item);
            }
            else if (item.CanEquipTo(character, slot))
            {
                PutItem(item, slot);
            }
        }

        protected void PutItem(Item item, Proto.Slot slot)
        {
            // Checks that no request is running, the item is not already in flight, it is allowed
            // in the slot and it is not already there. A null slot skips the slot checks and sends
            // slotId 0.
            if (item == null || Busy) return;

            if (IsItemBusy(item)) return;
            if (slot != null && !CanPutItem(item, slot)) return;
            if (slot != null && item.EquippedTo(slot)) return;

            // Marks the item's context busy before the request, so another attempt on the same
            // item stops at IsItemBusy.
            SetItemEquipping(item, true);

            var service = PersistentSingleton<ServiceManager>.Instance.Character;
            var character = PersistentSingleton<CharacterManager>.Instance.Selected;
            var characterItem = new Proto.CharacterItem
            {
                item = item.Data,
                slotId = slot != null ? slot.id : 0,
            };

            // Analytics are logged when the request is sent, whatever its outcome.
            TrackEquip(item);
            SetBusy(true);

            service.PutItem(character.Data.id, characterItem)
                .ContinueWith(task =>
                    {
                        // The busy flags are cleared before the result is handled, so the screen
                        // is unlocked even when the request fails.
                        SetBusy(false);
                        SetItemEquipping(item, false);

                        if (task.IsSuccess)
                        {
                            ApplyPutItemResult(item, slot, task.Result);
                        }
                        else
                        {
                            // A failure only shows an alert; the player and the view are left as
                            // they were.
                            PutItemFailed(item);
                        }
                    });
        }

        /// <summary>
        /// The view is rebuilt only after the player update finishes. The put item and slot then
        /// become the selection, so the screen shows what was just equipped.
        /// </summary>
        private void ApplyPutItemResult(Item item, Proto.Slot slot, Proto.PlayerOrPatch result)
        {
            PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(result)
                .ContinueWith(task =>
                    {
                        SelectItem(item, slot);
                        UpdateViewModel();

                        NGUITools.PlaySound(PutSound);
                    });
        }

        private void PutItemFailed(Item item)
        {
            DialogManager.ShowLocalizedAlert(LocalizedTitle("EquipPutItemFailedTitle", item), LocalizedMessage("EquipPutItemFailedMessage", item), "EquipPutItemFailedOK");
        }

        /// <summary>
        /// Removes only equipped items. Otherwise it follows the same busy and request pattern as
        /// PutItem, sending the item's existing character-item data.
        /// </summary>
        protected void RemoveItem(Item item)
        {
            if (item == null || Busy) return;
            if (!item.Equipped || !CanRemoveItem(item)) return;
            if (IsItemBusy(item)) return;

            SetItemRemoving(item, true);

            var service = PersistentSingleton<ServiceManager>.Instance.Character;
            var character = PersistentSingleton<CharacterManager>.Instance.Selected;
            var characterItem = item.CharacterItem.Data;

            SetBusy(true);

            service.RemoveItem(character.Data.id, characterItem)
                .ContinueWith(task =>
                    {
                        SetBusy(false);
                        SetItemRemoving(item, false);

                        if (task.IsSuccess)
                        {
                            ApplyRemoveItemResult(item, task.Result);
                        }
                        else
                        {
                            RemoveItemFailed(item);
                        }
                    });       
        }

        /// <summary>
        /// After the player update completes, the selection is cleared because the removed item no
        /// longer sits in the slot.
        /// </summary>
        private void ApplyRemoveItemResult(Item item, Proto.PlayerOrPatch result)
        {
            PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(result)
                .ContinueWith(task =>
                    {
                        SelectItem(null, null);
                        UpdateViewModel();

                        NGUITools.PlaySound(RemoveSound);
                    });
        }

        private void RemoveItemFailed(Item item)
        {
            DialogManager.ShowLocalizedAlert(LocalizedTitle("EquipRemoveItemFailedTitle", item), LocalizedMessage("EquipPutItemFailedMessage", item), "EquipRemoveItemFailedOK");
        }

        private bool CanPutItem(Item item, Proto.Slot slot)
        {
            return item.CanEquipToSlot(slot);
        }

        /// <summary>
        /// Always true, so removal is limited only by the Equipped and busy checks in RemoveItem.
        /// </summary>
        private bool CanRemoveItem(Item item)
        {
            return true;
        }

        /// <summary>
        /// Calls GetItemContext, which creates and caches a context for an item seen for the first
        /// time.
        /// </summary>
        private bool IsItemBusy(Item item)
        {
            return GetItemContext(item).Busy;
        }

        /// <summary>
        /// Busy and Active are always opposite: an item in flight is busy and inactive.
        /// SetItemRemoving does the same.
        /// </summary>
        private void SetItemEquipping(Item item, bool value)
        {
            var context = GetItemContext(item);

            context.Busy = value;
            context.Active = !value;
        }

        private void SetItemRemoving(Item item, bool value)
        {
            var context = GetItemContext(item);

            context.Busy = value;
            context.Active = !value;
        }

        /// <summary>
        /// Also reports the state to UIController, keyed by this model.
        /// </summary>
        private void SetBusy(bool value)
        {
            Busy = value;
            Singleton<UIController>.Instance.SetBusy(this, value);
        }

        /// <summary>
        /// Toggle visibility depends on whether a dialog is showing, so both dialog events refresh
        /// it while this screen is current.
        /// </summary>
        private void OnDialogClosed(DialogModel dialog)
        {
            if (ViewModel.IsCurrent)
            {
                UpdateButtonContexts();
            }
        }

        private void OnDialogOpened(DialogModel dialog)
        {
            if (ViewModel.IsCurrent)
            {
                UpdateButtonContexts();
            }
        }

        /// <summary>
        /// Fills {0} of the localized text with the item type name, upper case in titles and lower
        /// case in messages. A type name "Sword", for example, gives "SWORD" and "sword".
        /// </summary>
        private string LocalizedTitle(string key, Item item)
        {
            var message = Localization.Get(key);
            var type = Localization.Get(Item.GetTypeKey(item.Type)).ToUpperInvariant();

            return string.Format(message, type);
        }

        private string LocalizedMessage(string key, Item item)
        {
            var message = Localization.Get(key);
            var type = Localization.Get(Item.GetTypeKey(item.Type)).ToLowerInvariant();

            return string.Format(message, type);
        }

        /*
         * Track equip
         */

        void TrackEquip(Item item)
        {
            // item model type
            var modelType = "Unknown";
            // The model type name comes from the equipment or skill sub-model. Any other model
            // type is reported as "Unknown".
            if (item.Model.type == Proto.ItemModel.Type.EQUIPMENT)
            {
                modelType = item.Model.equipment.type.ToString();
            }
            else if (item.Model.type == Proto.ItemModel.Type.SKILL)
            {
                modelType = item.Model.skill.type.ToString();
            }

            // Item level and player level are sent without a category type; the rest are
            // categories. Every parameter except the model id is flagged for Unity Analytics.
            PersistentSingleton<AnalyticsManager>.Instance.CustomEvent(
                "Equip", // Event name
                "Item", // Tracking category
                new AnalyticsParameter []
                {
                    new AnalyticsParameter { Name = "ItemModelId", Value = item.Model.id.ToString(), Type = AnalyticsParameter.ParameterType.CATEGORY },
                    new AnalyticsParameter { Name = "ItemType", Value = modelType, Type = AnalyticsParameter.ParameterType.CATEGORY, UnityAnalytics = true },
                    new AnalyticsParameter { Name = "ItemLevel", Value = item.Level.ToString(), UnityAnalytics = true },
                    new AnalyticsParameter { Name = "ItemRarity", Value = item.Rarity.ToString(), Type = AnalyticsParameter.ParameterType.CATEGORY, UnityAnalytics = true },
                    new AnalyticsParameter { Name = "CharacterClassId", Value = PersistentSingleton<CharacterManager>.Instance.Selected.Data.classId.ToString(), Type = AnalyticsParameter.ParameterType.CATEGORY, UnityAnalytics = true },
                    new AnalyticsParameter { Name = "PlayerLevel", Value = PersistentSingleton<PlayerManager>.Instance.LocalPlayer.Data.level.ToString(), UnityAnalytics = true },
                }
            );
        }
    }
}
