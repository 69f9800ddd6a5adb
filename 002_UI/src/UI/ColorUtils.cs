using UnityEngine;

namespace UI
{
	/// <summary>
	/// Colour text for NGUI markup such as "[FF8000]text[-]".
	/// </summary>
	public static class ColorUtils
	{
		/// <summary>
		/// Six upper-case hex digits, red, green and blue, each channel clamped to 0..1 and rounded
		/// to 0..255; alpha is left out. For example, (1, 0.5, 0) gives "FF8000".
		/// </summary>
		public static string ColorToHexRGB(Color color)
		{
			return Channel(color.r).ToString("X2") + Channel(color.g).ToString("X2") + Channel(color.b).ToString("X2");
		}

		private static int Channel(float value)
		{
			return Mathf.RoundToInt(Mathf.Clamp01(value) * 255f);
		}
	}
}
