/*
 * Front end for showing combat and board notifications. Each Show method takes a prefab instance
 * from ObjectPool, fills in text or configuration, and hands its Notification component to the
 * controller for that kind. Attack and splash notifications go to the left or right controllers,
 * and splash prefabs are chosen left or right, depending on whether the target's player is
 * DungeonManager's LeftPlayer. Methods that take a target return without creating anything when
 * that target's simulator is inactive. Each prefab must carry a Notification component, and the
 * attack prefab also an AttackNotification.
 */
using UnityEngine;
using QTE = Skills.QTE;

public class NotificationManager : Singleton<NotificationManager>
{
	public GameObject AttackNotification;
	public GameObject CombatNotification;
	public GameObject CriticalNotificationLeft;
	public GameObject CriticalNotificationRight;
	public GameObject StunNotificationLeft;
	public GameObject StunNotificationRight;
	public GameObject BlockNotificationLeft;
	public GameObject BlockNotificationRight;
	public GameObject DodgeNotificationLeft;
	public GameObject DodgeNotificationRight;
	public GameObject MissNotificationLeft;
	public GameObject MissNotificationRight;

	public NotificationController AttackNotificationsLeft;
	public NotificationController AttackNotificationsRight;
	public NotificationController SplashNotificationsLeft;
	public NotificationController SplashNotificationsRight;
	public NotificationController CombatNotifications;
	public NotificationController BoardNotifications;

	public void ShowCombatNotification(string text)
	{
		var go = ObjectPool.Instance.GetObject(CombatNotification, false, false, null);
		var notification = go.GetComponent<Notification>();
		notification.Text = text;
		CombatNotifications.AddNotification(notification);
	}

	public void ShowAttackNotification(Dungeons.DungeonCharacter target, string message, CombatantNotificationType type, Proto.Element element)
	{
		// Skips notifications for inactive simulators so nothing is taken from the pool for them.
		if (!target.Simulator.IsActive)
		{
			return;
		}

		// Create notification
		var go = ObjectPool.Instance.GetObject(AttackNotification, false, false, null);
		var notification = go.GetComponent<Notification>();
		// Text is set before Apply because Apply adds its sign or brackets to the current text.
		notification.Text = message;
		
		// Configure notification
		var attackNotification = go.GetComponent<AttackNotification>();
		attackNotification.Type = type;
		// Enemies and heroes are styled by separate configurations in AttackNotification.
		attackNotification.TargetType = target.IsEnemy ? CombatantNotificationTargetType.Enemy : CombatantNotificationTargetType.Hero;
		// The element may replace the configured colour if AttackNotification has a colour for it.
		attackNotification.Apply(element);

		// Send to NC
		var attackNotificationController = GetAttackNotificationController(target);
		attackNotificationController.AddNotification(notification);
	}

	public void ShowCriticalNotification(Dungeons.DungeonCharacter target)
	{
		if (!target.Simulator.IsActive)
		{
			return;
		}

		// The critical, stun, block, dodge and miss methods differ only in which left or right
		// prefab they pass to AddSplashNotification.
		var notification = GetCriticalNotification(target);
		var go = ObjectPool.Instance.GetObject(notification, false, false, null);
		AddSplashNotification(go, target);
	}

	public void ShowStunNotification(Dungeons.DungeonCharacter target)
	{
		if (!target.Simulator.IsActive)
		{
			return;
		}

		var notification = GetStunNotification(target);
		var go = ObjectPool.Instance.GetObject(notification, false, false, null);
		AddSplashNotification(go, target);
	}

	public void ShowBlockNotification(Dungeons.DungeonCharacter target)
	{
		if (!target.Simulator.IsActive)
		{
			return;
		}

		var notification = GetBlockNotification(target);
		var go = ObjectPool.Instance.GetObject(notification, false, false, null);
		AddSplashNotification(go, target);
	}

	public void ShowDodgeNotification(Dungeons.DungeonCharacter target)
	{
		if (!target.Simulator.IsActive)
		{
			return;
		}

		var notification = GetDodgeNotification(target);
		var go = ObjectPool.Instance.GetObject(notification, false, false, null);
		AddSplashNotification(go, target);
	}

	public void ShowMissNotification(Dungeons.DungeonCharacter target)
	{
		if (!target.Simulator.IsActive)
		{
			return;
		}

		var notification = GetMissNotification(target);
		var go = ObjectPool.Instance.GetObject(notification, false, false, null);
		AddSplashNotification(go, target);
	}

	public void ShowQTENotification(QTE qte)
	{
		// Instantiated from the QTE's own template, and SetNotification gives the QTE this copy
		// before it is queued on the board controller.
		var go = ObjectPool.Instance.GetObject(qte.NotificationTemplate.gameObject, false, false, null);
		var qteNotification = go.GetComponent<QTENotification>();
		qte.SetNotification(qteNotification);

		var n = go.GetComponent<Notification>();
		BoardNotifications.AddNotification(n);
	}

	private void AddSplashNotification(GameObject notification, Dungeons.DungeonCharacter target)
	{
		var n = notification.GetComponent<Notification>();
		// The splash controller is chosen by the target's side, separately from which prefab was
		// picked.
		var splashNotificationController = GetSplashNotificationController(target);
		splashNotificationController.AddNotification(n);
	}

	private NotificationController GetAttackNotificationController(Dungeons.DungeonCharacter target)
	{
		// Any target whose player is not LeftPlayer goes to the right-hand controller.
		if (target.Player == Dungeons.DungeonManager.Instance.LeftPlayer)
		{
			return AttackNotificationsLeft;
		}

		return AttackNotificationsRight;
	}

	private NotificationController GetSplashNotificationController(Dungeons.DungeonCharacter target)
	{
		if (target.Player == Dungeons.DungeonManager.Instance.LeftPlayer)
		{
			return SplashNotificationsLeft;
		}

		return SplashNotificationsRight;
	}

	/// <summary>
	/// The same side test as the controller lookups, so a left-side target gets the left prefab
	/// shown by the left controller.
	/// </summary>
	private GameObject GetCriticalNotification(Dungeons.DungeonCharacter target)
	{
		if (target.Player == Dungeons.DungeonManager.Instance.LeftPlayer)
		{
			return CriticalNotificationLeft;
		}

		return CriticalNotificationRight;
	}

	private GameObject GetStunNotification(Dungeons.DungeonCharacter target)
	{
		if (target.Player == Dungeons.DungeonManager.Instance.LeftPlayer)
		{
			return StunNotificationLeft;
		}

		return StunNotificationRight;
	}

    private GameObject GetBlockNotification(Dungeons.DungeonCharacter target)
    {
        if (target.Player == Dungeons.DungeonManager.Instance.LeftPlayer)
        {
            return BlockNotificationLeft;
        }

        return BlockNotificationRight;
    }

    private GameObject GetDodgeNotification(Dungeons.DungeonCharacter target)
    {
        if(target.Player == Dungeons.DungeonManager.Instance.LeftPlayer)
        {
            return DodgeNotificationLeft;
        }

        return DodgeNotificationRight;
    }

    private GameObject GetMissNotification(Dungeons.DungeonCharacter target)
    {
        if (target.Player == Dungeons.DungeonManager.Instance.LeftPlayer)
        {
            return MissNotificationLeft;
        }

        return MissNotificationRight;
    }
}
