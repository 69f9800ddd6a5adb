/// <summary>
/// Pairs a damage amount with its element and renders the amount as integer text.
/// </summary>
public class DamageResult
{
	public DamageResult(Fixed damage, Proto.Element element)
	{
		Damage = damage;
		Element = element;
	}

	public Fixed Damage { get; private set; }
	public Proto.Element Element { get; private set; }

	public string Message {
		get {
			return "" + Damage.IntValue;
		}
	}
}
