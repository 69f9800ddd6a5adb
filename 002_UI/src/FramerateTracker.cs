using UnityEngine;

public class FramerateTracker : Singleton<FramerateTracker> {
	
	public float FramerateUpdateInterval = 0.5f;
	
	public float Current { get; private set; }

	public float Min { get; private set; }

	public float Max { get; private set;}

	/// <summary>
	/// Before the first interval ends, count is 0 and sum is a double, so the result is NaN.
	/// </summary>
	public float Avg {
		get {
			return (float)(sum/count);
		}
	}

	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private long count = 0;
	private double sum = 0;

	private void Update() {
		UpdateFramerate();
	}

	private void UpdateFramerate() {
		timeleft -= Time.deltaTime;
		// This averages per-frame fps rather than frames over elapsed time. Frames of 10 ms and 30
		// ms give (100 + 33.3) / 2 = 66.7.
		accum += 1f / Time.deltaTime;
		++frames;

		// Interval ended - update Current value
		if (timeleft <= 0.0) {
			Current = accum/frames;
			timeleft = FramerateUpdateInterval;
			accum = 0.0f;
			frames = 0;
			if (count == 0 || Min > Current)
				Min = Current;
			if (Max > -1 && Max < Current)
				Max = Current;
			sum += Current;
			count ++;
		}
	}
}
