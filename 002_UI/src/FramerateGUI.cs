/*
 * Draws a draggable window with the tracker's current frame rate, a throttle toggle and a lag
 * slider; while the toggle is on, Update stalls each frame by the slider's lag to slow the game
 * down.
 */
using System;

using UnityEngine;

public class FramerateGUI : MonoBehaviour {

	public Rect WindowRect = new Rect(0, 100, 140, 80);
	public int WindowId = 1938290;

	private bool throttle = false;
	private int lag = 0;

	public FramerateTracker Tracker {
		get { return FramerateTracker.Instance; }
	}

	private void Update() {
		ApplyThrottle();
	}

	public void OnGUI() {
		WindowRect = GUILayout.Window(WindowId, WindowRect, FramerateWindow, "Framerate");
	}

	private void ApplyThrottle() {
		if (!throttle) return;
		
		// DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds; the loop spins the
		// main thread until lag ms have passed.
		var ticks = (DateTime.Now.Ticks / 10000);
		long elapse = DateTime.Now.Ticks / 10000 - ticks;
		while (elapse < lag) {
			elapse = DateTime.Now.Ticks / 10000 - ticks;    
		}
	}

	private void FramerateWindow(int windowId) {
		// The +/- figure is the gap between the current reading and the highest one seen.
		float v = Math.Abs(Tracker.Current - Tracker.Max);
		GUILayout.Label(string.Format("{0,1:0.##} +/- {1,1:0.##} FPS", Tracker.Current, v));
		if (GUI.changed) WindowRect.height = 100;
		throttle = GUILayout.Toggle(throttle, "Throttle");
		GUILayout.Label("Lag " + lag);
		lag = (int) GUILayout.HorizontalSlider(lag, 0, 100);
		GUI.DragWindow();
	}
}
