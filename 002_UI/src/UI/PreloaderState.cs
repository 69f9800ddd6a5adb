/*
 * Keeps the two preloader flags under the "Preloader" save key through SaveManager, writing and
 * reading their JSON by hand.
 */
using LitJson;
using UnityEngine;
namespace UI
{
	internal class PreloaderState : JsonSerializable
	{
		public static string SaveKey = "Preloader";
		public bool HasSeenInitialPrompt;
		public bool HasAgreedToTermsOfService;
		public void Save()
		{
			PersistentSingleton<SaveManager>.Instance.Save(SaveKey, this);
		}
		/// <summary>
		/// A load that throws is logged and ignored, so the flags keep their current values (false
		/// on a fresh instance).
		/// </summary>
		public void Load()
		{
			try
			{
				PersistentSingleton<SaveManager>.Instance.Load(SaveKey, this);
			}
			catch (System.Exception ex)
			{
				Debug.LogWarning("Invalid settings: " + ex);
			}
		}
		/// <summary>
		/// The property names written here must match the ones FromJson looks up, or saved flags
		/// won't be restored.
		/// </summary>
		public string ToJson()
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			JsonWriter jsonWriter = new JsonWriter(stringBuilder);
			jsonWriter.WriteObjectStart();
			jsonWriter.WritePropertyName("HasSeenInitialPrompt");
			jsonWriter.Write(HasSeenInitialPrompt);
			jsonWriter.WritePropertyName("HasAgreedToTermsOfService");
			jsonWriter.Write(HasAgreedToTermsOfService);
			jsonWriter.WriteObjectEnd();
			string text = stringBuilder.ToString();
			Debug.Log("Saving preloader state: " + text);
			return text;
		}
		public void FromJson(string json)
		{
			Debug.Log("Loading preloader state: " + json);
			JsonData jsonData = JsonMapper.ToObject(json);
			if (jsonData["HasSeenInitialPrompt"] != null)
			{
				HasSeenInitialPrompt = (bool)jsonData["HasSeenInitialPrompt"];
			}
			if (jsonData["HasAgreedToTermsOfService"] != null)
			{
				HasAgreedToTermsOfService = (bool)jsonData["HasAgreedToTermsOfService"];
			}
		}
	}
}
