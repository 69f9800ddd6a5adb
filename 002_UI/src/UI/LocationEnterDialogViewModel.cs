/*
 * Holds the bindable state of the location-enter dialog and relays its button, swipe and selection
 * input to LocationEnterDialogModel. The context's constructor creates three potion slot contexts
 * bound to the model, collects them in Slots, and gives each the content slot for health, ability
 * or ability-cooldown potions. Pressing a character subscribes a swipe handler to SwipeInput until
 * release. A swipe or a next/previous button then asks the model to change that character by one
 * step. LocationEnterDialogViewModel builds the context in Awake, hands it to the NGUI view,
 * registers itself on the model, and on destroy calls OnDestroy on every slot in Slots.
 */
#pragma warning disable 1591

using EZData;
using UI;
using UnityEngine;

namespace UI {
	public partial class LocationEnterDialogContext : Context {
		// Visible
		private readonly Property<bool> _privateVisibleProperty = new Property<bool>();

		/// <summary>
		/// The Property object itself is exposed so the view can bind to it; Visible below only
		/// reads and writes the value it holds, and the same pairing repeats for each simple field
		/// in this class.
		/// </summary>
		public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } }

		public bool Visible {
			get {
				return VisibleProperty.GetValue();
			}
			set {
				VisibleProperty.SetValue(value);
			}
		}

		// Location
		public readonly VariableContext<MapLocationContext> LocationEzVariableContext = new VariableContext<MapLocationContext>(null);

		/// <summary>
		/// Location is kept in a VariableContext rather than a Property, created with null, so it
		/// holds no location until one is assigned.
		/// </summary>
		public MapLocationContext Location {
			get {
				return LocationEzVariableContext.Value;
			}
			set {
				LocationEzVariableContext.Value = value;
			}
		}

		// MainButtonLabel
		private readonly Property<string> _privateMainButtonLabelProperty = new Property<string>();

		public Property<string> MainButtonLabelProperty { get { return _privateMainButtonLabelProperty; } }

		public string MainButtonLabel {
			get {
				return MainButtonLabelProperty.GetValue();
			}
			set {
				MainButtonLabelProperty.SetValue(value);
			}
		}

		// IsPvP
		private readonly Property<bool> _privateIsPvPProperty = new Property<bool>();

		public Property<bool> IsPvPProperty { get { return _privateIsPvPProperty; } }

		public bool IsPvP {
			get {
				return IsPvPProperty.GetValue();
			}
			set {
				IsPvPProperty.SetValue(value);
			}
		}

		// Player1
		public readonly VariableContext<AllyContext> Player1EzVariableContext = new VariableContext<AllyContext>(null);

		/// <summary>
		/// Both player slots start as null VariableContexts; whether a second player exists is
		/// tracked separately by HasPlayer2.
		/// </summary>
		public AllyContext Player1 {
			get {
				return Player1EzVariableContext.Value;
			}
			set {
				Player1EzVariableContext.Value = value;
			}
		}

		// Player2
		public readonly VariableContext<AllyContext> Player2EzVariableContext = new VariableContext<AllyContext>(null);

		public AllyContext Player2 {
			get {
				return Player2EzVariableContext.Value;
			}
			set {
				Player2EzVariableContext.Value = value;
			}
		}

		// HasPlayer2
		private readonly Property<bool> _privateHasPlayer2Property = new Property<bool>();

		public Property<bool> HasPlayer2Property { get { return _privateHasPlayer2Property; } }

		/// <summary>
		/// HasPlayer2 is not computed from Player2, so it changes only when assigned directly.
		/// </summary>
		public bool HasPlayer2 {
			get {
				return HasPlayer2Property.GetValue();
			}
			set {
				HasPlayer2Property.SetValue(value);
			}
		}

		// Character1
		public readonly VariableContext<CharacterContext> Character1EzVariableContext = new VariableContext<CharacterContext>(null);

		public CharacterContext Character1 {
			get {
				return Character1EzVariableContext.Value;
			}
			set {
				Character1EzVariableContext.Value = value;
			}
		}

		// HasCharacter1
		private readonly Property<bool> _privateHasCharacter1Property = new Property<bool>();

		public Property<bool> HasCharacter1Property { get { return _privateHasCharacter1Property; } }

		/// <summary>
		/// Like HasPlayer2, this flag is stored on its own and is not derived from Character1.
		/// </summary>
		public bool HasCharacter1 {
			get {
				return HasCharacter1Property.GetValue();
			}
			set {
				HasCharacter1Property.SetValue(value);
			}
		}

		// Character1Switchable
		private readonly Property<bool> _privateCharacter1SwitchableProperty = new Property<bool>();

		public Property<bool> Character1SwitchableProperty { get { return _privateCharacter1SwitchableProperty; } }

		/// <summary>
		/// A plain flag; nothing in this class reads it, and the next/previous and swipe handlers
		/// for Character1 run whatever its value.
		/// </summary>
		public bool Character1Switchable {
			get {
				return Character1SwitchableProperty.GetValue();
			}
			set {
				Character1SwitchableProperty.SetValue(value);
			}
		}

		// Character2
		public readonly VariableContext<CharacterContext> Character2EzVariableContext = new VariableContext<CharacterContext>(null);

		public CharacterContext Character2 {
			get {
				return Character2EzVariableContext.Value;
			}
			set {
				Character2EzVariableContext.Value = value;
			}
		}

		// HasCharacter2
		private readonly Property<bool> _privateHasCharacter2Property = new Property<bool>();

		public Property<bool> HasCharacter2Property { get { return _privateHasCharacter2Property; } }

		public bool HasCharacter2 {
			get {
				return HasCharacter2Property.GetValue();
			}
			set {
				HasCharacter2Property.SetValue(value);
			}
		}

		// Character2Switchable
		private readonly Property<bool> _privateCharacter2SwitchableProperty = new Property<bool>();

		public Property<bool> Character2SwitchableProperty { get { return _privateCharacter2SwitchableProperty; } }

		public bool Character2Switchable {
			get {
				return Character2SwitchableProperty.GetValue();
			}
			set {
				Character2SwitchableProperty.SetValue(value);
			}
		}

		// CanUseAlly
		private readonly Property<bool> _privateCanUseAllyProperty = new Property<bool>();

		public Property<bool> CanUseAllyProperty { get { return _privateCanUseAllyProperty; } }

		/// <summary>
		/// CanUseAlly and CanUsePotions are plain flags, with their title and message texts below;
		/// this class does not set them itself.
		/// </summary>
		public bool CanUseAlly {
			get {
				return CanUseAllyProperty.GetValue();
			}
			set {
				CanUseAllyProperty.SetValue(value);
			}
		}

		// CanUsePotions
		private readonly Property<bool> _privateCanUsePotionsProperty = new Property<bool>();

		public Property<bool> CanUsePotionsProperty { get { return _privateCanUsePotionsProperty; } }

		public bool CanUsePotions {
			get {
				return CanUsePotionsProperty.GetValue();
			}
			set {
				CanUsePotionsProperty.SetValue(value);
			}
		}

		// AllyTitle
		private readonly Property<string> _privateAllyTitleProperty = new Property<string>();

		public Property<string> AllyTitleProperty { get { return _privateAllyTitleProperty; } }

		public string AllyTitle {
			get {
				return AllyTitleProperty.GetValue();
			}
			set {
				AllyTitleProperty.SetValue(value);
			}
		}

		// AllyMessage
		private readonly Property<string> _privateAllyMessageProperty = new Property<string>();

		public Property<string> AllyMessageProperty { get { return _privateAllyMessageProperty; } }

		public string AllyMessage {
			get {
				return AllyMessageProperty.GetValue();
			}
			set {
				AllyMessageProperty.SetValue(value);
			}
		}

		// PotionsTitle
		private readonly Property<string> _privatePotionsTitleProperty = new Property<string>();

		public Property<string> PotionsTitleProperty { get { return _privatePotionsTitleProperty; } }

		public string PotionsTitle {
			get {
				return PotionsTitleProperty.GetValue();
			}
			set {
				PotionsTitleProperty.SetValue(value);
			}
		}

		// PotionsMessage
		private readonly Property<string> _privatePotionsMessageProperty = new Property<string>();

		public Property<string> PotionsMessageProperty { get { return _privatePotionsMessageProperty; } }

		public string PotionsMessage {
			get {
				return PotionsMessageProperty.GetValue();
			}
			set {
				PotionsMessageProperty.SetValue(value);
			}
		}

		// ShowCharacters
		private readonly Property<bool> _privateShowCharactersProperty = new Property<bool>();

		public Property<bool> ShowCharactersProperty { get { return _privateShowCharactersProperty; } }

		public bool ShowCharacters {
			get {
				return ShowCharactersProperty.GetValue();
			}
			set {
				ShowCharactersProperty.SetValue(value);
			}
		}

		// Potion1
		private readonly Property<ItemSlotContext> _privatePotion1Property = new Property<ItemSlotContext>();

		public Property<ItemSlotContext> Potion1Property { get { return _privatePotion1Property; } }

		/// <summary>
		/// Potion1 to Potion3 start empty, and the constructor replaces each with a new
		/// ItemSlotContext.
		/// </summary>
		public ItemSlotContext Potion1 {
			get {
				return Potion1Property.GetValue();
			}
			set {
				Potion1Property.SetValue(value);
			}
		}

		// Potion2
		private readonly Property<ItemSlotContext> _privatePotion2Property = new Property<ItemSlotContext>();

		public Property<ItemSlotContext> Potion2Property { get { return _privatePotion2Property; } }

		public ItemSlotContext Potion2 {
			get {
				return Potion2Property.GetValue();
			}
			set {
				Potion2Property.SetValue(value);
			}
		}

		// Potion3
		private readonly Property<ItemSlotContext> _privatePotion3Property = new Property<ItemSlotContext>();

		public Property<ItemSlotContext> Potion3Property { get { return _privatePotion3Property; } }

		public ItemSlotContext Potion3 {
			get {
				return Potion3Property.GetValue();
			}
			set {
				Potion3Property.SetValue(value);
			}
		}

		/// <summary>
		/// The constructor replaces the list made here with one holding Potion1, Potion2 and
		/// Potion3 in that order; the view model's OnDestroy walks it to reach each slot.
		/// </summary>
		public System.Collections.Generic.List<ItemSlotContext> Slots = new System.Collections.Generic.List<ItemSlotContext>();
	}
}

#pragma warning restore 1591

namespace UI {
	public partial class LocationEnterDialogContext {
		/// <summary>
		/// Model is assigned first because each ItemSlotContext below is built from it.
		/// </summary>
		public LocationEnterDialogContext(LocationEnterDialogModel model) {
			Model = model;
			Potion1 = new ItemSlotContext(Model);
			Potion2 = new ItemSlotContext(Model);
			Potion3 = new ItemSlotContext(Model);

			// Built after the three slots exist, so the list holds those same instances rather
			// than empty entries.
			Slots = new System.Collections.Generic.List<ItemSlotContext>(new ItemSlotContext[] { Potion1, Potion2, Potion3 });

			// Content comes from the ContentManager singleton, which must be available when this
			// context is created.
			Service.Content content = PersistentSingleton<Service.ContentManager>.Instance.Content;

			// Each potion slot is paired with the content slot of one type: Potion1 health,
			// Potion2 ability, Potion3 ability cooldown.
			Potion1.Slot = content.SlotWithType(Proto.Slot.Type.HEALTH_POTION);
			Potion2.Slot = content.SlotWithType(Proto.Slot.Type.ABILITY_POTION);
			Potion3.Slot = content.SlotWithType(Proto.Slot.Type.ABILITY_COOLDOWN_POTION);
		}

		public LocationEnterDialogModel Model { get; private set; }

		public void CloseButtonPressed() {
			Model.CloseButtonPressed();
		}

		public void MainButtonPressed() {
			Model.MainButtonPressed();
		}

		/// <summary>
		/// Passes Character1's character cast with as, which yields null if it is not a
		/// PlayerCharacter, and a step of +1; unlike the swipe handler, this does not check
		/// Character1 for null, so Character1 must be set before it runs.
		/// </summary>
		public void SelectNextCharacter1() {
			Model.ChangeCharacter(Character1.Character as Service.PlayerCharacter, 1);
		}

		/// <summary>
		/// Same as the next button, but with a step of -1.
		/// </summary>
		public void SelectPreviousCharacter1() {
			Model.ChangeCharacter(Character1.Character as Service.PlayerCharacter, -1);
		}

		public void SelectNextCharacter2() {
			Model.ChangeCharacter(Character2.Character as Service.PlayerCharacter, 1);
		}

		public void SelectPreviousCharacter2() {
			Model.ChangeCharacter(Character2.Character as Service.PlayerCharacter, -1);
		}

		/// <summary>
		/// Subscribes the Character1 swipe handler while the character is held; each press adds one
		/// subscription, so two presses without a release make one swipe call ChangeCharacter
		/// twice.
		/// </summary>
		public void Character1Pressed() {
			SwipeInput.Instance.SwipeEvent += OnSwipeCharacter1;
		}

		/// <summary>
		/// Removes one subscription; if none is present, removal from a C# event does nothing.
		/// </summary>
		public void Character1Released() {
			SwipeInput.Instance.SwipeEvent -= OnSwipeCharacter1;
		}

		/// <summary>
		/// Same press-and-release pairing as Character1, for the second character's swipe handler.
		/// </summary>
		public void Character2Pressed() {
			SwipeInput.Instance.SwipeEvent += OnSwipeCharacter2;
		}

		public void Character2Released() {
			SwipeInput.Instance.SwipeEvent -= OnSwipeCharacter2;
		}

		public void SelectAlly() {
			Model.SelectAlly();
		}

		public void Back() {
			Model.Back();
		}

		/// <summary>
		/// Right maps to a step of +1 and every other direction to -1, so a Left swipe gives
		/// ChangeCharacter(character, -1); the position is ignored, and nothing happens if
		/// Character1 is null.
		/// </summary>
		void OnSwipeCharacter1(SwipeDirection direction, Vector2 position) {
			if (Character1 != null) {
				Model.ChangeCharacter((Character1.Character as Service.PlayerCharacter), (direction == SwipeDirection.Right) ? 1 : -1);
			}
		}

		/// <summary>
		/// Mirrors OnSwipeCharacter1 for Character2.
		/// </summary>
		void OnSwipeCharacter2(SwipeDirection direction, Vector2 position) {
			if (Character2 != null) {
				Model.ChangeCharacter((Character2.Character as Service.PlayerCharacter), (direction == SwipeDirection.Right) ? 1 : -1);
			}
		}
	}

	/// <summary>
	/// Model and View are public fields set on the component, and both must be assigned before
	/// Awake, which dereferences them.
	/// </summary>
	public class LocationEnterDialogViewModel : MonoBehaviour {
		public UI.LocationEnterDialogModel Model;
		public NguiRootContext View;

		public LocationEnterDialogContext Context { get; protected set; }

		/// <summary>
		/// The context must exist before the view receives it; the model is linked last, after
		/// which it can reach the context through ViewModel.
		/// </summary>
		void Awake () {
			CreateContext();

			View.SetContext(Context);

			Model.ViewModel = this;
		}

		/// <summary>
		/// Slots is the only list of potion contexts kept here, so this is where each of them gets
		/// its OnDestroy call when the dialog object goes away.
		/// </summary>
		void OnDestroy () {
			Context.Slots.ForEach(slot => slot.OnDestroy());
		}

		/// <summary>
		/// Virtual so a subclass can build a different context; Awake calls it before anything uses
		/// Context.
		/// </summary>
		protected virtual void CreateContext () {
			Context = new LocationEnterDialogContext(Model);
		}
	}
}
