using EZData;

namespace UI
{
	/// <summary>
	/// Binding surface of the Home screen: the player's name and level, the unseen counters of the
	/// screens it leads to, and its buttons, which forward to the model.
	/// </summary>
	public class HomeScreenContext : UIRootContext
	{
		public IHomeScreenModel Model;

		public HomeScreenContext(IHomeScreenModel model)
		{
			Model = model;
		}

		private readonly Property<string> _privatePlayerNameProperty = new Property<string>();

		public Property<string> PlayerNameProperty
		{
			get { return _privatePlayerNameProperty; }
		}

		public string PlayerName
		{
			get { return PlayerNameProperty.GetValue(); }
			set { PlayerNameProperty.SetValue(value); }
		}

		private readonly Property<int> _privateLevelProperty = new Property<int>();

		public Property<int> LevelProperty
		{
			get { return _privateLevelProperty; }
		}

		public int Level
		{
			get { return LevelProperty.GetValue(); }
			set { LevelProperty.SetValue(value); }
		}

		private readonly Property<int> _privateInboxCounterProperty = new Property<int>();

		/// <summary>
		/// Unseen messages, gifts and login rewards.
		/// </summary>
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

		/// <summary>
		/// Unseen allies.
		/// </summary>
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

		/// <summary>
		/// Unseen ranked and unranked arena results.
		/// </summary>
		public Property<int> ArenaCounterProperty
		{
			get { return _privateArenaCounterProperty; }
		}

		public int ArenaCounter
		{
			get { return ArenaCounterProperty.GetValue(); }
			set { ArenaCounterProperty.SetValue(value); }
		}

		public void Settings()
		{
			Model.Settings();
		}

		public void Credits()
		{
			Model.Credits();
		}

		public void Profile()
		{
			Model.Profile();
		}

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

		public void Play()
		{
			Model.Play();
		}
	}
}
