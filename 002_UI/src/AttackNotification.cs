/*
 * Styles a pooled notification for one combat result. Apply picks the first configuration matching
 * this component's Type and TargetType, then sets the label colour and font size and adds a sign
 * or brackets around the text that Notification already holds. Awake builds an element-to-colour
 * map from the inspector list, so an element with an entry overrides the configured colour.
 * GetType maps an attack result to a notification type. Apply must run after Notification.Text is
 * set and before the notification is activated, because Activate copies Text into the label.
 */
using System;
using System.Collections.Generic;
using Proto;
using UnityEngine;
using Color = UnityEngine.Color;

public class AttackNotification : MonoBehaviour
{
	public Notification Notification;
	public CombatantNotificationType Type;
	public CombatantNotificationTargetType TargetType;
	public List<TypeConfiguration> Configurations;
	public List<ElementColor> ElementColors;

	private TypeConfiguration config;
	/// <summary>
	/// Multiplies the configured font size before rounding, e.g. FontSize 24 with FontScale 1.5
	/// gives 36.
	/// </summary>
	public float FontScale = 1;
	private Dictionary<Element, Color> elementColorMap = new Dictionary<Element, Color>();

	[Serializable]
	public struct ElementColor
	{
		public Element Element;
		public Color Color;
	}

	private void Awake()
	{
		Notification = GetComponent<Notification>();
		PopulateElementColors();
	}

	private void Start()
	{

	}

	public void Apply(Element element)
	{
		// The first matching entry wins, so later entries with the same Type and TargetType are
		// never used.
		foreach (var _config in Configurations)
		{
			if (_config.Type == Type && _config.TargetType == TargetType)
			{
				config = _config;
				break;
			}
		}

		if (config == null)
		{
			Debug.LogWarning("No configuration found for notification type: " + Type + " target type: " + TargetType);
			return;
		}

		Notification.TextLabel.color = config.Color;
		// ElementNone never overrides, so damage without an element keeps the configured colour.
		if (element != Element.ElementNone && elementColorMap.ContainsKey(element))
		{
			Notification.TextLabel.color = elementColorMap[element];
		}

		Notification.TextLabel.fontSize = Mathf.RoundToInt(config.FontSize*FontScale);

		// Decorations change Notification.Text rather than the label, so they take effect when
		// Activate copies Text into TextLabel.
		if (config.TextDecoration == CombatantNotificationTextDecoration.MinusSign)
		{
			Notification.Text = "-" + Notification.Text;
		}
		else if (config.TextDecoration == CombatantNotificationTextDecoration.PositiveSign)
		{
			Notification.Text = "+" + Notification.Text;
		}
		else if (config.TextDecoration == CombatantNotificationTextDecoration.Brackets)
		{
			Notification.Text = "<" + Notification.Text + ">";
		}
	}

	public static CombatantNotificationType GetType(AttackResult attackResult)
	{
		switch (attackResult.Type)
		{
			case AttackResultType.Miss:
				return CombatantNotificationType.Miss;
			case AttackResultType.Dodge:
				return CombatantNotificationType.Dodge;
			case AttackResultType.Critical:
				return CombatantNotificationType.CriticalHit;
			case AttackResultType.Hit:
				return CombatantNotificationType.NormalHit;
		}

		// Any result type not handled by a case above falls through to Miss.
		return CombatantNotificationType.Miss;
	}

	private void PopulateElementColors()
	{
		foreach (var ec in ElementColors)
		{
			// Dictionary.Add throws on a repeated key, so each Element may appear only once in
			// ElementColors.
			elementColorMap.Add(ec.Element, ec.Color);
		}
	}
}
