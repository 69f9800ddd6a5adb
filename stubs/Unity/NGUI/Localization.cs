// Stands in for NGUI's Localization: key -> text in the current language. As in NGUI, the
// dictionary is the CSV text asset "Localization" from Resources (first row "KEY,<language>,...",
// then one row per key); it is read on first use. Without one, a key stands for its own text.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	private static bool _loaded;
	private static string[] _languages;
	private static Dictionary<string, string[]> _dictionary;
	private static string _language;
	private static int _languageIndex = -1;

	/// <summary>The current language; set to change it (remembered in PlayerPrefs "Language").</summary>
	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(_language))
				Select(PlayerPrefs.GetString("Language", "English"));
			return _language;
		}
		set
		{
			if (string.IsNullOrEmpty(value) || value == _language)
				return;
			Select(value);
			PlayerPrefs.SetString("Language", value);
		}
	}

	/// <summary>The languages of the dictionary; without one, only the current language.</summary>
	public static string[] knownLanguages
	{
		get
		{
			Load();
			return _languages ?? new[] { language };
		}
	}

	/// <summary>The key's text in the current language; the key itself when there is none.</summary>
	public static string Get(string key)
	{
		string[] values;
		var index = LanguageIndex();
		if (key != null && _dictionary != null && index >= 0 && _dictionary.TryGetValue(key, out values)
			&& index < values.Length && !string.IsNullOrEmpty(values[index]))
			return values[index];
		return key;
	}

	/// <summary>string.Format over the key's text.</summary>
	public static string Format(string key, params object[] parameters)
	{
		return string.Format(Get(key), parameters);
	}

	/// <summary>Whether the dictionary has the key.</summary>
	public static bool Exists(string key)
	{
		Load();
		return key != null && _dictionary != null && _dictionary.ContainsKey(key);
	}

	private static int LanguageIndex()
	{
		if (string.IsNullOrEmpty(_language))
			Select(PlayerPrefs.GetString("Language", "English"));
		return _languageIndex;
	}

	private static void Select(string value)
	{
		Load();
		_language = value;
		_languageIndex = _languages != null ? System.Array.IndexOf(_languages, value) : -1;
	}

	private static void Load()
	{
		if (_loaded)
			return;
		_loaded = true;
		var asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset == null || string.IsNullOrEmpty(asset.text))
			return;
		var rows = ParseCsv(asset.text);
		if (rows.Count == 0 || rows[0].Count < 2)
			return;
		_languages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		_dictionary = new Dictionary<string, string[]>();
		for (int i = 1; i < rows.Count; i++)
		{
			var row = rows[i];
			if (row.Count < 2 || string.IsNullOrEmpty(row[0]))
				continue;
			_dictionary[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
		}
	}

	/// <summary>Rows of comma-separated fields; a quoted field may hold commas, line breaks and "".</summary>
	private static List<List<string>> ParseCsv(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"')
					field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"')
					field.Append(text[++i]);
				else
					quoted = false;
			}
			else if (c == '"')
				quoted = true;
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Length = 0;
			}
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					i++;
				row.Add(field.ToString());
				field.Length = 0;
				if (row.Count > 1 || row[0].Length > 0)
					rows.Add(row);
				row = new List<string>();
			}
			else
				field.Append(c);
		}
		row.Add(field.ToString());
		if (row.Count > 1 || row[0].Length > 0)
			rows.Add(row);
		return rows;
	}
}
