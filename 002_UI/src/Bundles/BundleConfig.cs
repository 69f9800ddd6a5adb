/*
 * Bundle server settings filled from JSON; Url starts at DEFAULT_URL.
 */
using LitJson;

namespace Bundles
{
    public class BundleConfig : JsonSerializable
    {
        public bool Loaded;
        public string Error;

        public const string DEFAULT_URL = "http://localhost:8085/";
        public string Url = DEFAULT_URL;

        internal BundleConfig()
        {
        }

        public string ToJson()
        {
            return null;
        }
            
        public void FromJson(string json)
        {
            var data = JsonMapper.ToObject(json);
            // Url is replaced only when the key exists with a non-null value; Loaded is set either
            // way once parsing succeeds.
            if (data.ContainsKey("Url") && data["Url"] != null)
            {
                Url = (string) data["Url"];
            }
            Loaded = true;
        }
    }
}
