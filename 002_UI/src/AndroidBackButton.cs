/*
 * Reports an Escape key press at most once per half second of real time, and never while
 * Suppressed is set.
 */
using UnityEngine;

public class AndroidBackButton : MonoBehaviour
{
	private const float PressTimeout = 0.5f;

	private static float nextPressTime;

	public static bool Suppressed;

	public static bool Pressed
	{
		get
		{
			if (Suppressed)
			{
				return false;
			}
			if (Time.realtimeSinceStartup > nextPressTime && Input.GetKeyDown(KeyCode.Escape))
			{
				nextPressTime = Time.realtimeSinceStartup + PressTimeout;
				return true;
			}
			return false;
		}
	}
}
