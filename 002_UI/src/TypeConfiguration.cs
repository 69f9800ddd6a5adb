/*
 * One inspector row for AttackNotification, giving label colour, font size and text decoration for
 * one pair of notification type and target type.
 */
using System;
using UnityEngine;

[Serializable]
public class TypeConfiguration
{
	public CombatantNotificationType Type;
	public CombatantNotificationTargetType TargetType;
	public Color Color;
	public int FontSize;
	public CombatantNotificationTextDecoration TextDecoration;
}
