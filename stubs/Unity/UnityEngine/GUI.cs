// Stands in for Unity's engine immediate-mode GUI classes GUI and GUILayout (UnityEngine). Nothing is
// drawn and nothing is clicked: buttons answer false and controls return the value they were given.
namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static bool changed { get; set; }

		public static bool Button(Rect position, string text) { return false; }

		public static void DragWindow() { }
	}

	public static class GUILayout
	{
		public static void Label(string text) { }

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text) { return screenRect; }

		public static bool Toggle(bool value, string text) { return value; }

		public static float HorizontalSlider(float value, float leftValue, float rightValue) { return value; }
	}
}
