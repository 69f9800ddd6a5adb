// Stands in for NGUI's UITweener and TweenScale: components that animate a value from "from" to
// "to" over duration seconds (after delay), in real time, then disable themselves.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	/// <summary>Seconds to wait after starting before the value moves.</summary>
	public float delay = 0f;
	/// <summary>Seconds from one end to the other.</summary>
	public float duration = 1f;

	private float _factor;
	private int _direction = 1;
	private float _startTime = -1f;
	private float _lastTime;

	/// <summary>Where the tween is between from (0) and to (1).</summary>
	public float tweenFactor
	{
		get { return _factor; }
		set { Sample(Mathf.Clamp01(value), false); }
	}

	/// <summary>Plays toward "to" (forward) or back toward "from".</summary>
	public void Play(bool forward)
	{
		_direction = forward ? 1 : -1;
		enabled = true;
	}

	/// <summary>Goes back to the starting end (for the current direction); the delay applies again.</summary>
	public void ResetToBeginning()
	{
		_startTime = -1f;
		Sample(_direction > 0 ? 0f : 1f, false);
	}

	protected virtual void Update()
	{
		var now = Time.realtimeSinceStartup;
		if (_startTime < 0f)
		{
			_startTime = now + delay;
			_lastTime = now;
		}
		if (now < _startTime)
		{
			_lastTime = now;
			return;
		}
		var dt = now - Mathf.Max(_lastTime, _startTime);
		_lastTime = now;

		var factor = _factor + (duration > 0f ? dt / duration : 1f) * _direction;
		if (style == Style.Loop)
		{
			if (factor > 1f || factor < 0f) factor -= Mathf.Floor(factor);
		}
		else if (style == Style.PingPong)
		{
			if (factor > 1f) { factor = 2f - factor; _direction = -1; }
			else if (factor < 0f) { factor = -factor; _direction = 1; }
		}

		if (style == Style.Once && (factor >= 1f || factor <= 0f))
		{
			Sample(Mathf.Clamp01(factor), true);
			enabled = false;
			return;
		}
		Sample(factor, false);
	}

	private void Sample(float factor, bool isFinished)
	{
		_factor = Mathf.Clamp01(factor);
		OnUpdate(_factor, isFinished);
	}

	/// <summary>Applies the value at factor (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}

	/// <summary>Scales the object from its current scale to scale over duration seconds.</summary>
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		var tween = go.GetComponent<TweenScale>();
		if (tween == null)
			tween = go.AddComponent<TweenScale>();
		tween.from = tween.value;
		tween.to = scale;
		tween.duration = duration;
		tween.Play(true);
		tween.ResetToBeginning();
		if (duration <= 0f)
		{
			tween.tweenFactor = 1f;
			tween.enabled = false;
		}
		return tween;
	}
}
