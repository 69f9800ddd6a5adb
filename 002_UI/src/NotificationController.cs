/*
 * Limits how many notifications under one anchor play at once. Up to MaxParallel are active; the
 * rest wait hidden in a first-in first-out queue, and each notification calls NextNotification to
 * start the next one. Activated notifications are reparented here and aimed at this controller's
 * Target and offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationController : MonoBehaviour
{
	public Transform Target;
	public Vector2 TargetOffset;
	public int QueueSize = 4;
	public int MaxParallel = 1;

	private UIRoot root;
	private Queue<Notification> queue;
	private int notificationsActive;

	private void Awake()
	{
		root = NGUITools.FindInParents<UIRoot>(gameObject);
		queue = new Queue<Notification>();
	}

	public void ResetState()
	{
		while (queue.Count > 0)
		{
			DiscardNotification();
		}

		// Zeroed by hand because notifications already running will not be counted back here.
		notificationsActive = 0;
	}

	public void AddNotification(Notification n)
	{
		if (notificationsActive >= MaxParallel)
		{
			n.gameObject.SetActive(false);
			queue.Enqueue(n);
			// Example: with QueueSize 4, a fifth waiting notification sends the oldest back to the
			// pool; zero or less means the queue has no limit.
			if (QueueSize > 0 && queue.Count > QueueSize)
			{
				DiscardNotification();
			}
		}
		else
		{
			ActivateNotification(n);
		}
	}

	public void NextNotification()
	{
		// Called once per finished notification to release its slot before any queued one is
		// started.
		notificationsActive--;
		if (queue.Count <= 0)
		{
			return;
		}

		var n = queue.Dequeue();
		ActivateNotification(n);
	}

	private void DiscardNotification()
	{
		var n = queue.Dequeue();
		ObjectPool.Instance.ReturnObject(n.gameObject, false);
	}

	private void ActivateNotification(Notification n)
	{
		// Position and scale are copied from this controller so each notification starts at the
		// anchor before UpdatePosition moves it.
		n.transform.parent = this.transform;
		n.transform.position = transform.position;
		n.transform.localScale = transform.localScale;
		n.Root = root;
		n.Target = Target;
		n.TargetOffset = TargetOffset;
		n.Activate(this);
		notificationsActive++;
	}
}
