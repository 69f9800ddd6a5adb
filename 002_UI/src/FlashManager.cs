using UnityEngine;

/// <summary>
/// Full-screen flashes drawn by overlay widgets over the game. Flash lights the screen with a
/// colour (added, or multiplied in) that fades over the duration; AlphaFlash covers the screen with
/// a colour that fades in and out again (e.g. black over a scene swap). A new flash of a kind
/// replaces the running one; an overlay is hidden while it shows nothing.
/// </summary>
public class FlashManager : Singleton<FlashManager>
{
	public UIWidget AdditiveOverlay;
	public UIWidget MultiplyOverlay;
	public UIWidget AlphaOverlay;

	private FlashState additive = new FlashState();
	private FlashState multiply = new FlashState();
	private FlashState alpha = new FlashState();

	/// <summary>
	/// intensity maps the elapsed fraction (0..1) to the strength of the colour; null fades from full
	/// to nothing.
	/// </summary>
	public void Flash(Color color, float duration, bool additive, AnimationCurve intensity)
	{
		(additive ? this.additive : this.multiply).Begin(color, duration, intensity);
	}

	/// <summary>
	/// alpha maps the elapsed fraction (0..1) to the cover's opacity; null fades in over the first
	/// half and out over the second.
	/// </summary>
	public void AlphaFlash(Color color, float duration, AnimationCurve alpha)
	{
		this.alpha.Begin(color, duration, alpha);
	}

	private void Update()
	{
		float dt = Time.deltaTime;

		float strength;
		bool showing = additive.Advance(dt, false, out strength);
		// Added black adds nothing, so the colour is scaled down to black.
		Show(AdditiveOverlay, showing, additive.Color * strength);

		showing = multiply.Advance(dt, false, out strength);
		// Multiplying by white leaves the scene as it is.
		Show(MultiplyOverlay, showing, Color.Lerp(Color.white, multiply.Color, strength));

		showing = alpha.Advance(dt, true, out strength);
		Color cover = alpha.Color;
		cover.a *= strength;
		Show(AlphaOverlay, showing, cover);
	}

	private static void Show(UIWidget overlay, bool showing, Color color)
	{
		if (overlay == null)
		{
			return;
		}

		if (overlay.gameObject.activeSelf != showing)
		{
			overlay.gameObject.SetActive(showing);
		}

		if (showing)
		{
			overlay.color = color;
		}
	}

	private class FlashState
	{
		public Color Color;
		private float duration;
		private float elapsed;
		private AnimationCurve curve;
		private bool active;

		public void Begin(Color color, float duration, AnimationCurve curve)
		{
			Color = color;
			this.duration = duration;
			this.curve = curve;
			elapsed = 0;
			active = true;
		}

		/// <summary>
		/// False once the flash is over. fadeInOut picks the default shape (0-1-0) when there is no
		/// curve; otherwise it fades 1-0.
		/// </summary>
		public bool Advance(float dt, bool fadeInOut, out float strength)
		{
			strength = 0;
			if (!active)
			{
				return false;
			}

			elapsed += dt;
			float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;

			if (curve != null)
			{
				strength = curve.Evaluate(t);
			}
			else if (fadeInOut)
			{
				strength = t < 0.5f ? t * 2f : (1f - t) * 2f;
			}
			else
			{
				strength = 1f - t;
			}

			if (t >= 1f)
			{
				active = false;
				return false;
			}
			return true;
		}
	}
}
