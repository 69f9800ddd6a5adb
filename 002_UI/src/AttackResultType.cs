/// <summary>
/// Outcome of an attack roll (AttackTable.Evaluate). Hit and Critical land; Miss and Dodge do not.
/// </summary>
public enum AttackResultType
{
	Hit,
	Critical,
	Miss,
	Dodge
}
