using UnityEngine;

/// <summary>
/// One gradient running on a ColorAnimation. It blends in over its blend-in time, runs the gradient
/// over Duration seconds, then either loops (raising AnimationLoopEvent at each wrap) or holds the
/// gradient's last colour (raising AnimationCompleteEvent once). RemoveModifier blends it out.
/// </summary>
public class ColorModifier
{
	public delegate void ColorModifierEventHandler(ColorModifier modifier);

	public event ColorModifierEventHandler AnimationCompleteEvent;
	public event ColorModifierEventHandler AnimationLoopEvent;

	public Gradient Gradient { get; private set; }
	public float Duration { get; private set; }
	public bool Loop { get; private set; }

	/// <summary>Seconds into the current pass of the gradient.</summary>
	public float Time { get; private set; }
	public bool Complete { get; private set; }

	/// <summary>How much of the gradient shows over what lies below, 0..1.</summary>
	public float Weight { get; private set; }

	/// <summary>True once a blend-out has reached zero; the animation then drops the modifier.</summary>
	public bool Removed { get; private set; }

	private readonly float blendInDuration;
	private float blendInTime;
	private bool blendingOut;
	private float blendOutDuration;
	private float blendOutTime;
	private float blendOutFrom;

	public ColorModifier(Gradient gradient, float duration, bool loop, float blendInDuration)
	{
		Gradient = gradient;
		Duration = duration;
		Loop = loop;
		this.blendInDuration = blendInDuration;
		Weight = blendInDuration > 0f ? 0f : 1f;
	}

	/// <summary>The colour below, with this gradient's colour laid over it by Weight.</summary>
	public Color Apply(Color below)
	{
		if (Gradient == null || Weight <= 0f)
		{
			return below;
		}
		float t = Duration > 0f ? Mathf.Clamp01(Time / Duration) : 1f;
		return Color.Lerp(below, Gradient.Evaluate(t), Weight);
	}

	public void BlendOut(float duration)
	{
		if (blendingOut)
		{
			return;
		}
		blendingOut = true;
		blendOutDuration = duration;
		blendOutTime = 0f;
		blendOutFrom = Weight;
		if (duration <= 0f)
		{
			Weight = 0f;
			Removed = true;
		}
	}

	public void Advance(float deltaTime)
	{
		if (Removed)
		{
			return;
		}

		if (blendingOut)
		{
			blendOutTime += deltaTime;
			Weight = blendOutFrom * Mathf.Clamp01(1f - blendOutTime / blendOutDuration);
			if (blendOutTime >= blendOutDuration)
			{
				Weight = 0f;
				Removed = true;
				return;
			}
		}
		else if (blendInDuration > 0f)
		{
			blendInTime += deltaTime;
			Weight = Mathf.Clamp01(blendInTime / blendInDuration);
		}

		if (Complete)
		{
			return;
		}

		Time += deltaTime;
		if (Time < Duration)
		{
			return;
		}

		if (Loop && Duration > 0f)
		{
			// One event per wrap, so a long frame that spans two passes raises two.
			while (Time >= Duration)
			{
				Time -= Duration;
				if (AnimationLoopEvent != null)
				{
					AnimationLoopEvent(this);
				}
			}
		}
		else
		{
			Time = Duration;
			Complete = true;
			if (AnimationCompleteEvent != null)
			{
				AnimationCompleteEvent(this);
			}
		}
	}
}
