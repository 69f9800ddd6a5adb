/// <summary>
/// Whose pop-up it is: a hero of the local player or an enemy.
/// </summary>
public enum CombatantNotificationTargetType
{
	Hero,
	Enemy
}
