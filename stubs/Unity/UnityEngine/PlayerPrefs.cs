// Stands in for Unity's engine class PlayerPrefs (UnityEngine): int, float and string values by key,
// kept in a JSON file (path from the UNITY_STUBS_PREFS variable, else unity-stubs-playerprefs.json in
// the system temp folder). Every change is written at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly object s_Lock = new object();
		static Dictionary<string, object> s_Values;

		internal static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_STUBS_PREFS");
				return string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "unity-stubs-playerprefs.json") : path;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			object v = Get(key);
			return v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue)
		{
			object v = Get(key);
			return v is float ? (float)v : defaultValue;
		}

		public static void SetFloat(string key, float value) { Set(key, value); }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			object v = Get(key);
			return v is string ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static bool HasKey(string key) { return Get(key) != null; }

		public static void DeleteKey(string key)
		{
			lock (s_Lock)
			{
				if (Values.Remove(key)) Write();
			}
		}

		public static void DeleteAll()
		{
			lock (s_Lock)
			{
				Values.Clear();
				Write();
			}
		}

		public static void Save()
		{
			lock (s_Lock) Write();
		}

		static object Get(string key)
		{
			lock (s_Lock)
			{
				object v;
				return key != null && Values.TryGetValue(key, out v) ? v : null;
			}
		}

		static void Set(string key, object value)
		{
			if (key == null) throw new ArgumentNullException("key");
			lock (s_Lock)
			{
				Values[key] = value;
				// Unity keeps changes in memory until Save or a normal quit. Here each Set,
				// DeleteKey and DeleteAll rewrites the file before returning.
				Write();
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null) s_Values = Read();
				return s_Values;
			}
		}

		// File form: { "int": { key: n }, "float": { key: x }, "string": { key: "s" } }.
		static Dictionary<string, object> Read()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			try
			{
				if (!File.Exists(FilePath)) return values;
				JsonObject root = JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject;
				if (root == null) return values;
				if (root["int"] is JsonObject ints)
					foreach (var p in ints) values[p.Key] = p.Value.GetValue<int>();
				if (root["float"] is JsonObject floats)
					foreach (var p in floats) values[p.Key] = p.Value.GetValue<float>();
				if (root["string"] is JsonObject strings)
					foreach (var p in strings) values[p.Key] = p.Value.GetValue<string>();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
			}
			return values;
		}

		static void Write()
		{
			JsonObject ints = new JsonObject(), floats = new JsonObject(), strings = new JsonObject();
			foreach (KeyValuePair<string, object> p in s_Values ?? new Dictionary<string, object>())
			{
				if (p.Value is int) ints[p.Key] = (int)p.Value;
				else if (p.Value is float) floats[p.Key] = (float)p.Value;
				else strings[p.Key] = (string)p.Value;
			}
			JsonObject root = new JsonObject { ["int"] = ints, ["float"] = floats, ["string"] = strings };
			try
			{
				string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
				if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
				File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("PlayerPrefs: cannot write " + FilePath + ": " + e.Message);
			}
		}
	}
}
