// Stands in for NGUI's SpringPanel and SpringPosition: components that ease a scroll view (keeping
// its panel's clipOffset in step) or a transform toward a target local position, frame by frame.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	/// <summary>Target local position.</summary>
	public Vector3 target = Vector3.zero;
	/// <summary>How fast it closes in: the remaining distance shrinks by e^(-strength) each second.</summary>
	public float strength = 10f;

	private float _lastTime = -1f;

	/// <summary>Starts (or retargets) the spring on the scroll view object; returns it.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp._lastTime = -1f;
		sp.enabled = true;
		return sp;
	}

	/// <summary>Stops a running spring where it is.</summary>
	public static void End(GameObject go)
	{
		var sp = go.GetComponent<SpringPanel>();
		if (sp != null)
			sp.enabled = false;
	}

	protected void Update()
	{
		var now = Time.realtimeSinceStartup;
		var dt = _lastTime < 0f ? 0f : now - _lastTime;
		_lastTime = now;

		var current = transform.localPosition;
		var next = Spring.Step(current, target, strength, dt);
		var done = (next - target).sqrMagnitude < 0.0001f;
		if (done)
			next = target;

		var scrollView = GetComponent<UIScrollView>();
		if (scrollView != null)
			scrollView.MoveLocal(next - current);
		else
			transform.localPosition = next;

		if (done)
			enabled = false;
	}
}

public class SpringPosition : MonoBehaviour
{
	/// <summary>Target local position.</summary>
	public Vector3 target = Vector3.zero;
	/// <summary>How fast it closes in (see SpringPanel.strength).</summary>
	public float strength = 10f;

	private float _lastTime = -1f;

	/// <summary>Starts (or retargets) the spring on the object; returns it.</summary>
	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPosition>();
		if (sp == null)
			sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp._lastTime = -1f;
		sp.enabled = true;
		return sp;
	}

	protected void Update()
	{
		var now = Time.realtimeSinceStartup;
		var dt = _lastTime < 0f ? 0f : now - _lastTime;
		_lastTime = now;

		var next = Spring.Step(transform.localPosition, target, strength, dt);
		if ((next - target).sqrMagnitude < 0.0001f)
		{
			transform.localPosition = target;
			enabled = false;
			return;
		}
		transform.localPosition = next;
	}
}

internal static class Spring
{
	/// <summary>Moves from toward to over dt seconds, the gap shrinking by e^(-strength * dt).</summary>
	public static Vector3 Step(Vector3 from, Vector3 to, float strength, float dt)
	{
		var t = 1f - (float)System.Math.Exp(-strength * dt);
		return from + (to - from) * t;
	}
}
