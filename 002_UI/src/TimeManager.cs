/*
 * Controls Unity's global time scale. SetTimeScale ramps the scale linearly from its current value
 * to a target over real time, and Update advances that ramp. Pause and Resume freeze time and
 * restore it. Scales are rounded to multiples of 1/TickDuration and also set fixedDeltaTime and,
 * optionally, audio pitch. When the app returns while in combat, the countdown state is entered
 * again instead of resuming.
 */
using Dungeons;
using UI;
using UnityEngine;

public class TimeManager : Singleton<TimeManager>
{
	public delegate void TimeManagerEventHandler();
	public event TimeManagerEventHandler TimeScaleCompleteEvent;

	public int TickDuration = 20;
	
	private float timeScale;
	
	private float oldTimeScale;
	private float newTimeScale;
	private float timeScaleStartTime;
	private float timeScaleDuration;
	
	private bool paused;
	private bool scaling;
	private bool scaleAudio;
	
	public bool Paused
	{
		get
		{
			return paused;
		}
	}

	public float TimeScale
	{
		get
		{
			return timeScale;
		}
	}

	private void Awake()
	{
		timeScale = 1;
		
		oldTimeScale = 1;
		newTimeScale = 1;
	}
	
	private void Update()
	{
		UpdateTimeScale();
	}
	
	private void OnApplicationPause(bool pause)
	{
		if ((pause && Paused) || (!pause && !Paused))
		{
			return;
		}
		
		// A pause held by the UI takes precedence; app pause and resume then leave time as it is.
		if (UIController.Instance.IsPaused)
		{
			return;
		}
		
		if (pause)
		{
			Pause();
		}
		else
		{
			// If combat is detected, Resume is not called, so time stays paused until the
			// countdown flow resumes it.
			var isInCombat = (UIController.Instance.CurrentState == UIState.Dungeon ||
			                  UIController.Instance.CurrentState == UIState.Countdown) &&
			                 DungeonManager.HasExistingInstance &&
			                 DungeonManager.Instance.InCombat;

			if (isInCombat)
			{
				UIController.Instance.SetState(UIState.None);
				UIController.Instance.SetState(UIState.Countdown);
			}
			else
			{
				Resume();
			}
		}
	}

	public void Pause()
	{
		if (Paused)
		{
			return;
		}

		paused = true;

		Time.timeScale = 0f;
	}

	public void Resume()
	{
		if (!Paused)
		{
			return;
		}

		paused = false;

		ApplyTimeScale(timeScale);
	}

	public void SetTimeScale(float scale, float duration = 1, bool scaleAudio = true)
	{
		this.oldTimeScale = this.timeScale;
		this.newTimeScale = scale;
		this.timeScaleStartTime = Time.realtimeSinceStartup;
		this.timeScaleDuration = duration;
		this.scaling = true;
		this.scaleAudio = scaleAudio;

		// With duration 0, dt is never less than the duration, so the target is applied at once.
		if (duration == 0)
		{
			UpdateTimeScale();
		}
	}

	private void UpdateTimeScale()
	{
		var time = Time.realtimeSinceStartup;
		var dt = time - timeScaleStartTime;

		if (dt < timeScaleDuration)
		{
			var phase = dt / timeScaleDuration;

			var ts = Mathf.Lerp(oldTimeScale, newTimeScale, phase);

			ApplyTimeScale(ts);
		}
		else
		{
			if (scaling)
			{
				scaling = false;
				
				ApplyTimeScale(newTimeScale);

				if (TimeScaleCompleteEvent != null)
				{
					TimeScaleCompleteEvent();
				}
			}
		}
	}

	private void ApplyTimeScale(float ts)
	{
		// Rounds to whole ticks. With TickDuration 20 and ts 0.53, ticks is 11, timeScale is 0.55
		// and fixedDeltaTime is 0.011 s.
		var ticks = Mathf.RoundToInt(TickDuration * ts);
		
		timeScale = (float) ticks / (float) TickDuration;

		// While paused, the rounded scale is stored but Time.timeScale stays 0; Resume applies it.
		if (!Paused)
		{
			Time.timeScale = timeScale;

			var fixedTimeScale = ticks * 0.001f;
			Time.fixedDeltaTime = fixedTimeScale;

			if (scaleAudio)
			{
				Singleton<AudioManager>.Instance.SetPitch(timeScale);
			}
		}
	}
}
