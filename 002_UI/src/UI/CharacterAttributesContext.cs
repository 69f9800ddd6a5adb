/*
 * Builds one CharacterAttributeContext for each of seventeen attribute types and exposes each one
 * as its own bindable property. It also exposes them in grouped collections: the full List,
 * Primary, and strength, intelligence, dexterity and affinity children. The constructor places
 * Damage into one child group depending on the character's ClassId, then populates every context
 * from the character. SetHighlightedItem forwards an item to every context so each can show that
 * item's effect on its attribute.
 */
using System.Collections.Generic;
using EZData;
using Service;
using UnityEngine;

namespace UI
{
	public class CharacterAttributesContext : Context
	{
		/// <summary>
		/// Plain list of all seventeen contexts in constructor order. It feeds List, and
		/// SetHighlightedItem loops over it.
		/// </summary>
		private List<CharacterAttributeContext> _attributes;

		/// <summary>
		/// One observable property per attribute, so bindings can reach each context by name.
		/// </summary>
		private readonly Property<CharacterAttributeContext> _privateStrengthProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateDexterityProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateIntelligenceProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateArmorProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateDefenseProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateHitPointsProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateRegenerationProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateDamageProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateDodgeProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateCriticalProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateSpellDodgeProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateSpellCriticalProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateFireAffinityProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateWaterAffinityProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateNatureAffinityProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateMetalAffinityProperty = new Property<CharacterAttributeContext>();
		private readonly Property<CharacterAttributeContext> _privateLightAffinityProperty = new Property<CharacterAttributeContext>();
		/// <summary>
		/// Bindable collections filled once in the constructor through Set. One context can sit in
		/// several of them; for example, HitPoints is in both Primary and StrengthChildren.
		/// </summary>
		private readonly Collection<CharacterAttributeContext> _privateList = new Collection<CharacterAttributeContext> (false);
		private readonly Collection<CharacterAttributeContext> _privateStrengthChildren = new Collection<CharacterAttributeContext> (false);
		private readonly Collection<CharacterAttributeContext> _privateIntelligenceChildren = new Collection<CharacterAttributeContext> (false);
		private readonly Collection<CharacterAttributeContext> _privateDexterityChildren = new Collection<CharacterAttributeContext> (false);
		private readonly Collection<CharacterAttributeContext> _privateAffinityChildren = new Collection<CharacterAttributeContext> (false);
		private readonly Collection<CharacterAttributeContext> _privatePrimary = new Collection<CharacterAttributeContext> (false);

		/// <summary>
		/// Needs a non-null character: its ClassId is read here, and its Attributes are read by
		/// each Populate call.
		/// </summary>
		public CharacterAttributesContext(Service.Character character)
	    {
		    // Each context receives the attribute definition it will later look up in the
		    // character.
		    Strength = new CharacterAttributeContext (Attribute.Strength);
		    Dexterity = new CharacterAttributeContext (Attribute.Dexterity);
			Intelligence = new CharacterAttributeContext (Attribute.Intelligence);
			Armor = new CharacterAttributeContext (Attribute.Armor);
			Defense = new CharacterAttributeContext (Attribute.Defense);
			HitPoints = new CharacterAttributeContext (Attribute.HitPoints);
			Regeneration = new CharacterAttributeContext (Attribute.Regeneration);
			Damage = new CharacterAttributeContext (Attribute.Damage);
			Dodge = new CharacterAttributeContext (Attribute.Dodge);
			Critical = new CharacterAttributeContext (Attribute.Critical);
			SpellDodge = new CharacterAttributeContext (Attribute.SpellDodge);
			SpellCritical = new CharacterAttributeContext (Attribute.SpellCritical);
			FireAffinity = new CharacterAttributeContext (Attribute.FireAffinity);
			WaterAffinity = new CharacterAttributeContext (Attribute.WaterAffinity);
			NatureAffinity = new CharacterAttributeContext (Attribute.NatureAffinity);
			MetalAffinity = new CharacterAttributeContext (Attribute.MetalAffinity);
			LightAffinity = new CharacterAttributeContext (Attribute.LightAffinity);
			// The order of this list is the order List receives.
			_attributes = new List<CharacterAttributeContext>()
			{
				Strength,
				Dexterity,
				Intelligence,
				Armor,
				Defense,
				HitPoints,
				Regeneration,
				Damage,
				Dodge,
				Critical,
				SpellDodge,
				SpellCritical,
				FireAffinity,
				WaterAffinity,
				NatureAffinity,
				MetalAffinity,
				LightAffinity
			};
			List.Set(_attributes);
			// Damage and HitPoints here are the same objects used in the child groups, so one
			// context backs several views.
			var primary = new List<CharacterAttributeContext>()
			{
				Strength,
				Dexterity,
				Intelligence,
				Damage,
				HitPoints
			};
			var strengthChildren = new List<CharacterAttributeContext>()
			{
				HitPoints,
				Regeneration
			};
			// This spell group is what feeds IntelligenceChildren.
			var spellChildren = new List<CharacterAttributeContext>()
			{
				SpellCritical,
				SpellDodge
			};
			var dexterityChildren = new List<CharacterAttributeContext>()
			{
				Armor,
				Defense,
				Critical,
				Dodge
			};
			var affinityChildren = new List<CharacterAttributeContext>()
			{
				FireAffinity,
				WaterAffinity,
				NatureAffinity,
				MetalAffinity,
				LightAffinity
			};
			// Damage joins exactly one child group by class. ClassId 1 adds it to the strength
			// group, 2 to the spell group and 3 to the dexterity group. Any other ClassId leaves
			// it only in List and Primary.
			switch (character.ClassId)
			{
				case 1:
					strengthChildren.Add(Damage);
					break;
				case 2:
					spellChildren.Add(Damage);
					break;
				case 3:
					dexterityChildren.Add(Damage);
					break;
			}
			// Group membership is set only here; nothing else in this class changes it.
			Primary.Set(primary);
			StrengthChildren.Set(strengthChildren);
			IntelligenceChildren.Set(spellChildren);
			DexterityChildren.Set(dexterityChildren);
			AffinityChildren.Set(affinityChildren);
			// A context whose type the character lacks keeps its constructor defaults.
			foreach (var attribute in _attributes)
			{
				attribute.Populate(character);
			}
		}

		/// <summary>
		/// The per-attribute properties below are assigned in the constructor. Assigning one later
		/// would not update _attributes or the groups, which still hold the original context.
		/// </summary>
		public Property<CharacterAttributeContext> StrengthProperty {
			get {
				return this._privateStrengthProperty;
			}
		}
		
		public CharacterAttributeContext Strength {
			get {
				return this.StrengthProperty.GetValue ();
			}
			set {
				this.StrengthProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> DexterityProperty {
			get {
				return this._privateDexterityProperty;
			}
		}
		
		public CharacterAttributeContext Dexterity {
			get {
				return this.DexterityProperty.GetValue ();
			}
			set {
				this.DexterityProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> IntelligenceProperty {
			get {
				return this._privateIntelligenceProperty;
			}
		}
		
		public CharacterAttributeContext Intelligence {
			get {
				return this.IntelligenceProperty.GetValue ();
			}
			set {
				this.IntelligenceProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> ArmorProperty {
			get {
				return this._privateArmorProperty;
			}
		}
		
		public CharacterAttributeContext Armor {
			get {
				return this.ArmorProperty.GetValue ();
			}
			set {
				this.ArmorProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> DefenseProperty {
			get {
				return this._privateDefenseProperty;
			}
		}
		
		public CharacterAttributeContext Defense {
			get {
				return this.DefenseProperty.GetValue ();
			}
			set {
				this.DefenseProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> HitPointsProperty {
			get {
				return this._privateHitPointsProperty;
			}
		}
		
		public CharacterAttributeContext HitPoints {
			get {
				return this.HitPointsProperty.GetValue ();
			}
			set {
				this.HitPointsProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> RegenerationProperty {
			get {
				return this._privateRegenerationProperty;
			}
		}
		
		public CharacterAttributeContext Regeneration {
			get {
				return this.RegenerationProperty.GetValue ();
			}
			set {
				this.RegenerationProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> DamageProperty {
			get {
				return this._privateDamageProperty;
			}
		}
		
		/// <summary>
		/// Damage is the only context whose group membership depends on ClassId.
		/// </summary>
		public CharacterAttributeContext Damage {
			get {
				return this.DamageProperty.GetValue ();
			}
			set {
				this.DamageProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> DodgeProperty {
			get {
				return this._privateDodgeProperty;
			}
		}
		
		public CharacterAttributeContext Dodge {
			get {
				return this.DodgeProperty.GetValue ();
			}
			set {
				this.DodgeProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> CriticalProperty {
			get {
				return this._privateCriticalProperty;
			}
		}
		
		public CharacterAttributeContext Critical {
			get {
				return this.CriticalProperty.GetValue ();
			}
			set {
				this.CriticalProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> SpellDodgeProperty {
			get {
				return this._privateSpellDodgeProperty;
			}
		}
		
		public CharacterAttributeContext SpellDodge {
			get {
				return this.SpellDodgeProperty.GetValue ();
			}
			set {
				this.SpellDodgeProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> SpellCriticalProperty {
			get {
				return this._privateSpellCriticalProperty;
			}
		}
		
		public CharacterAttributeContext SpellCritical {
			get {
				return this.SpellCriticalProperty.GetValue ();
			}
			set {
				this.SpellCriticalProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> FireAffinityProperty {
			get {
				return this._privateFireAffinityProperty;
			}
		}
		
		/// <summary>
		/// The five affinity contexts make up AffinityChildren in this order.
		/// </summary>
		public CharacterAttributeContext FireAffinity {
			get {
				return this.FireAffinityProperty.GetValue ();
			}
			set {
				this.FireAffinityProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> WaterAffinityProperty {
			get {
				return this._privateWaterAffinityProperty;
			}
		}
		
		public CharacterAttributeContext WaterAffinity {
			get {
				return this.WaterAffinityProperty.GetValue ();
			}
			set {
				this.WaterAffinityProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> NatureAffinityProperty {
			get {
				return this._privateNatureAffinityProperty;
			}
		}
		
		public CharacterAttributeContext NatureAffinity {
			get {
				return this.NatureAffinityProperty.GetValue ();
			}
			set {
				this.NatureAffinityProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> MetalAffinityProperty {
			get {
				return this._privateMetalAffinityProperty;
			}
		}
		
		public CharacterAttributeContext MetalAffinity {
			get {
				return this.MetalAffinityProperty.GetValue ();
			}
			set {
				this.MetalAffinityProperty.SetValue (value);
			}
		}
		
		public Property<CharacterAttributeContext> LightAffinityProperty {
			get {
				return this._privateLightAffinityProperty;
			}
		}
		
		public CharacterAttributeContext LightAffinity {
			get {
				return this.LightAffinityProperty.GetValue ();
			}
			set {
				this.LightAffinityProperty.SetValue (value);
			}
		}
		
		/// <summary>
		/// All seventeen contexts, in constructor order.
		/// </summary>
		public Collection<CharacterAttributeContext> List {
			get {
				return this._privateList;
			}
		}
		
		/// <summary>
		/// HitPoints and Regeneration, plus Damage when ClassId is 1.
		/// </summary>
		public Collection<CharacterAttributeContext> StrengthChildren {
			get {
				return this._privateStrengthChildren;
			}
		}
		
		/// <summary>
		/// SpellCritical and SpellDodge, plus Damage when ClassId is 2.
		/// </summary>
		public Collection<CharacterAttributeContext> IntelligenceChildren {
			get {
				return this._privateIntelligenceChildren;
			}
		}
		
		/// <summary>
		/// Armor, Defense, Critical and Dodge, plus Damage when ClassId is 3.
		/// </summary>
		public Collection<CharacterAttributeContext> DexterityChildren {
			get {
				return this._privateDexterityChildren;
			}
		}
		
		public Collection<CharacterAttributeContext> AffinityChildren {
			get {
				return this._privateAffinityChildren;
			}
		}
		
		/// <summary>
		/// Strength, Dexterity, Intelligence, Damage and HitPoints, whatever the class.
		/// </summary>
		public Collection<CharacterAttributeContext> Primary {
			get {
				return this._privatePrimary;
			}
		}

		/// <summary>
		/// Passing null clears the highlight on every populated context; contexts never populated
		/// ignore the call.
		/// </summary>
		public void SetHighlightedItem(Item item)
		{
			foreach (var context in _attributes)
			{
				context.SetHighlightedItem(item);
			}
		}
	}
}
