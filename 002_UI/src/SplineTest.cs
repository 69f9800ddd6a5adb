/*
 * Gives the UISpline on this GameObject a fixed three-point, right-angled path when the scene
 * starts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SplineTest : MonoBehaviour
{
	private void Start()
	{
		var spline = GetComponent<UISpline>();

		var points = new List<Vector3>
		{
			new Vector3(0, 0, 0),
			new Vector3(0, 100, 0),
			new Vector3(100, 100, 0)
		};

		spline.Points = points.ToArray();
	}
}
