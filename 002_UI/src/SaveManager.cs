using UnityEngine;

/// <summary>
/// Keeps JsonSerializable objects in PlayerPrefs, one JSON string per key. Save writes at once;
/// Load fills the object only when the key has been saved before, so a first start keeps the
/// object's defaults.
/// </summary>
public class SaveManager : PersistentSingleton<SaveManager>
{
	public void Save(string key, JsonSerializable data)
	{
		PlayerPrefs.SetString(key, data.ToJson());
		PlayerPrefs.Save();
	}

	public void Load(string key, JsonSerializable data)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return;
		}
		data.FromJson(PlayerPrefs.GetString(key));
	}
}
