/*
 * Coroutine that waits real seconds, unaffected by Time.timeScale, checking once per frame.
 */
using UnityEngine;

public class Coroutines
{
	public static System.Collections.IEnumerator WaitForRealSeconds(float duration)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + duration)
		{
			yield return null;
		}
	}
}
