/*
 * Runs the dialog shown before entering a map location, where the player picks two characters, an
 * optional ally and potions. Show closes any open dialog, gets this model from a prefab and calls
 * Configure, which stores the location and the OK and cancel callbacks, sets the ally text, picks
 * the characters and then fills the view contexts. Potion changes go through a selection dialog
 * and then asynchronous PlayerService put or remove calls. The Busy flag blocks input from the
 * moment a request is sent until it answers. The main button writes the chosen party and ally to
 * the local player before calling the OK callback.
 */
namespace UI
{
    using Foundation;
    using Maps;
    using Proto;
    using Service;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using Player = Service.Player;
    using Character = Service.Character;
    using PlayerCharacter = Service.PlayerCharacter;
    using Item = Service.Item;
    using PlayerItem = Proto.PlayerItem;
    using Slot = Proto.Slot;
    using Ally = Proto.Ally;

    public class MapLocationEnterDialogModel : DialogModel, ISlotScreenModel
    {
        public GameObject PotionSelectDialog;
        public GameObject AllySelectDialog;
        public AudioClip ChangeCharacterSound;
        public AudioClip PutSound;
        public AudioClip RemoveSound;

        /// <summary>
        /// Contexts are cached by data id, so repeated lookups return the same object. This is why
        /// Busy and Active flags set on an item context survive a later UpdateViewModel.
        /// </summary>
        private readonly Dictionary<string, ItemContext> _itemContexts = new Dictionary<string, ItemContext>();
        private readonly Dictionary<string, CharacterContext> _characterContexts = new Dictionary<string, CharacterContext>();

        private MapLocationModel _location;
        private Action<MapLocationModel> _okAction;
        private Action<MapLocationModel> _cancelAction;
        /// <summary>
        /// After ConfigureCharacters both fields point to one list instance, and ChangeCharacter
        /// compares the two by reference. Story setup and ally selection replace them with separate
        /// lists.
        /// </summary>
        private List<Character> _character1Options;
        private List<Character> _character2Options;
        private Character _character1;
        private Character _character2;
        /// <summary>
        /// Null means no ally is chosen; Configure resets it every time the dialog opens.
        /// </summary>
        private Ally _ally;

        /// <summary>
        /// Returns false when the prefab does not give a MapLocationEnterDialogModel. Any dialog
        /// already showing is closed first, even when false is returned.
        /// </summary>
        public static bool Show(GameObject prefab, MapLocationContext location, Action<MapLocationModel> okAction = null, Action<MapLocationModel> cancelAction = null)
        {
            if (Manager.Showing)
            {
                Manager.Close();
            }
            var dialog = Manager.Get(prefab) as MapLocationEnterDialogModel;
            if (!dialog)
            {
                return false;
            }
            dialog.Configure(location, okAction, cancelAction);
            return Manager.Show(dialog);
        }

        /// <summary>
        /// Reads through ViewModel.Context, so ViewModel must be assigned before Visible is used.
        /// </summary>
        public override bool Visible
        {
            get { return Context.Visible; }
            set { Context.Visible = value; }
        }

        /// <summary>
        /// Set by SetBusy around each put or remove request. Every input handler returns early
        /// while it is true.
        /// </summary>
        public bool Busy { get; private set; }

        // -- View model

        public MapLocationEnterDialogViewModel ViewModel { get; set; }

        private MapLocationEnterDialogContext Context { get { return ViewModel.Context; } }

        private PlayerService PlayerService { get { return ServiceManager.Instance.Player; } }

        public override void Configure()
        {
        }

        /// <summary>
        /// Order matters: the ally title and message come from the location first, then
        /// ConfigureCharacters may overwrite them for story sections, and UpdateViewModel runs only
        /// once the characters are chosen.
        /// </summary>
        public void Configure(MapLocationContext locationContext, Action<MapLocationModel> okAction, Action<MapLocationModel> cancelAction)
        {
            _location = locationContext.Location;
            _okAction = okAction;
            _cancelAction = cancelAction;
            _ally = null;
            Context.Location = locationContext;
            Context.CanUseAlly = locationContext.CanUseAlly;
            Context.AllyTitle = Localization.Get(Context.CanUseAlly ? "MapLocationEnterDialogUseAllyTitle" : "MapLocationEnterDialogNoAllyTitle");
            Context.AllyMessage = Localization.Get(Context.CanUseAlly ? "MapLocationEnterDialogUseAllyMessage" : "MapLocationEnterDialogNoAllyMessage");
            locationContext.LoadImage();
            ConfigureCharacters();
            UpdateViewModel();
            Context.MainButtonLabel = Localization.Get("MapLocationEnterDialogOK");
        }

        /// <summary>
        /// UpdateParty runs before the OK callback, so whatever the callback starts already sees
        /// the selected party and ally on the local player.
        /// </summary>
        public void MainButtonPressed()
        {
            if (Busy) { return; }
            UpdateParty();
            SignalClicked("MapLocationEnterDialogOK");
            if (_okAction != null)
            {
                _okAction(_location);
            }
        }

        public void CloseButtonPressed()
        {
            Back();
        }

        /// <summary>
        /// The cancel callback runs only if the dialog was not Busy, and only after base.Back has
        /// run.
        /// </summary>
        public override void Back()
        {
            if (Busy) { return; }
            base.Back();
            if (_cancelAction != null)
            {
                _cancelAction(_location);
            }
        }

        /// <summary>
        /// If the player's potion quantities add up to zero, the shop switches to its items state
        /// and no picker opens. Both picker callbacks show this dialog again, and a selection is
        /// passed to ToggleItem for this slot.
        /// </summary>
        public void SlotClicked(Item item, Slot slot)
        {
            if (Busy) { return; }

            var player = PlayerManager.Instance.LocalPlayer;
            var total = player.Potions.Sum(potion => potion.Quantity);

            if (total == 0)
            {
                ShopScreenModel.Instance.SetState(UIShopState.Items);
                return;
            }

            EquipSelectItemDialogModel.Show(
                PotionSelectDialog,
                item, slot,
                (selected) =>
                {
                    Manager.Show(this);
                    ToggleItem(selected, slot);
                   
                },
                (selected) =>
                {
                    Manager.Show(this);
                   
                });
        }

        /// <summary>
        /// With fewer than two options nothing happens. With exactly two options in a shared list
        /// the slots swap. Otherwise the index steps by delta and wraps, skipping characters
        /// already in either slot. Example: options [A,B,C], slot 1 A, slot 2 B, delta 1: A is
        /// current so it steps to B, B is current so it steps to C, and slot 1 becomes C.
        /// </summary>
        public void ChangeCharacter(Character character, int delta = 1)
        {
            if (Busy) { return; }

            var isCharacter1 = character == _character1;
            var characters = isCharacter1 ? _character1Options : _character2Options;
            var optionsEqual = _character1Options == _character2Options;

            if (characters.Count < 2) { return; }

            if (characters.Count == 2 && optionsEqual)
            {
                SwapCharacters();
                return;
            }

            var index = characters.IndexOf(character);
            // A character missing from its option list leaves both slots unchanged.
            if (index < 0) { return; }

            for (var i = 0; i < characters.Count; i++)
            {
                if (IsCurrentCharacter(character))
                {
                    index += delta;
                    if (index >= characters.Count) { index = 0; } else if (index < 0) { index = characters.Count - 1; }
                    character = characters[index];
                }
            }

            if (isCharacter1)
            {
                _character1 = character;
            }
            else
            {
                _character2 = character;
            }

            NGUITools.PlaySound(ChangeCharacterSound);

            UpdateCharacterContexts();
        }

        /// <summary>
        /// Both callbacks show this dialog again. On a selection the ally is applied before the
        /// dialog is shown.
        /// </summary>
        public void SelectAlly()
        {
            MapLocationAlliesDialogModel.Show(
                AllySelectDialog,
                Context.Location,
                (ally) =>
                {
                    OnAllySelected(ally);
                    Manager.Show(this);
                },
                () => { Manager.Show(this); });
        }

        /// <summary>
        /// Item contexts are refreshed before slot contexts, which look up and assign those cached
        /// item contexts.
        /// </summary>
        private void UpdateViewModel()
        {
            UpdateItemContexts();
            UpdateCharacterContexts();
            UpdateSlotContexts();
        }

        /// <summary>
        /// The option lists swap along with the characters, so each slot keeps cycling through its
        /// own list.
        /// </summary>
        private void SwapCharacters()
        {
            var oldCharacter = _character1;
            _character1 = _character2;
            _character2 = oldCharacter;

            var oldOptions = _character1Options;
            _character1Options = _character2Options;
            _character2Options = oldOptions;

            NGUITools.PlaySound(ChangeCharacterSound);

            UpdateCharacterContexts();
        }

        /// <summary>
        /// Defaults to the first two characters, then the first two party members replace them, and
        /// ConfigureStoryCharacters runs last and can override both.
        /// </summary>
        private void ConfigureCharacters()
        {
            _character1 = null;
            _character2 = null;

            var characterManager = CharacterManager.Instance;

            if (characterManager.Characters.Count > 0)
            {
                _character1 = characterManager.Characters[0];
            }
            if (characterManager.Characters.Count > 1)
            {
                _character2 = characterManager.Characters[1];
            }

            var player = PlayerManager.Instance.LocalPlayer;
            var playerCharacters = player.Party;
            if (playerCharacters.Count > 0)
            {
                _character1 = playerCharacters[0];
            }
            if (playerCharacters.Count > 1)
            {
                _character2 = playerCharacters[1];
            }

            // Both slots get this same list instance, which ChangeCharacter's swap path relies on.
            var characters = characterManager.Characters.Cast<Character>().ToList();
            _character1Options = characters;
            _character2Options = characters;

            ConfigureStoryCharacters();
        }

        /// <summary>
        /// Applies only when the location has a story section whose id is in the player's
        /// storySectionIds and which lists dungeon characters. In that case the ally is turned off
        /// and the story ally text is shown.
        /// </summary>
        private void ConfigureStoryCharacters()
        {
            var storySection = _location.StorySection;
            if (storySection == null) { return; }

            var player = PlayerManager.Instance.LocalPlayer;
            if (!player.Data.storySectionIds.Contains(storySection.id)) { return; }

            var dungeonCharacters = storySection.dungeonCharacters;
            if (dungeonCharacters == null || dungeonCharacters.Count == 0) { return; }

            Context.CanUseAlly = false;
            Context.AllyTitle = Localization.Get("MapLocationEnterDialogNoAllyStoryTitle");
            Context.AllyMessage = Localization.Get("MapLocationEnterDialogNoAllyStoryMessage");

            var content = ContentManager.Instance.Content;

            // With two or more entries only the first two are used. Each slot gets a one-item
            // option list, so neither can be switched.
            if (dungeonCharacters.Count > 1)
            {
                _character1 = new Character(dungeonCharacters[0], content);
                _character2 = new Character(dungeonCharacters[1], content);
                _character1Options = new List<Character> { _character1 };
                _character2Options = new List<Character> { _character2 };
            }
            else if (dungeonCharacters.Count == 1)
            {
                // With one entry only slot 2 is fixed, and slot 1 keeps its earlier character and
                // options.
                _character2 = new Character(dungeonCharacters[0], content);
                _character2Options = new List<Character> { _character2 };
            }
        }

        /// <summary>
        /// A slot counts as switchable when its option list has more than one entry.
        /// </summary>
        private void UpdateCharacterContexts()
        {
            Context.HasCharacter1 = _character1 != null;
            Context.Character1Switchable = _character1Options.Count > 1;
            Context.Character1 = _character1 != null ? GetCharacterContext(_character1) : null;
            Context.HasCharacter2 = _character2 != null;
            Context.Character2Switchable = _character2Options.Count > 1;
            Context.Character2 = _character2 != null ? GetCharacterContext(_character2) : null;
        }

        /// <summary>
        /// The cached context is updated with the given instance, so a Character rebuilt with an
        /// existing id, such as a story character built on each Configure, replaces the old object
        /// in the cached context.
        /// </summary>
        protected CharacterContext GetCharacterContext(Character character)
        {
            if (!_characterContexts.ContainsKey(character.Data.id))
            {
                _characterContexts[character.Data.id] = CreateCharacterContext(character);
            }
            var context = _characterContexts[character.Data.id];
            context.Character = character;
            return context;
        }

        private CharacterContext CreateCharacterContext(Character character)
        {
            return new CharacterContext(character);
        }

        /// <summary>
        /// Compares by reference, not by id.
        /// </summary>
        private bool IsCurrentCharacter(Character character)
        {
            return character == _character1 || character == _character2;
        }

        /// <summary>
        /// Only slots that hold PlayerCharacter instances go into the party. Characters built from
        /// story content as plain Character objects are left out, and the party can end up with
        /// zero, one or two entries.
        /// </summary>
        private void UpdateParty()
        {
            var characters = new List<PlayerCharacter>();
            if (_character1 is PlayerCharacter)
            {
                characters.Add(_character1 as PlayerCharacter);
            }
            if (_character2 is PlayerCharacter)
            {
                characters.Add(_character2 as PlayerCharacter);
            }
            var allyId = _ally != null ? _ally.playerId : null;
            var player = PlayerManager.Instance.LocalPlayer;
            player.UpdateParty(characters, allyId);
        }

        /// <summary>
        /// The ally is recorded even if it has no characters; in that case slot 2 stays as it was.
        /// </summary>
        private void OnAllySelected(AllyContext ally)
        {
            _ally = ally.Ally;
            var characters = ally.Characters;
            if (characters == null || characters.Count == 0) { return; }

            // Slot 2 moves to the ally's first character with its own option list. From then on
            // the two slots no longer share a list, so ChangeCharacter cycles instead of swapping.
            _character2 = characters[0];
            _character2Options = characters.Cast<Character>().ToList();
            UpdateCharacterContexts();
        }

        /// <summary>
        /// Each potion slot in the view is matched to the player's equipped entry for that slot. A
        /// slot with no entry gets a null item and shows as empty.
        /// </summary>
        private void UpdateSlotContexts()
        {
            var context = ViewModel.Context;
            var player = PlayerManager.Instance.LocalPlayer;
            foreach (var slot in context.Slots)
            {
                var equipped = player.Equipped.Find(e => e.Slot == slot.Slot);
                UpdateSlotContext(equipped != null ? equipped.Item : null, slot.Slot);
            }
        }

        private void UpdateSlotContext(Item item, Slot slot)
        {
            var view = GetItemContext(item);
            var model = GetSlotContext(slot);
            if (model != null)
            {
                model.Item = view;
                model.UpdateContext();
            }
        }

        /// <summary>
        /// Only the three potion slot types map to view slots; any other type returns null, and
        /// UpdateSlotContext skips it.
        /// </summary>
        private ItemSlotContext GetSlotContext(Slot slot)
        {
            switch (slot.type)
            {
                case Slot.Type.Potion1: return Context.Potion1;
                case Slot.Type.Potion2: return Context.Potion2;
                case Slot.Type.Potion3: return Context.Potion3;
            }
            return null;
        }

        /// <summary>
        /// Only contexts already in the cache are refreshed; new ones are created lazily by
        /// GetItemContext.
        /// </summary>
        protected void UpdateItemContexts()
        {
            foreach (var view in _itemContexts.Values)
            {
                view.UpdateItem();
            }
        }

        /// <summary>
        /// Returns null for a null item, so callers that read flags from the result must check for
        /// null first, as every caller here does.
        /// </summary>
        protected ItemContext GetItemContext(Item item)
        {
            if (item == null) { return null; }
            if (!_itemContexts.ContainsKey(item.Data.id))
            {
                _itemContexts[item.Data.id] = CreateItemContext(item);
            }
            return _itemContexts[item.Data.id];
        }

        private ItemContext CreateItemContext(Item item)
        {
            return new ItemContext(item);
        }

        /// <summary>
        /// An equipped item is removed wherever it sits, and the slot argument is ignored in that
        /// case.
        /// </summary>
        protected void ToggleItem(Item item, Slot slot)
        {
            if (item == null || Busy) { return; }
            if (item.Equipped)
            {
                RemoveItem(item);
            }
            else
            {
                PutItem(item, slot);
            }
        }

        /// <summary>
        /// Stops if the dialog is busy, if a request for this item is already running, if the item
        /// cannot go into this slot, or if it is already there. A null slot skips the slot checks
        /// and sends slotId 0.
        /// </summary>
        protected void PutItem(Item item, Slot slot)
        {
            if (item == null || Busy) { return; }
            if (IsItemBusy(item)) { return; }
            if (slot != null && !CanPutItem(item, slot)) { return; }
            if (slot != null && item.EquippedTo(slot)) { return; }

            SetItemEquipping(item, true);

            var data = new PlayerItem
            {
                item = item.Data,
                slotId = (slot != null ? slot.id : 0)
            };

            SetBusy(true);
            PlayerService.PutItem(data).ContinueWith(task =>
            {
                SetBusy(false);
                // On failure the global busy flag and the item context are both cleared.
                if (task.IsSuccess)
                {
                    ApplyPutItemResult(item, task.Result);
                }
                else
                {
                    SetItemEquipping(item, false);
                }
            });
        }

        /// <summary>
        /// Second asynchronous step: the returned data is applied to the player first. The item's
        /// flags are cleared, the view is rebuilt and the sound plays only after that. Global Busy
        /// was cleared earlier, when the service answered.
        /// </summary>
        private void ApplyPutItemResult(Item item, PlayerOrPatch result)
        {
            PlayerManager.Instance.UpdatePlayer(result).ContinueWith(task =>
            {
                SetItemEquipping(item, false);
                UpdateViewModel();
                NGUITools.PlaySound(PutSound);
            });
        }

        /// <summary>
        /// Removal needs the item to be equipped and no request for it already running. It sends
        /// the item's PlayerItem data rather than a slot.
        /// </summary>
        protected void RemoveItem(Item item)
        {
            if (item == null || Busy) { return; }
            if (!item.Equipped || !CanRemoveItem(item) || IsItemBusy(item)) { return; }

            SetItemRemoving(item, true);
            SetBusy(true);
            PlayerService.RemoveItem(item.PlayerItem.Data).ContinueWith(task =>
            {
                SetBusy(false);
                if (task.IsSuccess)
                {
                    ApplyRemoveItemResult(item, task.Result);
                }
                else
                {
                    SetItemRemoving(item, false);
                }
            });
        }

        /// <summary>
        /// Mirrors ApplyPutItemResult: the player update finishes before the item's flags are
        /// cleared and the view is rebuilt.
        /// </summary>
        private void ApplyRemoveItemResult(Item item, PlayerOrPatch result)
        {
            PlayerManager.Instance.UpdatePlayer(result).ContinueWith(task =>
            {
                SetItemRemoving(item, false);
                UpdateViewModel();
                NGUITools.PlaySound(RemoveSound);
            });
        }

        private bool CanPutItem(Item item, Slot slot)
        {
            return item.CanEquipToSlot(slot);
        }

        /// <summary>
        /// Always returns true, so only the Equipped and IsItemBusy checks can block a removal.
        /// </summary>
        private bool CanRemoveItem(Item item)
        {
            return true;
        }

        private bool IsItemBusy(Item item)
        {
            var context = GetItemContext(item);
            return context.Busy;
        }

        /// <summary>
        /// Also reports the state to UIController with this model as the owner.
        /// </summary>
        private void SetBusy(bool value)
        {
            Busy = value;
            UIController.Instance.SetBusy(this, value);
        }

        /// <summary>
        /// A busy item is shown as inactive; clearing the flag makes it active again.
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
    }
}
