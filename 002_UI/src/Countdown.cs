/*
 * Counts down in real seconds, advanced only by Update calls; at zero it clamps, sets Complete and
 * raises CompleteEvent once until Reset.
 */
using UnityEngine;

public class Countdown
{
	public delegate void CountdownEventHandler();

	private float startTime;

	private float lastTime;

	private float currentTime;

	private bool paused;

	public int Count
	{
		get
		{
			// Rounds up, so 2.3 seconds left reads 3 and only zero reads 0.
			return Mathf.CeilToInt(currentTime);
		}
	}

	public bool Complete { get; private set; }

	public event CountdownEventHandler CompleteEvent;

	public Countdown(float startTime)
	{
		this.startTime = startTime;
		Reset();
	}

	public void Reset()
	{
		lastTime = Time.realtimeSinceStartup;
		currentTime = startTime;
		paused = false;
		Complete = false;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	public void Update()
	{
		if (!Complete)
		{
			// Time passes in lastTime even while paused, so resuming does not subtract the paused
			// span.
			float elapsed = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			if (!paused)
			{
				currentTime -= elapsed;
			}
			if (currentTime <= 0f && !Complete && !paused)
			{
				Complete = true;
				currentTime = 0f;
				if (this.CompleteEvent != null)
				{
					this.CompleteEvent();
				}
			}
		}
	}
}
