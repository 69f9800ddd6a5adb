/*
 * Holds the tab bar's bindable state as EZData properties, each wrapping a private readonly
 * Property so a view binds to one object for the context's lifetime. The int accessors only read
 * or write through those properties, and the tab methods keep no state of their own but call the
 * model given at construction.
 */
using EZData;

namespace UI
{
	/// <summary>
	/// Binding surface of the Home tabs (Home, Inbox, Friends, Arena, Quests): the selected tab, the
	/// unseen counters, and the tab buttons, which forward to the model.
	/// </summary>
	public class HomeNavContext : UIRootContext
	{
		public IHomeNavModel Model;

		/// <summary>
		/// The model is kept as given; each Select method calls it with no null check.
		/// </summary>
		public HomeNavContext(IHomeNavModel model)
		{
			Model = model;
		}

		/// <summary>
		/// Readonly so bindings made to the Property object are never left pointing at a replaced
		/// instance.
		/// </summary>
		private readonly Property<int> _privateSelectedIndexProperty = new Property<int>();

		/// <summary>
		/// 0 home, 1 inbox, 2 friends, 3 arena, 4 quests.
		/// </summary>
		public Property<int> SelectedIndexProperty
		{
			get { return _privateSelectedIndexProperty; }
		}

		public int SelectedIndex
		{
			get { return SelectedIndexProperty.GetValue(); }
			// Writes go through the Property so its bound view sees the change.
			set { SelectedIndexProperty.SetValue(value); }
		}

		private readonly Property<int> _privateInboxCounterProperty = new Property<int>();

		public Property<int> InboxCounterProperty
		{
			get { return _privateInboxCounterProperty; }
		}

		public int InboxCounter
		{
			get { return InboxCounterProperty.GetValue(); }
			set { InboxCounterProperty.SetValue(value); }
		}

		private readonly Property<int> _privateFriendsCounterProperty = new Property<int>();

		public Property<int> FriendsCounterProperty
		{
			get { return _privateFriendsCounterProperty; }
		}

		public int FriendsCounter
		{
			get { return FriendsCounterProperty.GetValue(); }
			set { FriendsCounterProperty.SetValue(value); }
		}

		private readonly Property<int> _privateArenaCounterProperty = new Property<int>();

		public Property<int> ArenaCounterProperty
		{
			get { return _privateArenaCounterProperty; }
		}

		public int ArenaCounter
		{
			get { return ArenaCounterProperty.GetValue(); }
			set { ArenaCounterProperty.SetValue(value); }
		}

		private readonly Property<int> _privateQuestsCounterProperty = new Property<int>();

		public Property<int> QuestsCounterProperty
		{
			get { return _privateQuestsCounterProperty; }
		}

		public int QuestsCounter
		{
			get { return QuestsCounterProperty.GetValue(); }
			set { QuestsCounterProperty.SetValue(value); }
		}

		/// <summary>
		/// Selecting a tab only forwards to the model; SelectedIndex is not set here.
		/// </summary>
		public void SelectInbox()
		{
			Model.SelectInbox();
		}

		public void SelectFriends()
		{
			Model.SelectFriends();
		}

		public void SelectArena()
		{
			Model.SelectArena();
		}

		public void SelectQuests()
		{
			Model.SelectQuests();
		}
	}
}
