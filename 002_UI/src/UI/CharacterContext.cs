/*
 * Builds a bindable summary of one character for the UI: class, level, names, class sprite, rating
 * and a nested CharacterAttributesContext. For a Service.PlayerCharacter, the level and last name
 * come from its Player record, and the name is a localized format combining both names. Other
 * characters use their own fields instead.
 */
using EZData;
using Proto;
using Service;
using UI;

namespace UI
{
	public class CharacterContext : Context
	{
		private readonly Property<Service.Character> _privateCharacterProperty = new Property<Service.Character>();
		private readonly Property<Proto.CharacterClass> _privateClassProperty = new Property<Proto.CharacterClass>();
		private readonly Property<string> _privateNameProperty = new Property<string>();
		private readonly Property<string> _privateFirstNameProperty = new Property<string>();
		private readonly Property<string> _privateLastNameProperty = new Property<string>();
		private readonly Property<int> _privateLevelProperty = new Property<int>();
		private readonly Property<string> _privateClassNameProperty = new Property<string>();
		private readonly Property<string> _privateLevelAndClassProperty = new Property<string>();
		private readonly Property<float> _privateLevelProgressProperty = new Property<float>();
		private readonly Property<CharacterAttributesContext> _privateAttributesProperty = new Property<CharacterAttributesContext>();
		private readonly Property<string> _privateClassSpriteProperty = new Property<string>();
		private readonly Property<int> _privateRatingProperty = new Property<int>();

		/// <summary>
		/// Every property is copied once here. Nothing in this class listens to the character, so
		/// later changes to it need a new context.
		/// </summary>
		public CharacterContext(Service.Character character)
		{
		    // This is null for characters that are not PlayerCharacter, and each later player
		    // branch checks it.
		    var player = character as Service.PlayerCharacter;

		    Character = character;
			Class = character.Class;
			// A player's level comes from player.Player.level rather than character.Level.
			Level = player != null ? player.Player.level : character.Level;
			// The sprite uses the character's data classId, while Class comes from
			// character.Class.
			ClassSprite = Sprites.GetCharacterClassSprite(character.Data.classId);
			// Creates and populates every attribute context for this character right away.
			Attributes = new CharacterAttributesContext(character);
			// ClassName stays null when the character has no class, and is then passed as null
			// into the level-and-class format.
			ClassName = Class != null ? Localization.Get(Class.name) : null;
			var nameFormat = Localization.Get("CharacterNameFormat");
		    // The localized format gets the character's name as argument 0 and the player's name
		    // as argument 1. Non-player characters show FirstName instead.
		    Name = player != null ? string.Format(nameFormat, player.Name, player.Player.name) : character.FirstName;
		    // FirstName takes character.Name. LastName is the player's name, or empty for
		    // non-players.
		    FirstName = character.Name;
		    LastName = player != null ? player.Player.name : string.Empty;
            var levelAndClassFormat = Localization.Get("CharacterLevelAndClassFormat");
			// Level is argument 0 and ClassName is argument 1 of the localized format.
			LevelAndClass = string.Format(levelAndClassFormat, Level, ClassName);
			Rating = character.Rating;
		}

		/// <summary>
		/// Exposes the source character itself for bindings that need the whole model.
		/// </summary>
		public Property<Service.Character> CharacterProperty {
			get {
				return this._privateCharacterProperty;
			}
		}
		
		public Service.Character Character {
			get {
				return this.CharacterProperty.GetValue();
			}
			set {
				this.CharacterProperty.SetValue(value);
			}
		}
		
		public Property<Proto.CharacterClass> ClassProperty {
			get {
				return this._privateClassProperty;
			}
		}
		
		public Proto.CharacterClass Class {
			get {
				return this.ClassProperty.GetValue();
			}
			set {
				this.ClassProperty.SetValue(value);
			}
		}
		
		public Property<string> NameProperty {
			get {
				return this._privateNameProperty;
			}
		}
		
		public string Name {
			get {
				return this.NameProperty.GetValue();
			}
			set {
				this.NameProperty.SetValue(value);
			}
		}
		
		public Property<string> FirstNameProperty {
			get {
				return this._privateFirstNameProperty;
			}
		}
		
		public string FirstName {
			get {
				return this.FirstNameProperty.GetValue();
			}
			set {
				this.FirstNameProperty.SetValue(value);
			}
		}
		
		public Property<string> LastNameProperty {
			get {
				return this._privateLastNameProperty;
			}
		}
		
		public string LastName {
			get {
				return this.LastNameProperty.GetValue();
			}
			set {
				this.LastNameProperty.SetValue(value);
			}
		}
		
		public Property<int> LevelProperty {
			get {
				return this._privateLevelProperty;
			}
		}
		
		public int Level {
			get {
				return this.LevelProperty.GetValue();
			}
			set {
				this.LevelProperty.SetValue(value);
			}
		}
		
		public Property<string> ClassNameProperty {
			get {
				return this._privateClassNameProperty;
			}
		}
		
		public string ClassName {
			get {
				return this.ClassNameProperty.GetValue();
			}
			set {
				this.ClassNameProperty.SetValue(value);
			}
		}
		
		public Property<string> LevelAndClassProperty {
			get {
				return this._privateLevelAndClassProperty;
			}
		}
		
		public string LevelAndClass {
			get {
				return this.LevelAndClassProperty.GetValue();
			}
			set {
				this.LevelAndClassProperty.SetValue(value);
			}
		}
		
		public Property<float> LevelProgressProperty {
			get {
				return this._privateLevelProgressProperty;
			}
		}
		
		public float LevelProgress {
			get {
				return this.LevelProgressProperty.GetValue();
			}
			set {
				this.LevelProgressProperty.SetValue(value);
			}
		}

		public Property<CharacterAttributesContext> AttributesProperty {
			get {
				return this._privateAttributesProperty;
			}
		}

		public CharacterAttributesContext Attributes {
			get {
				return this.AttributesProperty.GetValue();
			}
			set {
				this.AttributesProperty.SetValue(value);
			}
		}
		
		public Property<string> ClassSpriteProperty {
			get {
				return this._privateClassSpriteProperty;
			}
		}

		public string ClassSprite {
			get {
				return this.ClassSpriteProperty.GetValue();
			}
			set {
				this.ClassSpriteProperty.SetValue(value);
			}
		}

		public Property<int> RatingProperty
		{
			get
			{
				return _privateRatingProperty;
			}
		}

		public int Rating
		{
			get { return RatingProperty.GetValue(); }
			set { RatingProperty.SetValue(value); }
		}
	}
}
