/// <summary>
/// Raised by Settings after a setting has changed and been saved.
/// </summary>
public delegate void SettingsEventHandler(Settings settings);
