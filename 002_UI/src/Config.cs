/*
 * Holds a parsed JSON document and hands named top-level sections to other serializable objects as
 * JSON text.
 */
using LitJson;
using UnityEngine;

public class Config : JsonSerializable
{
    private JsonData data;

    // CONSTRUCTION //

    public Config(string json)
    {
        FromJson(json);
    }

    public bool LoadSection(string key, JsonSerializable obj)
    {
        // No data
        if (data == null || !data.ContainsKey(key) || data[key] == null)
        {
            return(false);
        }

        // Can't convert
        string json = data[key].ToJson();
        if (json == null)
        {
            return(false);
        }

        obj.FromJson(json);
        return(true);
    }

    public string ToJson()
    {
        return(data.ToJson());
    }

    public void FromJson(string json)
    {
        data = JsonMapper.ToObject(json);
    }
}
