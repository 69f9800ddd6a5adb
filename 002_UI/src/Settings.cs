/*
 * Holds user settings and persists them through the SaveManager under SaveKey as versioned JSON.
 * Every property setter stores the value, saves the whole object, then raises that property's
 * change event. FromJson ignores data whose Version does not match and assigns through the
 * setters, so loading also saves and raises events. Load logs a warning instead of throwing when
 * loading fails.
 */
using System;
using System.Text;
using LitJson;
using UnityEngine;

public class Settings : JsonSerializable
{
	/// <summary>
	/// Static, so every Settings instance saves to and loads from the same key.
	/// </summary>
	public static string SaveKey = "Settings";

	private const string Version = "0.0.1";

	private int _quality;

	private int _framerate;

	private string _language = "English";

	/// <summary>
	/// Has no default and stays null until assigned or loaded.
	/// </summary>
	private string _systemLanguage;

	private bool _music = true;

	private bool _sound = true;

	private int _selectedCharacter;

	public event SettingsEventHandler LanguageChanged;

	public event SettingsEventHandler SystemLanguageChanged;

	public event SettingsEventHandler MusicChanged;

	public event SettingsEventHandler SoundChanged;

	public event SettingsEventHandler SelectedCharacterChanged;

	public event SettingsEventHandler QualityChanged;

	public event SettingsEventHandler FramerateChanged;

	public int Quality
	{
		get
		{
			return _quality;
		}
		set
		{
			_quality = value;
			// Saves on every assignment, even when the value is unchanged, and before listeners
			// are notified.
			Save();
			if (this.QualityChanged != null)
			{
				this.QualityChanged(this);
			}
		}
	}

	public int Framerate
	{
		get
		{
			return _framerate;
		}
		set
		{
			_framerate = value;
			Save();
			if (this.FramerateChanged != null)
			{
				this.FramerateChanged(this);
			}
		}
	}

	public string Language
	{
		get
		{
			return _language;
		}
		set
		{
			_language = value;
			Save();
			if (this.LanguageChanged != null)
			{
				this.LanguageChanged(this);
			}
		}
	}

	public string SystemLanguage
	{
		get
		{
			return _systemLanguage;
		}
		set
		{
			_systemLanguage = value;
			Save();
			if (this.SystemLanguageChanged != null)
			{
				this.SystemLanguageChanged(this);
			}
		}
	}

	public bool Music
	{
		get
		{
			return _music;
		}
		set
		{
			_music = value;
			Save();
			if (this.MusicChanged != null)
			{
				this.MusicChanged(this);
			}
		}
	}

	public bool Sound
	{
		get
		{
			return _sound;
		}
		set
		{
			_sound = value;
			Save();
			if (this.SoundChanged != null)
			{
				this.SoundChanged(this);
			}
		}
	}

	public int SelectedCharacter
	{
		get
		{
			return _selectedCharacter;
		}
		set
		{
			_selectedCharacter = value;
			Save();
			if (this.SelectedCharacterChanged != null)
			{
				this.SelectedCharacterChanged(this);
			}
		}
	}

	public void Save()
	{
		// Saves this whole object under SaveKey, not just the field that changed.
		PersistentSingleton<SaveManager>.Instance.Save(SaveKey, this);
	}

	public void Load()
	{
		try
		{
			// Any exception is logged and swallowed, so the object keeps whatever values it held
			// when loading stopped.
			PersistentSingleton<SaveManager>.Instance.Load(SaveKey, this);
		}
		catch (Exception ex)
		{
			Debug.LogWarning("Invalid settings: " + ex);
		}
	}

	public string ToJson()
	{
		StringBuilder stringBuilder = new StringBuilder();
		JsonWriter jsonWriter = new JsonWriter(stringBuilder);
		jsonWriter.WriteObjectStart();
		// Written first so FromJson can reject data from another version before reading any field.
		jsonWriter.WritePropertyName("Version");
		jsonWriter.Write("0.0.1");
		jsonWriter.WritePropertyName("Quality");
		jsonWriter.Write(Quality);
		jsonWriter.WritePropertyName("Framerate");
		jsonWriter.Write(Framerate);
		jsonWriter.WritePropertyName("Language");
		jsonWriter.Write(Language);
		jsonWriter.WritePropertyName("SystemLanguage");
		jsonWriter.Write(SystemLanguage);
		jsonWriter.WritePropertyName("SelectedCharacter");
		jsonWriter.Write(SelectedCharacter);
		jsonWriter.WritePropertyName("Music");
		jsonWriter.Write(Music);
		jsonWriter.WritePropertyName("Sound");
		jsonWriter.Write(Sound);
		jsonWriter.WriteObjectEnd();
		return stringBuilder.ToString();
	}

	public void FromJson(string json)
	{
		JsonData jsonData = JsonMapper.ToObject(json);
		// Data from any other version is ignored whole, leaving every field at its current value.
		if (jsonData["Version"] == null || (string)jsonData["Version"] != "0.0.1")
		{
			return;
		}
		// Each assignment goes through its setter, so one load can save up to seven times and
		// raise each change event.
		if (jsonData["Quality"] != null)
		{
			Quality = (int)jsonData["Quality"];
		}
		if (jsonData["Framerate"] != null)
		{
			Framerate = (int)jsonData["Framerate"];
		}
		if (jsonData["Language"] != null)
		{
			Language = (string)jsonData["Language"];
		}
		if (jsonData["SystemLanguage"] != null)
		{
			SystemLanguage = (string)jsonData["SystemLanguage"];
		}
		if (jsonData["SelectedCharacter"] != null)
		{
			SelectedCharacter = (int)jsonData["SelectedCharacter"];
		}
		if (jsonData["Music"] != null)
		{
			Music = (bool)jsonData["Music"];
		}
		if (jsonData["Sound"] != null)
		{
			Sound = (bool)jsonData["Sound"];
		}
	}
}
