using EZData;

namespace UI
{
	/// <summary>
	/// Bindable state of the player's Facebook session (initialized, logged in, name), copied from
	/// FacebookManager each time UpdateContext is called; the dialogs that show it poll it.
	/// </summary>
	public class FacebookContext : Context
	{
		private readonly Property<bool> _privateInitializedProperty = new Property<bool>();
		public Property<bool> InitializedProperty { get { return _privateInitializedProperty; } }
		public bool Initialized { get { return InitializedProperty.GetValue(); } set { InitializedProperty.SetValue(value); } }

		private readonly Property<bool> _privateLoggedInProperty = new Property<bool>();
		public Property<bool> LoggedInProperty { get { return _privateLoggedInProperty; } }
		public bool LoggedIn { get { return LoggedInProperty.GetValue(); } set { LoggedInProperty.SetValue(value); } }

		private readonly Property<string> _privateUserIdProperty = new Property<string>();
		public Property<string> UserIdProperty { get { return _privateUserIdProperty; } }
		public string UserId { get { return UserIdProperty.GetValue(); } set { UserIdProperty.SetValue(value); } }

		private readonly Property<string> _privateNameProperty = new Property<string>();
		public Property<string> NameProperty { get { return _privateNameProperty; } }
		public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

		public void UpdateContext()
		{
			// Nothing is created here: before the manager exists the session counts as not started.
			if (!PersistentSingleton<FacebookManager>.HasExistingInstance)
			{
				Initialized = false;
				LoggedIn = false;
				UserId = string.Empty;
				Name = string.Empty;
				return;
			}

			FacebookManager facebook = PersistentSingleton<FacebookManager>.Instance;
			Initialized = facebook.Initialized;
			LoggedIn = facebook.LoggedIn;
			UserId = facebook.Profile != null ? facebook.Profile.Id : string.Empty;
			Name = facebook.Profile != null ? facebook.Profile.Name : string.Empty;
		}
	}
}
