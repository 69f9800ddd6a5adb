/*
 * Base notification for quick-time events: Initialize stretches each cached child tweener to the
 * QTE's duration, then shows a circle for a tap QTE or an arrow rotated to the swipe direction.
 */
using UnityEngine;
using QTE = Skills.QTE;

public class QTENotification : MonoBehaviour {

	public Transform Arrow;
	public Transform Circle;

	private UITweener[] tweens;
	
	protected virtual void Awake() {
		tweens = GetComponentsInChildren<UITweener>();
	}

	protected virtual void Update() {		
	}

	public virtual void Initialize(QTE qte) {
		foreach (UITweener tween in tweens) {
			tween.duration = qte.Duration;
		}
		// Dispatches on the runtime type; a QTE of neither type leaves the arrow and circle as
		// they were.
		if (qte is QTETap) {
			Initialize(qte as QTETap);
		} else if (qte is QTESwipe) {
			Initialize(qte as QTESwipe);
		}
	}

	private void Initialize(QTETap qte) {
		Arrow.gameObject.SetActive(false);
		Circle.gameObject.SetActive(true);
	}

	private void Initialize(QTESwipe qte) {
		Arrow.gameObject.SetActive(true);
		Circle.gameObject.SetActive(false);
		// A z rotation of 0 points the arrow down, 180 up and 90 or -90 sideways, so diagonals sit
		// halfway, e.g. DownRight at 45; an unlisted direction keeps the previous rotation.
		switch (qte.Direction) {
			case SwipeDirection.Up: 
				Arrow.localRotation = Quaternion.Euler(0, 0, 180);
				break;
			case SwipeDirection.Down: 
				Arrow.localRotation = Quaternion.Euler(0, 0, 0);
				break;
			case SwipeDirection.Left: 
				Arrow.localRotation = Quaternion.Euler(0, 0, -90);
				break;
			case SwipeDirection.Right: 
				Arrow.localRotation = Quaternion.Euler(0, 0, 90);
				break;
			case SwipeDirection.UpLeft:
				Arrow.localRotation = Quaternion.Euler(0, 0, -135);
				break;
			case SwipeDirection.UpRight:
				Arrow.localRotation = Quaternion.Euler(0, 0, 135);
				break;
			case SwipeDirection.DownLeft:
				Arrow.localRotation = Quaternion.Euler(0, 0, -45);
				break;
			case SwipeDirection.DownRight:
				Arrow.localRotation = Quaternion.Euler(0, 0, 45);
				break;
		}
	}
}
