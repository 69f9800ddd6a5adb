/// <summary>
/// An object kept as a JSON string: config sections (Config.LoadSection), settings and saved state.
/// FromJson fills the object from the string that ToJson wrote.
/// </summary>
public interface JsonSerializable
{
	string ToJson();

	void FromJson(string json);
}
