/*
 * Static Vector3 helpers: horizontal perpendiculars, random vectors and directions drawn from
 * UnityEngine.Random, single-component replacement, and reading a three-element JSON array through
 * LitJson.
 */
using UnityEngine;
using LitJson;

public class VectorUtils
{
	public static Vector3 OrthogonalRight(Vector3 v)
	{
		// Rotates the XZ part of the vector and drops y. For example, (0,0,1) gives (1,0,0), and
		// OrthogonalLeft gives (-1,0,0).
		return new Vector3(v.z, 0.0f, -v.x);
	}

	public static Vector3 OrthogonalLeft(Vector3 v)
	{
		return new Vector3(-v.z, 0.0f, v.x);
	}

	public static Vector3 RandomDirection(float length)
	{
		Vector3 v = RandomVector3(-1.0f, 1.0f);
		v.Normalize();
		v *= length;

		return v;
	}

	public static Vector3 RandomDirectionXZ(float length)
	{
		Vector3 v = RandomVector3(-1.0f, 1.0f);
		v.y = 0.0f;

		// A nearly zero horizontal vector would normalize to zero, so x is forced to 1, which
		// yields a direction close to +X.
		if (v.sqrMagnitude < 0.001f)
		{
			v.x = 1.0f;
		}
		
		v.Normalize();
		v *= length;

		return v;
	}

	/// <summary>
	/// With one argument, each component falls in the range from 0 to max.
	/// </summary>
	public static Vector3 RandomVector3(float max)
	{
		return RandomVector3(0.0f, max);
	}

	public static Vector3 RandomVector3(float min, float max)
	{
		float range = max - min;
		// Each component is min plus Random.value times the range. For example, with min -1 and
		// max 1, a value of 0.25 gives 0.5 - 1 = -0.5.
		float r1 = -min;

		return new Vector3(((Random.value * range) - r1),
						   ((Random.value * range) - r1),
						   ((Random.value * range) - r1));
	}

	public static Vector3 UpdateX(Vector3 v, float x)
	{
		return new Vector3(x, v.y, v.z);
	}
	
	public static Vector3 UpdateY(Vector3 v, float y)
	{
		return new Vector3(v.x, y, v.z);
	}

	public static Vector3 UpdateZ(Vector3 v, float z)
	{
		return new Vector3(v.x, v.y, z);
	}

	public static Vector3 FromJson(JsonData data)
	{
		Vector3 v = new Vector3();
		if (data == null || !data.IsArray)
		{
			// A null or non-array input logs a warning and returns the zero vector.
			Debug.LogWarning("Json data is not an array: " + (data == null ? "null" : data.ToJson()));
			return v;
		}
		// A null entry leaves that component at 0.
		if (data[0] != null)
		{
			v.x = (float)data[0];
		}
		if (data[1] != null)
		{
			v.y = (float)data[1];
		}
		if (data[2] != null)
		{
			v.z = (float)data[2];
		}
		return v;
	}
}
