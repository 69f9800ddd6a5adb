/*
 * Owns one Settings object, loaded on Awake; Revert and ResetToDefault replace it, so handlers on
 * the old object are not carried over.
 */
using LitJson;
using UnityEngine;

public class SettingsManager : PersistentSingleton<SettingsManager>
{
	public Settings Settings { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Load();
	}

	public void Revert()
	{
		Load();
	}

	public void ResetToDefault()
	{
		Settings = new Settings();
		Settings.Save();
	}

	private void Load()
	{
		Settings = new Settings();
		Settings.Load();
	}
}
