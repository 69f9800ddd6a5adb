/// <summary>
/// Kind of pop-up shown over a combatant; with CombatantNotificationTargetType it picks the
/// TypeConfiguration of an AttackNotification.
/// </summary>
public enum CombatantNotificationType
{
	NormalHit,
	CriticalHit,
	Miss,
	Dodge,
	Heal,
	DoT
}
