// Stands in for NGUI's NGUIMath: the colour and texture-coordinate helpers the game calls.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>Packs a colour as 0xRRGGBBAA, each channel rounded to 0..255.</summary>
	public static int ColorToInt(Color c)
	{
		int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f);
		int g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
		int b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
		int a = Mathf.RoundToInt(Mathf.Clamp01(c.a) * 255f);
		return (r << 24) | (g << 16) | (b << 8) | a;
	}

	/// <summary>Eight upper-case hex digits, e.g. 0xFF8000FF gives "FF8000FF".</summary>
	public static string DecimalToHex32(int num)
	{
		return num.ToString("X8");
	}

	/// <summary>
	/// Turns a pixel rect measured from the texture's top-left corner into 0..1 texture coordinates
	/// measured from the bottom-left, as UVs are.
	/// </summary>
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0)
			return rect;
		return new Rect(
			rect.x / width,
			1f - (rect.y + rect.height) / height,
			rect.width / width,
			rect.height / height);
	}
}
