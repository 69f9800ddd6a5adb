/*
 * Holds remote logging settings read from JSON through LitJson.
 */
using LitJson;

public class LogConfig : JsonSerializable
{
    public string Url;
    public bool RemoteEnabled;
    public string IncludeFilter;
    public string ExcludeFilter;
    public bool Loaded;

    public string ToJson()
    {
        return null;
    }

    public void FromJson(string json)
    {
        var data = JsonMapper.ToObject(json);
        // Each field is copied only when its key exists with a non-null value. Missing keys keep
        // the current value, and Loaded is set either way.
        if(data.ContainsKey("Url") && data["Url"] != null)                       { Url = (string)(data["Url"]); }
        if(data.ContainsKey("RemoteEnabled") && data["RemoteEnabled"] != null)   { RemoteEnabled = (bool)(data["RemoteEnabled"]); }
        if(data.ContainsKey("IncludeFilter") && data["IncludeFilter"] != null)   { IncludeFilter = (string)(data["IncludeFilter"]); }
        if(data.ContainsKey("ExcludeFilter") && data["ExcludeFilter"] != null)   { ExcludeFilter = (string)(data["ExcludeFilter"]); }

        Loaded = true;
    }
}
