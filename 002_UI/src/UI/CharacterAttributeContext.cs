/*
 * Exposes one character attribute to the UI as bindable properties: names, type, formatted value,
 * delta, delta sign, highlight flag and sprite. The constructor fills the names and sprite from an
 * attribute definition. Populate then looks up that definition's type in a character and writes
 * the character's formatted value. SetHighlightedItem compares against an item's attribute of the
 * same type and fills the delta fields.
 */
using System;
using EZData;
using Service;

namespace UI
{
	public class CharacterAttributeContext : Context
	{
		/// <summary>
		/// Set by Populate from the character's attribute map. It stays null until Populate finds a
		/// matching type, and SetHighlightedItem does nothing while it is null.
		/// </summary>
		public Service.CharacterAttribute Attribute;

		/// <summary>
		/// Definition given to the constructor; its Type is the key used to find this attribute in
		/// a character.
		/// </summary>
		private Service.Attribute _attribute;

		private readonly Property<string> _privateNameProperty = new Property<string>();
		private readonly Property<string> _privateShortNameProperty = new Property<string>();
		private readonly Property<int> _privateTypeProperty = new Property<int>();
		private readonly Property<string> _privateValueProperty = new Property<string>();
		private readonly Property<string> _privateDeltaProperty = new Property<string>();
		private readonly Property<string> _privateValueAndDeltaProperty = new Property<string>();
		private readonly Property<int> _privateDeltaSignProperty = new Property<int>();
		private readonly Property<bool> _privateIsPercentageProperty = new Property<bool>();
		private readonly Property<bool> _privateHighlightedProperty = new Property<bool>();
		private readonly Property<string> _privateSpriteProperty = new Property<string>();

		public CharacterAttributeContext (Service.Attribute attribute)
		{
			_attribute = attribute;
			Type = (int)attribute.Type;
			Name = Localize.AttributeFormatName(Attribute, attribute.Name, 0);
			ShortName = Localize.AttributeFormatName(Attribute, attribute.ShortName, 0);
			// The sprite name comes from the same lookup that item attribute views use.
			Sprite = ItemAttributeContext.GetSpriteName(attribute.Type);
        }
		
		public Property<string> NameProperty {
			get {
				return this._privateNameProperty;
			}
		}
		
		public string Name {
			get {
				return this.NameProperty.GetValue ();
			}
			set {
				this.NameProperty.SetValue (value);
			}
		}
		
		public Property<string> ShortNameProperty {
			get {
				return this._privateShortNameProperty;
			}
		}
		
		public string ShortName {
			get {
				return this.ShortNameProperty.GetValue ();
			}
			set {
				this.ShortNameProperty.SetValue (value);
			}
		}

		public Property<int> TypeProperty
		{
			get
			{
				return _privateTypeProperty;
			}
		}

		public int Type
		{
			get { return TypeProperty.GetValue(); }
			set { TypeProperty.SetValue(value); }
		}

		public Property<string> ValueProperty {
			get {
				return this._privateValueProperty;
			}
		}
		
		public string Value {
			get {
				return this.ValueProperty.GetValue ();
			}
			set {
				this.ValueProperty.SetValue (value);
			}
		}
		
		public Property<string> DeltaProperty {
			get {
				return this._privateDeltaProperty;
			}
		}
		
		public string Delta {
			get {
				return this.DeltaProperty.GetValue ();
			}
			set {
				this.DeltaProperty.SetValue (value);
			}
		}
		
		public Property<string> ValueAndDeltaProperty {
			get {
				return this._privateValueAndDeltaProperty;
			}
		}
		
		public string ValueAndDelta {
			get {
				return this.ValueAndDeltaProperty.GetValue ();
			}
			set {
				this.ValueAndDeltaProperty.SetValue (value);
			}
		}
		
		public Property<int> DeltaSignProperty {
			get {
				return this._privateDeltaSignProperty;
			}
		}
		
		public int DeltaSign {
			get {
				return this.DeltaSignProperty.GetValue ();
			}
			set {
				this.DeltaSignProperty.SetValue (value);
			}
		}
		
		public Property<bool> IsPercentageProperty {
			get {
				return this._privateIsPercentageProperty;
			}
		}
		
		public bool IsPercentage {
			get {
				return this.IsPercentageProperty.GetValue ();
			}
			set {
				this.IsPercentageProperty.SetValue (value);
			}
		}
		
		public Property<bool> HighlightedProperty {
			get {
				return this._privateHighlightedProperty;
			}
		}
		
		public bool Highlighted {
			get {
				return this.HighlightedProperty.GetValue ();
			}
			set {
				this.HighlightedProperty.SetValue (value);
			}
		}
		
		public Property<string> SpriteProperty {
			get {
				return this._privateSpriteProperty;
			}
		}
		
		public string Sprite {
			get {
				return this.SpriteProperty.GetValue ();
			}
			set {
				this.SpriteProperty.SetValue (value);
			}
		}

		public void Populate(Service.Character character)
		{
			// A character without this attribute type leaves every property as the constructor set
			// it.
			if (!character.Attributes.ContainsKey(_attribute.Type))
			{
				return;
			}
			Attribute = character.Attributes[_attribute.Type];
			// The highlight state from an earlier SetHighlightedItem call is passed to the
			// formatters as 1 or 0.
			var h = Highlighted ? 1 : 0;
			Name = Localize.AttributeFormatName(Attribute, Attribute.Name, h);
			ShortName = Localize.AttributeFormatName(Attribute, Attribute.ShortName, h);
			Value = Localize.AttributeFormatValue(Attribute, Attribute.Value, h);
			// Populate clears any delta, so the combined text is just the value and the sign is
			// neutral.
			ValueAndDelta = Value;
			Delta = string.Empty;
			DeltaSign = 0;
		}

		public void SetHighlightedItem(Item item)
		{
			if (Attribute == null) return;
			ItemAttribute itemAttribute = null;
			// A null item, or an item without an attribute list, counts as no match and clears the
			// highlight.
			if (null != item && null != item.Attributes)
			{
				// List.Find returns the first item attribute with the same Type, or null when none
				// matches.
				itemAttribute = item.Attributes.Find(delegate(Service.ItemAttribute attribute)
				{
					return attribute.Type == Attribute.Type;
				});
			}
			Highlighted = !(null == itemAttribute);
			// Uses the item's value for this type, or 0 when nothing matched. For example, an item
			// giving 5 yields DeltaSign 1, and ValueAndDelta becomes Value, a space, then Delta.
			var value = null != itemAttribute ? itemAttribute.Value : 0;
			Name = Localize.AttributeFormatName(Attribute, Attribute.Name, value);
			ShortName = Localize.AttributeFormatName(Attribute, Attribute.ShortName, value);
			Value = Localize.AttributeFormatValue(Attribute, Attribute.Value, value);
			Delta = Localize.AttributeFormatDelta(Attribute, value, value);
			ValueAndDelta = Highlighted ? Value + " " + Delta : Value;
			// Math.Sign gives -1, 0 or 1, so a view can tell a gain from a loss without parsing
			// the delta text.
			DeltaSign = Math.Sign(value);
        }
	}
}
