/*
 * Keeps developer switches as JSON under SaveKey: Saved creates a fresh instance and passes it to
 * SaveManager.Load, Save hands this instance to SaveManager.Save, and ToJson and FromJson write
 * and read the single SkipTutorial property.
 */
using LitJson;

/// <summary>
/// Developer options kept with SaveManager. All are off unless saved on.
/// </summary>
public class EditorCheatOptions : JsonSerializable
{
	public static string SaveKey = "EditorCheatOptions";

	/// <summary>
	/// Story sections are not begun.
	/// </summary>
	public bool SkipTutorial;

	public static EditorCheatOptions Saved()
	{
		EditorCheatOptions options = new EditorCheatOptions();
		PersistentSingleton<SaveManager>.Instance.Load(SaveKey, options);
		return options;
	}

	public void Save()
	{
		PersistentSingleton<SaveManager>.Instance.Save(SaveKey, this);
	}

	public string ToJson()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		JsonWriter jsonWriter = new JsonWriter(stringBuilder);
		jsonWriter.WriteObjectStart();
		jsonWriter.WritePropertyName("SkipTutorial");
		jsonWriter.Write(SkipTutorial);
		jsonWriter.WriteObjectEnd();
		return stringBuilder.ToString();
	}

	public void FromJson(string json)
	{
		JsonData jsonData = JsonMapper.ToObject(json);
		// A missing or null SkipTutorial leaves the field as it was, so a fresh instance keeps its
		// default false.
		if (jsonData.ContainsKey("SkipTutorial") && jsonData["SkipTutorial"] != null)
		{
			SkipTutorial = (bool)jsonData["SkipTutorial"];
		}
	}
}
