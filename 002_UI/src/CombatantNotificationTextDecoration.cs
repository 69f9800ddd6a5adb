/// <summary>
/// What AttackNotification.Apply adds around the text: nothing, "-", "+" or "&lt;...&gt;".
/// </summary>
public enum CombatantNotificationTextDecoration
{
	None,
	MinusSign,
	PositiveSign,
	Brackets
}
