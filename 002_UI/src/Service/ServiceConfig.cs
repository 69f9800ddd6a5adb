/*
 * Holds the server URLs, which default to a local address until FromJson replaces them.
 */
using LitJson;
using UnityEngine;

namespace Service {
  public class ServiceConfig : JsonSerializable {
    public const string DEFAULT_URL        = "http://localhost:8085/";
    
    public bool Loaded;
    public string Error;
    public string Url        = DEFAULT_URL;
    public string SandboxUrl = DEFAULT_URL;

    public ServiceConfig() {}

    public string ToJson() {
      return null;
    }
    
    /// <summary>
    /// Only keys that are present and non-null are applied; Loaded is set only if parsing does not
    /// throw.
    /// </summary>
    public void FromJson(string json) {
      JsonData data = JsonMapper.ToObject(json);
      
      if(data.ContainsKey("Url") && data["Url"] != null) {
        Url = (string)data["Url"];
      }
      
      if(data.ContainsKey("SandboxUrl") && data["SandboxUrl"] != null) {
        SandboxUrl = (string)data["SandboxUrl"];
      }

      Loaded = true;
    }
  }
}
