using Dungeons;
using UnityEngine;

namespace Skills
{
	/// <summary>
	/// The player's side of a QTE skill action (SkillAction.BeginQTE): shows its pop-up on the board
	/// and listens to the player's taps and swipes for Duration seconds. A passed QTE is answered by
	/// a QTECommand on the player's turns, which releases the waiting phase; no answer lets the
	/// phase miss. Subclasses decide what passes: QTETap, QTESwipe, QTEFill. The copy goes back to
	/// the pool when the action completes.
	/// </summary>
	public class QTE : MonoBehaviour
	{
		public QTENotification NotificationTemplate;

		/// <summary>
		/// Seconds the player has to answer (the action's duration).
		/// </summary>
		public float Duration { get; private set; }

		protected QTENotification notification;

		private SkillActionQTESimulator action;
		private string playerId;
		private bool answered;

		public void Initialize(SkillActionQTESimulator action, string playerId)
		{
			this.action = action;
			this.playerId = playerId;
			answered = false;
			notification = null;
			Duration = (float)action.QTEModel.QTEData.duration;

			action.CompleteEvent += OnActionComplete;
			TouchInput.Instance.TouchEvent += OnTouch;
			SwipeInput.Instance.SwipeEvent += OnSwipe;

			if (NotificationTemplate != null)
			{
				Singleton<NotificationManager>.Instance.ShowQTENotification(this);
			}
		}

		/// <summary>
		/// Links the pop-up that NotificationManager took for this QTE.
		/// </summary>
		public void SetNotification(QTENotification notification)
		{
			this.notification = notification;
			notification.Initialize(this);
		}

		protected virtual void OnTouch(TouchAction touch, Vector2 position)
		{
		}

		protected virtual void OnSwipe(SwipeDirection direction, Vector2 position)
		{
		}

		/// <summary>
		/// Sends the answer once; result is 0..1 (how well the QTE was passed).
		/// </summary>
		protected void Pass(float result)
		{
			if (answered || action == null)
			{
				return;
			}

			answered = true;
			QTECommand command = new QTECommand(result);
			Singleton<DungeonManager>.Instance.Simulator.Turns.AddCommand(playerId, command);
			if (Singleton<DungeonManager>.Instance.Multiplayer)
			{
				Singleton<DungeonManagerImmediate>.Instance.Simulator.Turns.AddCommand(playerId, command);
			}
		}

		/// <summary>
		/// No further input is taken; the copy waits for the action to complete.
		/// </summary>
		protected void Fail()
		{
			answered = true;
		}

		protected bool Answered
		{
			get { return answered; }
		}

		private void OnActionComplete(SkillActionSimulator completed)
		{
			completed.CompleteEvent -= OnActionComplete;
			if (TouchInput.HasInstance)
			{
				TouchInput.Instance.TouchEvent -= OnTouch;
			}
			if (SwipeInput.HasInstance)
			{
				SwipeInput.Instance.SwipeEvent -= OnSwipe;
			}
			action = null;

			if (notification != null)
			{
				Notification popup = notification.GetComponent<Notification>();
				if (popup != null)
				{
					popup.Complete();
				}
				notification = null;
			}

			if (Singleton<ObjectPool>.HasInstance)
			{
				Singleton<ObjectPool>.Instance.ReturnObject(gameObject, true);
			}
		}
	}
}
