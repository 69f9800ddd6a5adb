/*
 * Holds content server settings. FromJson overwrites Url and SandboxUrl only when the JSON has a
 * non-null value for them, so absent keys keep their current values. Loaded becomes true only
 * after parsing succeeds.
 */
using LitJson;

namespace Service {
	public class ContentConfig : JsonSerializable {
		public const string DEFAULT_URL = "http://localhost:8085/";

		public string Url = DEFAULT_URL;
		public string SandboxUrl;

		public bool Loaded;
		public string Error;

		public ContentConfig() { }

		public string ToJson() {
			return null;
		}

		public void FromJson(string json) {
			JsonData obj = JsonMapper.ToObject(json);

			if (obj.ContainsKey("Url") && obj["Url"] != null) {
				Url = (string) obj["Url"];
			}

			if (obj.ContainsKey("SandboxUrl") && obj["SandboxUrl"] != null) {
				SandboxUrl = (string) obj["SandboxUrl"];
			}

			Loaded = true;
		}
	}
}
