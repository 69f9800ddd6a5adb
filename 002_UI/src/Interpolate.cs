using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Samples smooth paths through or along control points, and easing curves for their parameter.
/// </summary>
public static class Interpolate
{
	public enum EaseType
	{
		Linear,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad,
		EaseInCubic,
		EaseOutCubic,
		EaseInOutCubic,
		EaseInSine,
		EaseOutSine,
		EaseInOutSine
	}

	/// <summary>
	/// Maps progress 0..1 to eased progress; every ease maps 0 to 0 and 1 to 1.
	/// </summary>
	public delegate float Function(float t);

	public static Function Ease(EaseType type)
	{
		switch (type)
		{
			case EaseType.EaseInQuad: return t => t * t;
			case EaseType.EaseOutQuad: return t => t * (2f - t);
			case EaseType.EaseInOutQuad: return t => t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.EaseInCubic: return t => t * t * t;
			case EaseType.EaseOutCubic: return t => 1f - (1f - t) * (1f - t) * (1f - t);
			case EaseType.EaseInOutCubic: return t => t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case EaseType.EaseInSine: return t => 1f - (float)System.Math.Cos(t * System.Math.PI * 0.5);
			case EaseType.EaseOutSine: return t => (float)System.Math.Sin(t * System.Math.PI * 0.5);
			case EaseType.EaseInOutSine: return t => 0.5f * (1f - (float)System.Math.Cos(t * System.Math.PI));
			default: return t => t;
		}
	}

	/// <summary>
	/// One Bezier curve with all the points as control points (degree = count - 1): slices + 1
	/// samples from the first point to the last, the parameter of sample i being ease(i / slices).
	/// The curve passes through the end points only; the inner points pull it.
	/// </summary>
	public static IEnumerable<Vector3> NewBezier(Function ease, Vector3[] points, int slices)
	{
		if (points == null || points.Length == 0)
		{
			yield break;
		}
		slices = Mathf.Max(1, slices);
		Vector3[] work = new Vector3[points.Length];
		for (int i = 0; i <= slices; i++)
		{
			float t = ease != null ? ease((float)i / slices) : (float)i / slices;
			// De Casteljau: repeated linear interpolation between neighbours.
			System.Array.Copy(points, work, points.Length);
			for (int n = points.Length - 1; n > 0; n--)
			{
				for (int k = 0; k < n; k++)
				{
					work[k] = work[k] + (work[k + 1] - work[k]) * t;
				}
			}
			yield return work[0];
		}
	}

	/// <summary>
	/// A Catmull-Rom spline through every point: the first point, then slices samples per segment,
	/// each segment ending on its point. Closed adds the segment from the last point back to the
	/// first; loop repeats the path without end.
	/// </summary>
	public static IEnumerable<Vector3> NewCatmullRom(Vector3[] points, int slices, bool loop, bool closed)
	{
		if (points == null || points.Length == 0)
		{
			yield break;
		}
		slices = Mathf.Max(1, slices);
		int count = points.Length;
		int segments = closed ? count : count - 1;
		yield return points[0];
		do
		{
			for (int i = 0; i < segments; i++)
			{
				Vector3 p0 = Control(points, i - 1, closed);
				Vector3 p1 = Control(points, i, closed);
				Vector3 p2 = Control(points, i + 1, closed);
				Vector3 p3 = Control(points, i + 2, closed);
				for (int s = 1; s <= slices; s++)
				{
					yield return CatmullRom(p0, p1, p2, p3, (float)s / slices);
				}
			}
		}
		while (loop && segments > 0);
	}

	/// <summary>
	/// The control point at index; an open path repeats its end points beyond its ends, a closed
	/// one wraps around.
	/// </summary>
	private static Vector3 Control(Vector3[] points, int index, bool closed)
	{
		int count = points.Length;
		if (closed)
		{
			return points[((index % count) + count) % count];
		}
		return points[Mathf.Clamp(index, 0, count - 1)];
	}

	/// <summary>
	/// The uniform Catmull-Rom segment from p1 (t = 0) to p2 (t = 1), with tangents (p2 - p0) / 2
	/// and (p3 - p1) / 2.
	/// </summary>
	private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
	}
}
