/*
 * Runs the dialog shown before entering a map location, where the player picks two characters, may
 * pick an ally and fills three potion slots, and where arena locations also show both players.
 * Show closes any open dialog, fetches this model from the dialog manager, picks a name variant
 * and calls Configure. Configure fills the view model's context and then, in order, sets up PvP,
 * sets up the characters and refreshes every sub-context. Equipping and removing potions are
 * server requests guarded by the Busy flag. Their results are applied through
 * PlayerManager.UpdatePlayer before the view refreshes. OK saves the chosen party and ally before
 * calling the caller's callback.
 */
using EZData;
using Foundation;
using Maps;
using Proto;
using Service;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Character = Service.Character;
using Item = Service.Item;
using PlayerItem = Proto.PlayerItem;

namespace UI
{
    using Slot = Proto.Slot;

    /// <summary>
    /// Location enter dialog model.
    /// </summary>
    public class LocationEnterDialogModel : DialogModel, ISlotScreenModel
    {
        #region Fields

        /// <summary>
        /// Caches keyed by the data id, so repeated refreshes reuse one context object per item or
        /// character instead of creating new ones.
        /// </summary>
        private readonly Dictionary<string, ItemContext> _itemContexts = new Dictionary<string, ItemContext>();
        private readonly Dictionary<string, CharacterContext> _characterContexts = new Dictionary<string, CharacterContext>();

        /// <summary>
        /// Prefabs handed to the potion and ally selection dialogs; this dialog is shown again from
        /// their callbacks.
        /// </summary>
        public GameObject PotionSelectDialog;
        public GameObject AllySelectDialog;

        /// <summary>
        /// Character change sound.
        /// </summary>
        public AudioClip ChangeCharacterSound;

        /// <summary>
        /// Put item sound.
        /// </summary>
        public AudioClip PutSound;

        /// <summary>
        /// Remove item sound.
        /// </summary>
        public AudioClip RemoveSound;

        private MapLocationModel _location;
        private System.Action<MapLocationModel> _okAction;
        private System.Action<MapLocationModel> _cancelAction;
        /// <summary>
        /// The two option lists can be the very same list instance, and ChangeCharacter compares
        /// them by reference to decide whether the two slots may simply swap.
        /// </summary>
        private List<Character> _character1Options;
        private List<Character> _character2Options;
        private Character _character1;
        private Character _character2;
        /// <summary>
        /// Cleared on every Configure and set only by OnAllySelected; its playerId goes into the
        /// party update on OK.
        /// </summary>
        private Ally _ally;
        private AllyContext _opponent;
        #endregion

        #region Public Members

        /// <summary>
        /// Returns false when the manager has no LocationEnterDialogModel for the prefab; otherwise
        /// it returns whatever Manager.Show reports.
        /// </summary>
        public static bool Show(GameObject prefab, MapLocationContext location, System.Action<MapLocationModel> okAction = null, System.Action<MapLocationModel> cancelAction = null, AllyContext opponent = null)
        {
            // Clear currently showing dialog
            if (Manager.Showing)
            {
                Manager.Close();
            }

            var model = Manager.Get(prefab) as LocationEnterDialogModel;

            // Not yet setup
            if (!model)
            {
                return false;
            }

            // Built from BaseName, which Awake captures once, so showing the dialog again never
            // stacks suffixes: a base name "Enter" becomes "EnterWithPotions" only while the
            // location allows potions.
            model.Name = location.Location.CanUsePotions ? model.BaseName + "WithPotions" : model.BaseName;
            model.Configure(location, okAction, cancelAction, opponent);
            
            return Manager.Show(model);
        }

        #region Properties

        /// <summary>
        /// True while a put or remove request is in flight; every input handler returns early while
        /// it is set.
        /// </summary>
        public bool Busy
        {
            get;
            private set;
        }

        public string BaseName
        {
            get;
            private set;
        }

        public LocationEnterDialogViewModel ViewModel
        {
            get;
            set;
        }

        public override bool Visible
        {
            get
            {
                return Context.Visible;
            }
            set
            {
                Context.Visible = value;
            }
        }

        #endregion

        #endregion

        #region Private Members

        #region Properties

        /// <summary>
        /// Read through ViewModel, so any use before the view model has been assigned throws a
        /// NullReferenceException.
        /// </summary>
        private LocationEnterDialogContext Context
        {
            get
            {
                return ViewModel.Context;
            }
        }

        private PlayerService PlayerService
        {
            get
            {
                var services = PersistentSingleton<ServiceManager>.Instance;
                return services.Player;
            }
        }

        #endregion

        #region Setup

        /// <summary>
        /// Configure the specified model.
        /// </summary>
        public override void Configure()
        {
            // Handled separately.
        }

        /// <summary>
        /// Configure the specified location, okAction, cancelAction and opponent.
        /// </summary>
        /// <param name="locationContext">Location.</param>
        /// <param name="okAction">Ok action.</param>
        /// <param name="cancelAction">Cancel action.</param>
        /// <param name="opponent">Opponent.</param>
        public void Configure(MapLocationContext locationContext, System.Action<MapLocationModel> okAction, System.Action<MapLocationModel> cancelAction, AllyContext opponent)
        {
            // Everything is reset here from the arguments, so the previous showing's callbacks,
            // opponent and ally do not carry over.
            _location = locationContext.Location;
            _okAction = okAction;
            _cancelAction = cancelAction;
            _opponent = opponent;
            _ally = null;

            // Configure context
            Context.Location = locationContext;
            Context.CanUseAlly = locationContext.CanUseAlly;
            Context.CanUsePotions = locationContext.CanUsePotions;
            // These texts are provisional: ConfigureStoryCharacters and the arena branches of
            // UpdateViewModel run afterwards and overwrite them.
            Context.AllyTitle = Localization.Get(Context.CanUseAlly ? "MapLocationEnterDialogUseAllyTitle" : "MapLocationEnterDialogNoAllyTitle");
            Context.AllyMessage = Localization.Get(Context.CanUseAlly ? "MapLocationEnterDialogUseAllyMessage" : "MapLocationEnterDialogNoAllyMessage");
            Context.PotionsTitle = Localization.Get(Context.CanUsePotions ? "MapLocationEnterDialogUsePotionsTitle" : "MapLocationEnterDialogNoPotionsTitle");
            Context.PotionsMessage = Localization.Get(Context.CanUsePotions ? "MapLocationEnterDialogUsePotionsMessage" : "MapLocationEnterDialogNoPotionsMessage");
            locationContext.LoadImage();

            // The order matters. ConfigureCharacters must fill the option lists before
            // UpdateViewModel reads their Count, and UpdateViewModel must come last so the arena
            // rules override the ally and potion flags set above.
            ConfigurePVP();
            ConfigureCharacters();
            UpdateViewModel();

            Context.MainButtonLabel = Localization.Get("MapLocationEnterDialogOK");
        }

        /// <summary>
        /// Captures the name before Show starts replacing Name with the potion variant.
        /// </summary>
        void Awake()
        {
            BaseName = Name;
        }

        /// <summary>
        /// Runs every frame, hiding the character panels for as long as the story manager reports
        /// an active UI element.
        /// </summary>
        void Update()
        {
            Context.ShowCharacters =
                !Singleton<Stories.StoryManager>.Instance.IsUIElementActive;
        }

        #endregion

        #region UI

        /// <summary>
        /// The party is written before the ok callback runs, so whatever the callback starts
        /// already sees the chosen characters and ally.
        /// </summary>
        public void MainButtonPressed()
        {
            if (Busy)
            {
                return;
            }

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
        /// The base Back runs first and the cancel callback after it; both are skipped while a
        /// request is busy.
        /// </summary>
        public override void Back()
        {
            if (Busy)
            {
                return;
            }

            base.Back();

            if (_cancelAction != null)
            {
                _cancelAction(_location);
            }
        }

        /// <summary>
        /// With potions disallowed a click does nothing. With none owned at all, the quantities sum
        /// to 0 and the shop opens on its items tab. Otherwise a selection dialog opens, and both
        /// of its callbacks show this dialog again; a selected item is then toggled into the
        /// clicked slot.
        /// </summary>
        public void SlotClicked(Item item, Slot slot)
        {
            if (Busy)
            {
                return;
            }

            if (!Context.CanUsePotions)
            {
                return;
            }
            // Either way we are not doing anything else here
            var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
            var numPotions = player.Potions.Sum(potion => potion.Quantity);
            if (numPotions == 0)
            {
                // If the number of potions is 0, take player to the store
                ShopScreenModel.Instance.SetState(UIShopState.Items);
            }
            else
            {
                // Show a dialog to select the Potion
                EquipSelectItemDialogModel.Show(PotionSelectDialog, item, slot, 
                    // For the item, put/remove
                    delegate(Item selected) { 
                        Manager.Show(this);
                        ToggleItem(selected, slot);
                    },
                    // for cancel
                    delegate(Item selected) { Manager.Show(this); });
            }
        }

        /// <summary>
        /// Steps a slot to the next option in the direction of delta, skipping characters already
        /// used by either slot. A character that is not slot 1's is treated as slot 2's.
        /// </summary>
        public void ChangeCharacter(Character character, int delta = 1)
        {
            if (Busy)
            {
                return;
            }

            var isCharacter1 = character == _character1;
            var options = isCharacter1 ? _character1Options : _character2Options;
            var sameOptions = _character1Options == _character2Options;

            if (options.Count < 2)
            {
                return;
            }

            // With exactly two options shared by both slots the only distinct change is to trade
            // them.
            if (options.Count == 2 && sameOptions)
            {
                SwapCharacters();
                return;
            }

            var index = options.IndexOf(character);

            if (index < 0)
            {
                return;
            }

            // Bounded by Count, so if every option is taken the loop stops after one full lap
            // instead of looping forever. Example: options [A, B, C], slot 1 = A, slot 2 = B,
            // delta 1: A is in use, so the index moves to 1 (B); B is in use, so it moves to 2
            // (C); C is free and stays.
            for (var i = 0; i < options.Count; i++)
            {
                if (IsCurrentCharacter(character))
                {
                    index += delta;

                    // Wraps at both ends, so with three options a step past index 2 returns to 0
                    // and a step before 0 goes to 2.
                    if (index >= options.Count)
                    {
                        index = 0;
                    }
                    else if (index < 0)
                    {
                        index = options.Count - 1;
                    }

                    character = options[index];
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
        /// Both outcomes show this dialog again; only a selection changes the ally and slot 2.
        /// </summary>
        public void SelectAlly()
        {
            LocationAlliesDialogModel.Show(AllySelectDialog, Context.Location, delegate(AllyContext ally) {
                OnAllySelected (ally);
                Manager.Show(this);
            }, delegate() {
                Manager.Show(this);
            });
        }

        #endregion

        #region View Model Management

        /// <summary>
        /// Refreshes the item, character and slot contexts, then lets the arena type override ally
        /// and potion availability. Ranked and unranked both turn these off, and they differ only
        /// in the texts. Other arena types keep the values set earlier.
        /// </summary>
        private void UpdateViewModel()
        {
            UpdateItemContexts();
            UpdateCharacterContexts();
            UpdateSlotContexts();

            switch (_location.Data.arenaType)
            {
            case MapLocation.ArenaType.UNRANKED:
                UpdateUnrankedArenaContext();
                break;

            case MapLocation.ArenaType.RANKED:
                UpdateRankedArenaContext();
                break;
            }
        }

        private void UpdateUnrankedArenaContext()
        {
            Context.CanUseAlly = false;
            Context.CanUsePotions = false;
            Context.AllyTitle = Localization.Get("MapLocationEnterDialogNoAllyUnrankedTitle");
            Context.AllyMessage = Localization.Get("MapLocationEnterDialogNoAllyUnrankedMessage");
            Context.PotionsTitle = Localization.Get("MapLocationEnterDialogNoPotionsUnrankedTitle");
            Context.PotionsMessage = Localization.Get("MapLocationEnterDialogNoPotionsUnrankedMessage");
        }

        private void UpdateRankedArenaContext()
        {
            Context.CanUseAlly = false;
            Context.CanUsePotions = false;
            Context.AllyTitle = Localization.Get("MapLocationEnterDialogNoAllyRankedTitle");
            Context.AllyMessage = Localization.Get("MapLocationEnterDialogNoAllyRankedMessage");
            Context.PotionsTitle = Localization.Get("MapLocationEnterDialogNoPotionsRankedTitle");
            Context.PotionsMessage = Localization.Get("MapLocationEnterDialogNoPotionsRankedMessage");
        }

        /// <summary>
        /// Swaps the option lists along with the characters, so each character stays paired with
        /// the list it can cycle through.
        /// </summary>
        private void SwapCharacters()
        {
            var character2 = _character1;
            _character1 = _character2;
            _character2 = character2;

            var options = _character1Options;
            _character1Options = _character2Options;
            _character2Options = options;

            NGUITools.PlaySound(ChangeCharacterSound);
            UpdateCharacterContexts();
        }

        /// <summary>
        /// Defaults to the first two managed characters, then prefers the saved party. Both slots
        /// receive one shared list instance, which enables the swap path in ChangeCharacter. Story
        /// rules are applied last so they can override all of this.
        /// </summary>
        private void ConfigureCharacters()
        {
            _character1 = null;
            _character2 = null;

            var characters = PersistentSingleton<CharacterManager>.Instance;

            if (characters.Characters.Count > 0)
            {
                _character1 = characters.Characters[0];
            }

            if (characters.Characters.Count > 1)
            {
                _character2 = characters.Characters[1];
            }

            var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
            var party = player.Party;

            // Favour party over current characters

            if (party.Count > 0)
            {
                _character1 = party[0];
            }

            if (party.Count > 1)
            {
                _character2 = party[1];
            }

            var options = characters.Characters.Cast<Character>().ToList();

            _character1Options = options;
            _character2Options = options;

            ConfigureStoryCharacters();
        }

        /// <summary>
        /// Applies only when the location has a story section, the player has that section's id and
        /// it lists dungeon characters. Two or more characters fix both slots to the first two,
        /// each with a one-entry list, so neither slot can switch. A single character fixes only
        /// slot 2, and slot 1 keeps its own character and the full list.
        /// </summary>
        private void ConfigureStoryCharacters()
        {
            var storySection = _location.StorySection;

            if (storySection == null)
            {
                return;
            }

            var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;

            if (!player.Data.storySectionIds.Contains(storySection.id))
            {
                return;
            }

            var characters = storySection.dungeonCharacters;

            if (characters == null || characters.Count == 0)
            {
                return;
            }

            Context.CanUseAlly = false;
            Context.AllyTitle = Localization.Get("MapLocationEnterDialogNoAllyStoryTitle");
            Context.AllyMessage = Localization.Get("MapLocationEnterDialogNoAllyStoryMessage");

            var content = PersistentSingleton<ContentManager>.Instance.Content;

            if (characters.Count > 1)
            {
                _character1 = new Character(characters[0], content);
                _character2 = new Character(characters[1], content);
                _character1Options = new List<Character> { _character1 };
                _character2Options = new List<Character> { _character2 };
            }
            else if (characters.Count == 1)
            {
                _character2 = new Character(characters[0], content);
                _character2Options = new List<Character> { _character2 };
            }
        }

        /// <summary>
        /// A slot counts as switchable only when its list holds more than one option; an empty slot
        /// gets a null character context.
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
        /// The cached context is pointed at the given object on every call, so a context reused for
        /// the same id reflects the character instance now in the slot.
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

        /// <summary>
        /// Creates the character context.
        /// </summary>
        /// <returns>The character context.</returns>
        /// <param name="character">Character.</param>
        private CharacterContext CreateCharacterContext(Character character)
        {
            return new CharacterContext(character);
        }

        private bool IsCurrentCharacter(Character character)
        {
            return character == _character1 || character == _character2;
        }

        /// <summary>
        /// Only slots holding a PlayerCharacter go into the party, so it can have zero, one or two
        /// members; the ally id is null when no ally was chosen.
        /// </summary>
        private void UpdateParty()
        {
            var party = new List<PlayerCharacter>();

            if (_character1 is PlayerCharacter)
            {
                party.Add(_character1 as PlayerCharacter);
            }

            if (_character2 is PlayerCharacter)
            {
                party.Add(_character2 as PlayerCharacter);
            }

            var allyId = _ally != null ? _ally.playerId : null;
            var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
            player.UpdateParty(party, allyId);
        }

        /// <summary>
        /// The ally is kept even when it brings no characters. When it has characters, slot 2 takes
        /// the first one and gets its own option list, which also turns off the swap path because
        /// the lists now differ.
        /// </summary>
        private void OnAllySelected(AllyContext ally)
        {
            _ally = ally.Ally;

            var characters = ally.Characters;

            if (characters == null || characters.Count == 0)
            {
                return;
            }

            _character2 = characters[0];
            _character2Options = characters.Cast<Character>().ToList();
            UpdateCharacterContexts();
        }

        /// <summary>
        /// Each slot shown by the context is matched to the player's equipped item in that slot; an
        /// empty slot is passed on as null.
        /// </summary>
        private void UpdateSlotContexts()
        {
            var context = ViewModel.Context;
            var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;

            foreach (var slot in context.Slots)
            {
                var playerItem = player.Equipped.Find (e => e.Slot == slot.Slot);
                UpdateSlotContext (playerItem != null ? playerItem.Item : null, slot.Slot);
            }
        }

        /// <summary>
        /// A null item yields a null item context and so empties the slot. Slot types other than
        /// the three potions give no slot context and are skipped.
        /// </summary>
        private void UpdateSlotContext(Item item, Slot slot)
        {
            var itemContext = GetItemContext(item);
            var slotContext = GetSlotContext(slot);

            if (slotContext != null)
            {
                slotContext.Item = itemContext;
                slotContext.UpdateContext();
            }
        }

        private ItemSlotContext GetSlotContext(Slot slot)
        {
            switch (slot.type)
            {
            case Slot.Type.POTION1:
                return Context.Potion1;

            case Slot.Type.POTION2:
                return Context.Potion2;

            case Slot.Type.POTION3:
                return Context.Potion3;
            }

            return null;
        }

        /// <summary>
        /// Refreshes only the contexts already cached; items never looked up have none to refresh.
        /// </summary>
        protected void UpdateItemContexts()
        {
            foreach (var context in _itemContexts.Values)
            {
                context.UpdateItem();
            }
        }

        /// <summary>
        /// Null in, null out; otherwise a context is created once per item id and reused after
        /// that.
        /// </summary>
        protected ItemContext GetItemContext(Item item)
        {
            if (item == null)
            {
                return null;
            }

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

        #endregion

        #region Actions

        /// <summary>
        /// Toggles the item.
        /// </summary>
        /// <param name="item">Item.</param>
        /// <param name="slot">Slot.</param>
        protected void ToggleItem(Item item, Slot slot)
        {
            if (item == null || Busy)
            {
                return;
            }

            // An equipped item is removed whatever slot was clicked; only an unequipped one is put
            // into that slot.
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
        /// Rejects a null or busy item, an item the slot cannot take, and an item already in that
        /// slot. A null slot is allowed and is sent with slot id 0. The item is marked busy before
        /// the request. The global busy flag is cleared as soon as the request finishes, whether it
        /// succeeded or failed, and the item flag is cleared on failure or once the result has been
        /// applied.
        /// </summary>
        protected void PutItem(Item item, Slot slot)
        {
            if (item == null || Busy)
            {
                return;
            }

            if (IsItemBusy(item))
            {
                return;
            }

            if (slot != null && !CanPutItem(item, slot))
            {
                return;
            }

            if (slot != null && item.EquippedTo(slot))
            {
                return;
            }

            SetItemEquipping(item, true);

            var pItem = new PlayerItem
            {
                item = item.Data,
                slotId = slot != null ? slot.id : 0,
            };

            SetBusy(true);

            PlayerService.PutItem(pItem).ContinueWith(delegate(Task<PlayerOrPatch> task) {
                SetBusy(false);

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
        /// Once the local player has been updated from the response, the item flag is cleared, the
        /// whole view is rebuilt and the put sound plays. The update task's outcome is not checked
        /// here.
        /// </summary>
        private void ApplyPutItemResult(Item item, PlayerOrPatch result)
        {
            PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(result).ContinueWith(delegate(Task<PlayerOrPatch> task)
            {
                SetItemEquipping(item, false);
                UpdateViewModel();
                NGUITools.PlaySound(PutSound);
            });
        }

        /// <summary>
        /// Same flow as PutItem for removal: it needs an equipped, non-busy item, and the request
        /// sends that item's player item data.
        /// </summary>
        protected void RemoveItem(Item item)
        {
            if (item == null || Busy)
            {
                return;
            }

            if (!item.Equipped || !CanRemoveItem(item) || IsItemBusy(item))
            {
                return;
            }

            SetItemRemoving(item, true);
            SetBusy(true);

            PlayerService.RemoveItem(item.PlayerItem.Data).ContinueWith(delegate(Task<PlayerOrPatch> task) {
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

        private void ApplyRemoveItemResult(Item item, PlayerOrPatch result)
        {
            PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(result).ContinueWith(delegate(Task<PlayerOrPatch> task)
            {
                SetItemRemoving(item, false);
                UpdateViewModel();
                NGUITools.PlaySound(RemoveSound);
            });
        }

        #endregion

        #region Queries

        /// <summary>
        /// The slot test is left to the item itself.
        /// </summary>
        private bool CanPutItem(Item item, Slot slot)
        {
            return item.CanEquipToSlot(slot);
        }

        /// <summary>
        /// Always true, so removal is limited only by the equipped and busy checks.
        /// </summary>
        private bool CanRemoveItem(Item item)
        {
            return true;
        }

        /// <summary>
        /// Creates the item's context if none exists yet, so the check never meets a missing
        /// context.
        /// </summary>
        private bool IsItemBusy(Item item)
        {
            return GetItemContext(item).Busy;
        }

        #endregion

        #region Manage State

        /// <summary>
        /// Mirrors the flag to the UI controller, which is told which dialog is busy.
        /// </summary>
        private void SetBusy(bool value)
        {
            Busy = value;
            Singleton<UIController>.Instance.SetBusy(this, value);
        }

        /// <summary>
        /// Equipping and removing set the same two flags: a busy item is also made inactive, and
        /// clearing the flag makes it active again.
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

        #endregion
            
        #region PVP

        /// <summary>
        /// For arenas, player 1 is built from the local player and player 2 is the opponent given
        /// to Configure, which may be null; OnShow runs for each panel that exists. At other
        /// locations both players are cleared.
        /// </summary>
        private void ConfigurePVP()
        {
            Context.IsPvP = _location.IsArena;

            if (Context.IsPvP)
            {
                var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
                Context.Player1 = new AllyContext(player.ToAlly());
                Context.Player2 = _opponent;
                Context.HasPlayer2 = _opponent != null;
                Context.Player1.OnShow();

                if (Context.Player2 != null)
                {
                    Context.Player2.OnShow();
                }
            }
            else
            {
                Context.Player1 = null;
                Context.Player2 = null;
                Context.HasPlayer2 = false;
            }
        }

        #endregion

        #endregion
    }
}
