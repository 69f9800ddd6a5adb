// Stands in for Unity's engine class Random (UnityEngine): Range (int: max exclusive; float: max
// inclusive), value and insideUnitSphere.
using System;

namespace UnityEngine
{
	public static class Random
	{
		// Seeded, and seeded again by Loop.Reset, so a run of the host or a test plays the same way each time.
		const int Seed = 1;
		static readonly object s_Lock = new object();
		static System.Random s_Random = new System.Random(Seed);

		internal static void Reset()
		{
			lock (s_Lock) s_Random = new System.Random(Seed);
		}

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value
		{
			get
			{
				lock (s_Lock) return (float)(s_Random.Next(0, 0x1000001) / (double)0x1000000);
			}
		}

		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>An int in [min, max); min when max &lt;= min.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			lock (s_Lock) return s_Random.Next(min, max);
		}

		/// <summary>A point inside the sphere of radius 1, uniformly.</summary>
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}
	}
}
