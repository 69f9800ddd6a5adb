/*
 * Holds the bindable data for the level-up screen: the new level, a message, and three character
 * slots, each with a flag saying whether it is filled. Values live in EZData Property and
 * VariableContext objects so bound views can observe them, and the plain C# properties read and
 * write through those objects. The two button actions hold no logic of their own and forward to
 * the LevelUpModel passed to the constructor.
 */
using EZData;

namespace UI
{
	public class LevelUpContext : UIRootContext
	{
		public LevelUpContext(LevelUpModel model)
		{
			this.model = model;
		}
		
		/// <summary>
		/// Set only by the constructor; Continue and Share rely on it being non-null.
		/// </summary>
		private LevelUpModel model;

		private readonly Property<int> _privateLevelProperty = new Property<int>();

		public Property<int> LevelProperty
		{
			get { return _privateLevelProperty; }
		}
		
		public int Level
		{
			get { return this.LevelProperty.GetValue(); }
			set { this.LevelProperty.SetValue(value); }
		}

		private readonly Property<string> _privateMessageProperty = new Property<string>();

		public Property<string> MessageProperty
		{
			get { return _privateMessageProperty; }
		}
		
		public string Message
		{
			get { return this.MessageProperty.GetValue(); }
			set { this.MessageProperty.SetValue(value); }
		}

		/// <summary>
		/// Starts as null; LevelUpModel fills it with a new CharacterContext when the local player
		/// has at least one character, and sets HasCharacter1 at the same time.
		/// </summary>
		public readonly VariableContext<CharacterContext> Character1EzVariableContext =
			new VariableContext<CharacterContext>(null);

		public CharacterContext Character1
		{
			get { return this.Character1EzVariableContext.Value; }
			set { this.Character1EzVariableContext.Value = value; }
		}

		/// <summary>
		/// Lets views show or hide slot 1 without testing Character1 for null; slots 2 and 3 follow
		/// the same pattern.
		/// </summary>
		private readonly Property<bool> _privateHasCharacter1Property = new Property<bool>();

		public Property<bool> HasCharacter1Property
		{
			get { return _privateHasCharacter1Property; }
		}
		
		public bool HasCharacter1
		{
			get { return this.HasCharacter1Property.GetValue(); }
			set { this.HasCharacter1Property.SetValue(value); }
		}

		public readonly VariableContext<CharacterContext> Character2EzVariableContext =
			new VariableContext<CharacterContext>(null);

		public CharacterContext Character2
		{
			get { return this.Character2EzVariableContext.Value; }
			set { this.Character2EzVariableContext.Value = value; }
		}

		private readonly Property<bool> _privateHasCharacter2Property = new Property<bool>();

		public Property<bool> HasCharacter2Property
		{
			get { return _privateHasCharacter2Property; }
		}
		
		public bool HasCharacter2
		{
			get { return this.HasCharacter2Property.GetValue(); }
			set { this.HasCharacter2Property.SetValue(value); }
		}

		public readonly VariableContext<CharacterContext> Character3EzVariableContext =
			new VariableContext<CharacterContext>(null);

		public CharacterContext Character3
		{
			get { return this.Character3EzVariableContext.Value; }
			set { this.Character3EzVariableContext.Value = value; }
		}

		private readonly Property<bool> _privateHasCharacter3Property = new Property<bool>();

		public Property<bool> HasCharacter3Property
		{
			get { return _privateHasCharacter3Property; }
		}
		
		public bool HasCharacter3
		{
			get { return this.HasCharacter3Property.GetValue(); }
			set { this.HasCharacter3Property.SetValue(value); }
		}

		public void Continue()
		{
			model.Continue();
		}

		public void Share()
		{
			model.Share();
		}
	}
}
