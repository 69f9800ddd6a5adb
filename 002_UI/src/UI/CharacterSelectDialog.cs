/*
 * Lets the player pick one of their characters in a dialog and inspect the skill items that
 * character has equipped. The static Show closes any open dialog, fetches the model for a prefab
 * and calls Configure, which wraps each proto character in a PlayerCharacter, picks the first one
 * and pushes state into the bound context. CharacterSelectDialogViewModel must run Awake first: it
 * builds CharacterSelectDialogContext, hands it to the view and links itself to the model, and
 * every Context read on the model goes through that link. View actions reach the model through the
 * context, and each change of character or selection ends in UpdateViewModel, which rebuilds the
 * character, slot and selection bindings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using EZData;
using Service;
using Proto;
using Assets;
using Item = Service.Item;

namespace UI {
    using Slot = Proto.Slot;
    using Content = Service.Content;
    using CharacterItem = Service.CharacterItem;

    [RequireComponent(typeof(CharacterSelectDialogViewModel))]
    public class CharacterSelectDialogModel : DialogModel, ISlotScreenModel {
        public CharacterSelectDialogModel() : base() {
        }

        #region Models
        #endregion

        #region Game Objects
        public GameObject ItemInfoDialog;
        #endregion

        #region Audio
        public AudioClip SelectCharacterSound;
        #endregion

        #region Animations
        #endregion

        #region Properties
        /// <summary>
        /// Character currently shown; stays null when the configured player has no characters.
        /// </summary>
        private PlayerCharacter _character;
        /// <summary>
        /// All characters of the configured player, in the order of player.characters;
        /// ChangeCharacter cycles through this list by index.
        /// </summary>
        private List<PlayerCharacter> _characters;
        /// <summary>
        /// Callbacks passed to Show; either may be null. The OK callback runs from
        /// MainButtonPressed and the cancel callback from Back, and both receive the character
        /// shown at that moment.
        /// </summary>
        private Action<PlayerCharacter> _okAction;
        private Action<PlayerCharacter> _cancelAction;
        
        /// <summary>
        /// Item picked by the first click on a slot; a second click on an item with the same Id
        /// opens its info dialog instead. Reset to null on every Configure.
        /// </summary>
        private Item _selected;
        
        /// <summary>
        /// Cache of item contexts keyed by item.Data.id, so repeated view updates reuse one
        /// ItemContext per data id instead of creating a new one each time.
        /// </summary>
        private readonly Dictionary<string, ItemContext> _itemContexts = new Dictionary<string, ItemContext>();
        #endregion
        
        #region Factory
        /// <summary>
        /// Closes whatever dialog is showing, then configures the model the manager returns for
        /// this prefab before showing it, so the view already holds the player's data when it
        /// appears. Returns the result of Manager.Show.
        /// </summary>
        public static bool Show(GameObject prefab, Proto.Player player, Action<PlayerCharacter> okAction = null, Action<PlayerCharacter> cancelAction = null) {
            if(Manager.Showing) {
                Manager.Close();
            }
            
            CharacterSelectDialogModel model = Manager.Get(prefab) as CharacterSelectDialogModel;
            
            model.Configure(player, okAction, cancelAction);
            
            return Manager.Show(model);
        }

        #endregion

        #region Context
        public CharacterSelectDialogViewModel ViewModel { get; set; }

        /// <summary>
        /// Reads through ViewModel, so it can only be used after the view model's Awake has
        /// assigned itself to this model.
        /// </summary>
        protected CharacterSelectDialogContext Context {
            get { 
                return ViewModel.Context; 
            }
        }
        #endregion
        
        #region Properties
        public override bool Visible {
            get {
                return Context.Visible;
            }
            set {
                Context.Visible = value;
            }
        }
        #endregion
        
        #region Configuration
        public override void Configure() {
        }
        
        /// <summary>
        /// Rebuilds the character list from the player with the current content, selects the first
        /// character if there is one, sets the main button label and clears the item selection.
        /// Ends with UpdateViewModel so the view reflects the new player.
        /// </summary>
        public void Configure(Proto.Player player, Action<PlayerCharacter> okAction, Action<PlayerCharacter> cancelAction) {
            _okAction = okAction;
            _cancelAction = cancelAction;
            
            Content content = ContentManager.Instance.Content;
            _characters = player.characters.Select(c => {
                return new PlayerCharacter(c, player, content);
            }).ToList();
            
            if(_characters.Count > 0) {
                _character = _characters[0];
            }
            
            Context.MainButtonLabel = Localization.Get("CharacterSelectDialogOK");
            _selected = null;
            
            UpdateViewModel();
        }
        #endregion

        #region Buttons        
        /// <summary>
        /// Signals the click under the same key used for the button label, then runs the OK
        /// callback with the current character.
        /// </summary>
        public void MainButtonPressed() {
            SignalClicked("CharacterSelectDialogOK");
            
            if(_okAction != null) {
                _okAction.Invoke(_character);
            }
        }
        
        public void CloseButtonPressed() {
            Back();
        }        

        /// <summary>
        /// Runs the base back handling first, then the cancel callback, if any, with the character
        /// shown when the dialog was left; CloseButtonPressed takes this same path.
        /// </summary>
        public override void Back() {
            base.Back();
            
            if(_cancelAction != null) {
                _cancelAction.Invoke(_character);
            }
        }
        
        /// <summary>
        /// Steps the current character by delta positions with wraparound, then plays the select
        /// sound and refreshes the view. Returns early with fewer than two characters or when the
        /// given character is not in the list.
        /// </summary>
        public void ChangeCharacter(PlayerCharacter character, int delta = 1) {
            List<PlayerCharacter> characters = _characters;
            if(characters.Count < 2) {
                return;
            }
            
            int index = characters.IndexOf(character);
            if(index < 0) {
                return;
            }

            // Only a passed character equal to _character is stepped: after the first step the
            // local character no longer equals _character, so the remaining iterations leave it
            // alone. Example: three characters, current at index 2, delta 1 gives index 3, which
            // wraps to 0; delta -1 from index 0 wraps to 2.
            for(int i = 0; i < characters.Count; ++i) {
                if(IsCurrentCharacter(character)) {
                    index += delta;
                    if(index >= characters.Count) {
                        index = 0;
                    } else if(index < 0) {
                        index = characters.Count - 1;
                    }

                    character = characters[index];
                }
            }
            
            _character = character;
            
            NGUITools.PlaySound(SelectCharacterSound);

            UpdateViewModel();
        }
        
        /// <summary>
        /// A first click on an item selects it and a click on the already selected item opens its
        /// info dialog. A click on an empty slot passes null and so clears the selection.
        /// </summary>
        public void SlotClicked(Item item, Slot slot) {
            if(item != null && IsSelectedItem(item)) {
                OpenItemInfo(item, slot);
            } else {
                SelectItem(item, slot);
            }
        }
        #endregion

        #region View Model
        /// <summary>
        /// Character comes first so the slot bindings read the equipped items of the character just
        /// chosen; the selection binding follows.
        /// </summary>
        private void UpdateViewModel() {
            UpdateCharacterContext();
            UpdateSlotContexts();
            UpdateSelectionContext();
        }
        
        private bool IsCurrentCharacter(Service.Character character) {
            return character == _character;
        }
        
        private void UpdateCharacterContext() {
            if(_character != null) {
                Context.Character = new CharacterContext(_character);
            }
            
            // Switching controls are flagged only when there is more than one character to cycle
            // through.
            Context.CharacterSwitchable = _characters.Count > 1;
        }
        
        /// <summary>
        /// For each slot context in Slots, looks up the item the current character has equipped in
        /// that slot and binds it, or null when nothing is equipped there.
        /// </summary>
        private void UpdateSlotContexts() {
            CharacterSelectDialogContext context = ViewModel.Context;
            
            foreach(ItemSlotContext slotContext in context.Slots) {
                ItemSlotContext slot = slotContext;
                CharacterItem item = _character.Equipped.Find(e => e.Slot == slot.Slot);
                UpdateSlotContext(item != null ? item.Item : null, slot.Slot);
            }
        }
        
        /// <summary>
        /// Binds the cached item context into the slot context matching the slot type and refreshes
        /// its selected flag; a slot type with no skill context binds nothing but still updates the
        /// item's flag.
        /// </summary>
        private void UpdateSlotContext(Item item, Slot slot) {
            ItemContext itemContext = GetItemContext(item);
            ItemSlotContext slotContext = GetSlotContext(slot);
            
            if(slotContext != null) {
                slotContext.Item = itemContext;
            }
            if(itemContext != null) {
                itemContext.Selected = IsSelectedItem(item);                
            }
        }
        
        /// <summary>
        /// Maps the five skill slot types to their fixed context fields; any other type returns
        /// null.
        /// </summary>
        private ItemSlotContext GetSlotContext(Slot slot) {
            switch(slot.type) {
                case Slot.Type.SKILL_1:
                    return Context.Skill1;
                case Slot.Type.SKILL_2:
                    return Context.Skill2;
                case Slot.Type.SKILL_3:
                    return Context.Skill3;
                case Slot.Type.SKILL_4:
                    return Context.Skill4;
                case Slot.Type.SKILL_5:
                    return Context.Skill5;
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// Binds the selected item's cached context, or null, together with a flag telling whether
        /// anything is selected.
        /// </summary>
        private void UpdateSelectionContext() {
            Context.Item = _selected != null ? GetItemContext(_selected) : null;
            Context.HasSelected = (_selected != null);
        }

        /// <summary>
        /// Returns null for a null item; otherwise creates the context on the first request for
        /// that data id and returns the cached one afterwards, so two items sharing a data id share
        /// one context.
        /// </summary>
        protected ItemContext GetItemContext(Item item) {
            if(item == null) {
                return null;
            }
            
            if(!_itemContexts.ContainsKey(item.Data.id)) {
                _itemContexts[item.Data.id] = CreateItemContext(item);
            }
            
            return _itemContexts[item.Data.id];
        }
        
        private static ItemContext CreateItemContext(Item item) {
            return new ItemContext(item);
        }

        /// <summary>
        /// Asks every cached item context to refresh from its item, without adding or removing
        /// entries.
        /// </summary>
        protected void UpdateItemContexts() {
            foreach(ItemContext context in _itemContexts.Values) {
                context.UpdateItem();
            }
        }
        #endregion

        #region Selection
        /// <summary>
        /// Compares item Id values with Equals, so a different instance with the same Id still
        /// counts as selected; null on either side is never selected.
        /// </summary>
        private bool IsSelectedItem(Item item) {
            return _selected != null && item != null && Equals(_selected.Id, item.Id);
        }
        #endregion

        #region Items
        private void SelectItem(Item item, Slot slot) {
            _selected = item;
            
            UpdateViewModel();
        }
        
        /// <summary>
        /// Opens the item info dialog with the cached context of the item; both of its callbacks
        /// call the parameterless Show on this model.
        /// </summary>
        private void OpenItemInfo(Item selected, Slot slot) {
            ItemInfoDialogModel.Show(ItemInfoDialog, GetItemContext(selected), false, 
                item => Show(),
                item => Show());
        }
        #endregion
    }

    /// <summary>
    /// Bindable state of the dialog for EZData views, plus actions that forward view events to the
    /// model.
    /// </summary>
    public class CharacterSelectDialogContext : Context {
        public CharacterSelectDialogContext(CharacterSelectDialogModel model) {
            Model = model;
            Skill1 = new ItemSlotContext(Model);
            Skill2 = new ItemSlotContext(Model);
            Skill3 = new ItemSlotContext(Model);
            Skill4 = new ItemSlotContext(Model);
            Skill5 = new ItemSlotContext(Model);
            // Slots lists the five slot contexts in skill order; UpdateSlotContexts walks this
            // list and the view model's OnDestroy calls into each entry.
            Slots = new List<ItemSlotContext>(new ItemSlotContext[] {Skill1, Skill2, Skill3, Skill4, Skill5});

            Content content = ContentManager.Instance.Content;
            // Each slot context gets the content slot of its skill type, which UpdateSlotContexts
            // matches against the character's equipped items.
            Skill1.Slot = content.SlotWithType(Slot.Type.SKILL_1);
            Skill2.Slot = content.SlotWithType(Slot.Type.SKILL_2);
            Skill3.Slot = content.SlotWithType(Slot.Type.SKILL_3);
            Skill4.Slot = content.SlotWithType(Slot.Type.SKILL_4);
            Skill5.Slot = content.SlotWithType(Slot.Type.SKILL_5);
        }
        
        #region Visible Property
        private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
        
        public Property<bool> VisibleProperty {
            get { return _privateVisibleProperty; }
        }
        
        public bool Visible {
            get { return VisibleProperty.GetValue(); }
            set { VisibleProperty.SetValue(value); }
        }
        #endregion        
                
        #region MainButtonLabel Property
        private readonly Property<string> _privateMainButtonLabelProperty = new Property<string>();
        
        public Property<string> MainButtonLabelProperty {
            get { return _privateMainButtonLabelProperty; }
        }
        
        public string MainButtonLabel {
            get { return MainButtonLabelProperty.GetValue(); }
            set { MainButtonLabelProperty.SetValue(value); }
        }
        #endregion   

        #region Character Property
        /// <summary>
        /// Character and Item are held in VariableContext wrappers that start as null, unlike the
        /// plain Property fields used for the simple values.
        /// </summary>
        public readonly VariableContext<CharacterContext> CharacterEzVariableContext = new VariableContext<CharacterContext>(null);

        public CharacterContext Character {
          get { return CharacterEzVariableContext.Value; }
          set { CharacterEzVariableContext.Value = value; }
        }
        #endregion   
        #region CharacterSwitchable Property
        private readonly Property<bool> _privateCharacterSwitchableProperty = new Property<bool>();
        
        public Property<bool> CharacterSwitchableProperty {
            get { return _privateCharacterSwitchableProperty; }
        }
        
        public bool CharacterSwitchable {
            get { return CharacterSwitchableProperty.GetValue(); }
            set { CharacterSwitchableProperty.SetValue(value); }
        }
        #endregion        

        #region Item Property
        public readonly VariableContext<ItemContext> ItemEzVariableContext = new VariableContext<ItemContext>(null);

        public ItemContext Item {
          get { return ItemEzVariableContext.Value; }
          set { ItemEzVariableContext.Value = value; }
        }
        #endregion   
        #region HasSelected Property
        private readonly Property<bool> _privateHasSelectedProperty = new Property<bool>();
        
        public Property<bool> HasSelectedProperty {
            get { return _privateHasSelectedProperty; }
        }
        
        public bool HasSelected {
            get { return HasSelectedProperty.GetValue(); }
            set { HasSelectedProperty.SetValue(value); }
        }
        #endregion        

        #region Skill1 Property
        private readonly Property<ItemSlotContext> _privateSkill1Property = new Property<ItemSlotContext>();
        
        public Property<ItemSlotContext> Skill1Property {
            get { return _privateSkill1Property; }
        }
        
        public ItemSlotContext Skill1 {
            get { return Skill1Property.GetValue(); }
            set { Skill1Property.SetValue((ItemSlotContext)value); }
        }
        #endregion        
        #region Skill2 Property
        private readonly Property<ItemSlotContext> _privateSkill2Property = new Property<ItemSlotContext>();
        
        public Property<ItemSlotContext> Skill2Property {
            get { return _privateSkill2Property; }
        }
        
        public ItemSlotContext Skill2 {
            get { return Skill2Property.GetValue(); }
            set { Skill2Property.SetValue((ItemSlotContext)value); }
        }
        #endregion        
        #region Skill3 Property
        private readonly Property<ItemSlotContext> _privateSkill3Property = new Property<ItemSlotContext>();
        
        public Property<ItemSlotContext> Skill3Property {
            get { return _privateSkill3Property; }
        }
        
        public ItemSlotContext Skill3 {
            get { return Skill3Property.GetValue(); }
            set { Skill3Property.SetValue((ItemSlotContext)value); }
        }
        #endregion        
        #region Skill4 Property
        private readonly Property<ItemSlotContext> _privateSkill4Property = new Property<ItemSlotContext>();
        
        public Property<ItemSlotContext> Skill4Property {
            get { return _privateSkill4Property; }
        }
        
        public ItemSlotContext Skill4 {
            get { return Skill4Property.GetValue(); }
            set { Skill4Property.SetValue((ItemSlotContext)value); }
        }
        #endregion        
        
        #region Skill5 Property
        private readonly Property<ItemSlotContext> _privateSkill5Property = new Property<ItemSlotContext>();
        
        public Property<ItemSlotContext> Skill5Property {
            get { return _privateSkill5Property; }
        }
        
        public ItemSlotContext Skill5 {
            get { return Skill5Property.GetValue(); }
            set { Skill5Property.SetValue((ItemSlotContext)value); }
        }
        #endregion        

        public CharacterSelectDialogModel Model { get; private set; }
        public List<ItemSlotContext> Slots = new List<ItemSlotContext>();
        
        #region Actions
        public void CloseButtonPressed() {
            Model.CloseButtonPressed();
        }
                
        public void MainButtonPressed() {
            Model.MainButtonPressed();
        }
        
        public void Back() {
            Model.Back();
        }
        
        /// <summary>
        /// Next and previous pass the shown character and step +1 or -1 through the model's
        /// character list.
        /// </summary>
        public void SelectNextCharacter() {
            Model.ChangeCharacter(Character.Character as PlayerCharacter, 1);
        }
        
        public void SelectPreviousCharacter() {
            Model.ChangeCharacter(Character.Character as PlayerCharacter, -1);
        }
        
        /// <summary>
        /// Subscribes to swipes only while the character is pressed; CharacterReleased must follow
        /// to remove the handler, or swipes would keep changing the character.
        /// </summary>
        public void CharacterPressed() {
            SwipeInput.Instance.SwipeEvent += OnSwipeCharacter;
        }

        public void CharacterReleased() {
            SwipeInput.Instance.SwipeEvent -= OnSwipeCharacter;
        }

        /// <summary>
        /// A right swipe steps forward and any other direction steps back; ignored while no
        /// character is bound.
        /// </summary>
        private void OnSwipeCharacter(SwipeDirection direction, Vector2 position) {
            if(Character != null) {
                Model.ChangeCharacter(Character.Character as PlayerCharacter, direction == SwipeDirection.Right ? 1 : -1);
            }
        }
        #endregion
    }

    public class CharacterSelectDialogViewModel : MonoBehaviour {
        public CharacterSelectDialogViewModel() : base() {
        }

        #region Models
        public CharacterSelectDialogModel Model;
        #endregion

        #region Properties
        public CharacterSelectDialogContext Context { get; protected set; }
        #endregion

        #region Views
        public NguiRootContext View;
        #endregion

        #region Initialization
        /// <summary>
        /// Builds the context, hands it to the view and links the model; the model cannot read its
        /// Context until this has run.
        /// </summary>
        void Awake() {
            CreateContext();
            View.SetContext(Context);
            Model.ViewModel = this;
        }

        /// <summary>
        /// Calls OnDestroy on each slot context in Slots when this object is destroyed.
        /// </summary>
        void OnDestroy() {
            Context.Slots.ForEach(slot => slot.OnDestroy());
        }
        
        /// <summary>
        /// Virtual so a subclass can supply a different context; the base builds one bound to
        /// Model.
        /// </summary>
        protected virtual void CreateContext() {
            Context = new CharacterSelectDialogContext(Model);
        }
        #endregion

    }
}
