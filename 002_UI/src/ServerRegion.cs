/*
 * Describes a Photon master server that can be offered for selection and saved between sessions;
 * ToJson writes Name, MasterServerAddress and Port as one JSON object, and FromJson reads them
 * back.
 */
using System;
using System.Text;
using LitJson;

[Serializable]
public class ServerRegion : JsonSerializable
{
	public string Name;
	/// <summary>
	/// NetManager matches a saved region to a configured one by this field alone.
	/// </summary>
	public string MasterServerAddress;
	public int Port = 5055;
	
	public string ToJson()
	{
		var stringBuilder = new StringBuilder();
		var writer = new JsonWriter(stringBuilder);
		writer.WriteObjectStart();
		writer.WritePropertyName("Name");
		writer.Write(Name);
		writer.WritePropertyName("MasterServerAddress");
		writer.Write(MasterServerAddress);
		writer.WritePropertyName("Port");
		writer.Write(Port);
		writer.WriteObjectEnd();
		return stringBuilder.ToString();
	}
	
	public void FromJson(string json)
	{
		var jsonData = JsonMapper.ToObject(json);
		// A missing or null key keeps the field's current value, so a fresh instance read from
		// JSON without Port keeps 5055.
		if (jsonData.ContainsKey("Name") && jsonData["Name"] != null) Name = (string)jsonData["Name"];
		if (jsonData.ContainsKey("MasterServerAddress") && jsonData["MasterServerAddress"] != null) MasterServerAddress = (string)jsonData["MasterServerAddress"];
		if (jsonData.ContainsKey("Port") && jsonData["Port"] != null) Port = (int)jsonData["Port"];
	}
}
