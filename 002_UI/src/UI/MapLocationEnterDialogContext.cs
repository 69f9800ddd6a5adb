/*
 * Holds the bindable state of the dialog for entering a map location. This state covers
 * visibility, the location, the main-button label, two character slots with presence and
 * switchable flags, ally text, and three potion slots. Each value is a Property or
 * VariableContext, exposed both as that object for bindings and as a plain value accessor. The
 * constructor builds the three potion slot contexts from the model's content slots. Button and
 * swipe handlers only forward to the model, which picks characters through ChangeCharacter with a
 * step of +1 or -1. Pressing a character subscribes a swipe handler on the SwipeInput singleton,
 * and releasing it unsubscribes, so presses and releases must come in pairs.
 */
using System.Collections.Generic;
using EZData;
using Service;
using Proto;
using UI;
using UnityEngine;

namespace UI
{
    using Slot = Proto.Slot;
    using Content = Service.Content;

    public class MapLocationEnterDialogContext : Context
    {
        /// <summary>
        /// Every private Property here backs two public members: a getter returning the Property
        /// itself, for bindings, and a value accessor that calls GetValue and SetValue on it.
        /// </summary>
        readonly Property<bool> _privateVisibleProperty = new Property<bool>();
        /// <summary>
        /// Location, Character1 and Character2 hold nested contexts, so they use VariableContext;
        /// the value accessors read and write its Value.
        /// </summary>
        public readonly VariableContext<MapLocationContext> LocationEzVariableContext = new VariableContext<MapLocationContext>();
        readonly Property<string> _privateMainButtonLabelProperty = new Property<string>();
        public readonly VariableContext<CharacterContext> Character1EzVariableContext = new VariableContext<CharacterContext>();
        readonly Property<bool> _privateHasCharacter1Property = new Property<bool>();
        readonly Property<bool> _privateCharacter1SwitchableProperty = new Property<bool>();
        public readonly VariableContext<CharacterContext> Character2EzVariableContext = new VariableContext<CharacterContext>();
        readonly Property<bool> _privateHasCharacter2Property = new Property<bool>();
        readonly Property<bool> _privateCharacter2SwitchableProperty = new Property<bool>();
        readonly Property<bool> _privateCanUseAllyProperty = new Property<bool>();
        readonly Property<string> _privateAllyTitleProperty = new Property<string>();
        readonly Property<string> _privateAllyMessageProperty = new Property<string>();
        readonly Property<ItemSlotContext> _privatePotion1Property = new Property<ItemSlotContext>();
        readonly Property<ItemSlotContext> _privatePotion2Property = new Property<ItemSlotContext>();
        readonly Property<ItemSlotContext> _privatePotion3Property = new Property<ItemSlotContext>();
        /// <summary>
        /// The constructor replaces this empty list with one holding the same three objects as
        /// Potion1, Potion2 and Potion3, in that order. The view model calls OnDestroy on each
        /// entry.
        /// </summary>
        public List<ItemSlotContext> Slots = new List<ItemSlotContext>();

        public MapLocationEnterDialogContext(MapLocationEnterDialogModel model)
        {
            // Model is set first because each ItemSlotContext below is built with it.
            Model = model;
            Potion1 = new ItemSlotContext(Model);
            Potion2 = new ItemSlotContext(Model);
            Potion3 = new ItemSlotContext(Model);
            // Slots is built after the three properties are set, so it refers to the same objects
            // that the potion properties return.
            Slots = new List<ItemSlotContext>(new[] {Potion1, Potion2, Potion3});
            // Slot N of the potion contexts gets the content slot of type POTION N, so list index
            // 0 maps to POTION1 and index 2 to POTION3.
            Content content = ContentManager.Instance.Content;
            Potion1.Slot = content.SlotWithType(Slot.Type.POTION1);
            Potion2.Slot = content.SlotWithType(Slot.Type.POTION2);
            Potion3.Slot = content.SlotWithType(Slot.Type.POTION3);
        }

        public Property<bool> VisibleProperty
        {
            get { return _privateVisibleProperty; }
        }

        public bool Visible
        {
            get { return VisibleProperty.GetValue(); }
            set { VisibleProperty.SetValue(value); }
        }

        public MapLocationContext Location
        {
            get { return LocationEzVariableContext.Value; }
            set { LocationEzVariableContext.Value = value; }
        }

        public Property<string> MainButtonLabelProperty
        {
            get { return _privateMainButtonLabelProperty; }
        }

        public string MainButtonLabel
        {
            get { return MainButtonLabelProperty.GetValue(); }
            set { MainButtonLabelProperty.SetValue(value); }
        }

        public CharacterContext Character1
        {
            get { return Character1EzVariableContext.Value; }
            set { Character1EzVariableContext.Value = value; }
        }

        public Property<bool> HasCharacter1Property
        {
            get { return _privateHasCharacter1Property; }
        }

        public bool HasCharacter1
        {
            get { return HasCharacter1Property.GetValue(); }
            set { HasCharacter1Property.SetValue(value); }
        }

        public Property<bool> Character1SwitchableProperty
        {
            get { return _privateCharacter1SwitchableProperty; }
        }

        public bool Character1Switchable
        {
            get { return Character1SwitchableProperty.GetValue(); }
            set { Character1SwitchableProperty.SetValue(value); }
        }

        public CharacterContext Character2
        {
            get { return Character2EzVariableContext.Value; }
            set { Character2EzVariableContext.Value = value; }
        }

        public Property<bool> HasCharacter2Property
        {
            get { return _privateHasCharacter2Property; }
        }

        public bool HasCharacter2
        {
            get { return HasCharacter2Property.GetValue(); }
            set { HasCharacter2Property.SetValue(value); }
        }

        public Property<bool> Character2SwitchableProperty
        {
            get { return _privateCharacter2SwitchableProperty; }
        }

        public bool Character2Switchable
        {
            get { return Character2SwitchableProperty.GetValue(); }
            set { Character2SwitchableProperty.SetValue(value); }
        }

        public Property<bool> CanUseAllyProperty
        {
            get { return _privateCanUseAllyProperty; }
        }

        public bool CanUseAlly
        {
            get { return CanUseAllyProperty.GetValue(); }
            set { CanUseAllyProperty.SetValue(value); }
        }

        public Property<string> AllyTitleProperty
        {
            get { return _privateAllyTitleProperty; }
        }

        public string AllyTitle
        {
            get { return AllyTitleProperty.GetValue(); }
            set { AllyTitleProperty.SetValue(value); }
        }

        public Property<string> AllyMessageProperty
        {
            get { return _privateAllyMessageProperty; }
        }

        public string AllyMessage
        {
            get { return AllyMessageProperty.GetValue(); }
            set { AllyMessageProperty.SetValue(value); }
        }

        public Property<ItemSlotContext> Potion1Property
        {
            get { return _privatePotion1Property; }
        }

        public ItemSlotContext Potion1
        {
            get { return Potion1Property.GetValue(); }
            set { Potion1Property.SetValue(value); }
        }

        public Property<ItemSlotContext> Potion2Property
        {
            get { return _privatePotion2Property; }
        }

        public ItemSlotContext Potion2
        {
            get { return Potion2Property.GetValue(); }
            set { Potion2Property.SetValue(value); }
        }

        public Property<ItemSlotContext> Potion3Property
        {
            get { return _privatePotion3Property; }
        }

        public ItemSlotContext Potion3
        {
            get { return Potion3Property.GetValue(); }
            set { Potion3Property.SetValue(value); }
        }

        public MapLocationEnterDialogModel Model { get; private set; }

        /// <summary>
        /// Both button handlers pass straight through to the model with no checks.
        /// </summary>
        public void CloseButtonPressed()
        {
            Model.CloseButtonPressed();
        }

        public void MainButtonPressed()
        {
            Model.MainButtonPressed();
        }

        /// <summary>
        /// Unlike the swipe handlers, this does not check Character1 for null. The `as` cast passes
        /// null to the model when Character is not a PlayerCharacter.
        /// </summary>
        public void SelectNextCharacter1()
        {
            Model.ChangeCharacter(Character1.Character as PlayerCharacter, 1);
        }

        /// <summary>
        /// This is the same as SelectNextCharacter1 but steps by -1.
        /// </summary>
        public void SelectPreviousCharacter1()
        {
            Model.ChangeCharacter(Character1.Character as PlayerCharacter, -1);
        }

        /// <summary>
        /// This does the same for the second character slot.
        /// </summary>
        public void SelectNextCharacter2()
        {
            Model.ChangeCharacter(Character2.Character as PlayerCharacter, 1);
        }

        public void SelectPreviousCharacter2()
        {
            Model.ChangeCharacter(Character2.Character as PlayerCharacter, -1);
        }

        /// <summary>
        /// Each press adds one more subscription. Two presses without a release make one swipe call
        /// OnSwipeCharacter1 twice, which changes the character by two steps.
        /// </summary>
        public void Character1Pressed() {
            SwipeInput.Instance.SwipeEvent += OnSwipeCharacter1;
        }
        
        /// <summary>
        /// This removes one subscription added by Character1Pressed. If no press came first, the
        /// call removes nothing.
        /// </summary>
        public void Character1Released() {
            SwipeInput.Instance.SwipeEvent -= OnSwipeCharacter1;
        }
        
        /// <summary>
        /// Character2 follows the same pairing rule as Character1: each press adds one handler, and
        /// each release removes one.
        /// </summary>
        public void Character2Pressed() {
            SwipeInput.Instance.SwipeEvent += OnSwipeCharacter2;
        }
        
        public void Character2Released() {
            SwipeInput.Instance.SwipeEvent -= OnSwipeCharacter2;
        }
        
        public void SelectAlly()
        {
            Model.SelectAlly();
        }

        public void Back()
        {
            Model.Back();
        }

        /// <summary>
        /// A Right swipe gives a step of +1. Any other direction, including up or down, gives -1.
        /// The swipe is ignored while Character1 is null.
        /// </summary>
        void OnSwipeCharacter1(SwipeDirection direction, Vector2 position) {
            if(Character1 != null) {
                Model.ChangeCharacter(Character1.Character as PlayerCharacter, direction == SwipeDirection.Right ? 1 : -1);
            }
        }

        /// <summary>
        /// This mirrors OnSwipeCharacter1 for the second character slot.
        /// </summary>
        void OnSwipeCharacter2(SwipeDirection direction, Vector2 position) {
            if(Character2 != null) {
                Model.ChangeCharacter(Character2.Character as PlayerCharacter, direction == SwipeDirection.Right ? 1 : -1);
            }
        }
    }
}
