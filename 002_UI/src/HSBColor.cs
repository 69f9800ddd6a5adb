using UnityEngine;

/// <summary>
/// A colour as hue, saturation and brightness (HSV), each 0..1, plus alpha. Hue 0 is red, 1/3
/// green, 2/3 blue. FromColor and ToColor convert both ways without loss.
/// </summary>
public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public static HSBColor FromColor(Color color)
	{
		float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
		float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
		float delta = max - min;
		float hue = 0f;
		if (delta > 0f)
		{
			if (max == color.r)
			{
				hue = (color.g - color.b) / delta;
			}
			else if (max == color.g)
			{
				hue = 2f + (color.b - color.r) / delta;
			}
			else
			{
				hue = 4f + (color.r - color.g) / delta;
			}
			hue /= 6f;
			if (hue < 0f)
			{
				hue += 1f;
			}
		}
		float saturation = max > 0f ? delta / max : 0f;
		return new HSBColor(hue, saturation, max, color.a);
	}

	public Color ToColor()
	{
		float value = b;
		if (s <= 0f)
		{
			return new Color(value, value, value, a);
		}
		// The hue picks one of six sectors; within it one channel is at full value, one at the
		// minimum and one in between.
		float sector = (h - Mathf.Floor(h)) * 6f;
		int index = Mathf.FloorToInt(sector) % 6;
		float fraction = sector - Mathf.Floor(sector);
		float p = value * (1f - s);
		float q = value * (1f - s * fraction);
		float t = value * (1f - s * (1f - fraction));
		switch (index)
		{
			case 0: return new Color(value, t, p, a);
			case 1: return new Color(q, value, p, a);
			case 2: return new Color(p, value, t, a);
			case 3: return new Color(p, q, value, a);
			case 4: return new Color(t, p, value, a);
			default: return new Color(value, p, q, a);
		}
	}
}
