using System.Collections;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("NGUI/Outsmart/Visibility Binding")]
public class VisibilityBinding : NguiVisibilityBinding {
	// Seconds to wait before showing the GameObject after binding value goes true.
	public float ShowDelay;
	
	// Seconds to wait before hiding the GameObject after binding value goes false.
	public float HideDelay;
	
	// Timestamp for a delayed action.
	private float _scheduledTime;

	public override void Awake() {
		base.Awake();
		
		// Starts hidden so the first true value waits out the delay instead of appearing at once.
		if (ShowDelay > 0f) {
			Hide();
		}
	}
	
	/// <summary>
	/// A false value with a hide delay only schedules hiding when the object is currently visible.
	/// </summary>
	protected override void ApplyNewValue(bool newValue) {
		if (newValue && ShowDelay <= 0f) {
			// No show delay, apply new value now.
			Show();
			
		} else if (newValue) {
			// Show GameObject after delay.
			Foundation.TaskManager.StartRoutine(DelayedShow());
			
		} else if (HideDelay <= 0f) {
			// No hide delay, apply new value now.
			Hide();
			
		} else if (Visible) {
			// Hide GameObject after delay.
			Foundation.TaskManager.StartRoutine(DelayedHide());
		} else {
			// Already hidden, drop any pending delayed show.
			_scheduledTime = 0f;
		}
	}
	
	// Doesn't check delays.
	private void Show() {
		base.ApplyNewValue(true);
		_scheduledTime = 0f;
	}
	
	// Doesn't check delays.
	public void Hide() {
		base.ApplyNewValue(false);
		_scheduledTime = 0f;
	}
	
	private IEnumerator DelayedShow() {
		// Any new delayed event will update _scheduledTime.
		var t = _scheduledTime = Time.realtimeSinceStartup + ShowDelay;
		while (IsCurrent(t) && Time.realtimeSinceStartup < _scheduledTime) {
			yield return null;
		}
		if (IsCurrent(t)) {
			Show();
		}
	}
	
	private IEnumerator DelayedHide() {
		// Any new delayed event will update _scheduledTime.
		var t = _scheduledTime = Time.realtimeSinceStartup + HideDelay;
		while (IsCurrent(t) && Time.realtimeSinceStartup < _scheduledTime) {
			yield return null;
		}
		if (IsCurrent(t)) {
			Hide();
		}
	}
	
	/// <summary>
	/// Each schedule overwrites _scheduledTime, and Show and Hide reset it to 0. An older routine
	/// stops once its own time no longer matches, and the null check ends it when the component is
	/// destroyed.
	/// </summary>
	private bool IsCurrent(float time) {
		return this != null && Mathf.Approximately(_scheduledTime, time);
	}
}
