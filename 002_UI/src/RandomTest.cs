/*
 * Runs self-checks on a random number source and on weighted distributions when the scene starts,
 * and reports the results to the Unity console. Start first checks that ranges with equal bounds
 * return the bound. It then draws a million values per range to confirm that every integer in the
 * half-open and inclusive ranges appears and that none falls outside. It also compares how often
 * Binary returns true and false, and logs a histogram of samples for three distributions. Failures
 * are logged rather than thrown, so every test runs even after one fails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomTest : MonoBehaviour
{
	private const int Iterations = 1000000;

	private void Start()
	{
		var random = new Outsmart.Random();

		// These checks expect Range(x, x) to return x, even though the half-open interval [x, x)
		// holds no values.
		Assert(random.Range(-10, -10) == -10, "Zero range, -10");
		Assert(random.Range(-1, -1) == -1, "Zero range, -1");
		Assert(random.Range(0, 0) == 0, "Zero range");
		Assert(random.Range(1, 1) == 1, "Zero range, 1");
		Assert(random.Range(10, 10) == 10, "Zero range, 10");

		Assert(random.RangeInclusive(-10, -10) == -10, "Zero range, -10");
		Assert(random.RangeInclusive(-1, -1) == -1, "Zero range, -1");
		Assert(random.RangeInclusive(0, 0) == 0, "Zero range");
		Assert(random.RangeInclusive(1, 1) == 1, "Zero range, 1");
		Assert(random.RangeInclusive(10, 10) == 10, "Zero range, 10");

		TestRange(random, 0, 1, Iterations);
		TestRange(random, 0, 10, Iterations);
		TestRange(random, -10, 10, Iterations);
		TestRange(random, -10123, 32130, Iterations);
		TestRange(random, 83678, 94828, Iterations);

		TestBinary(random, Iterations);
		
		TestSample(random, new Outsmart.RandomDistribution(0, 10, 5, 6), Iterations);
		TestSample(random, new Outsmart.RandomDistribution(500, 1000, 750, 500), Iterations);
		TestSample(random, new Outsmart.RandomDistribution(500, 1000, 750, 250), Iterations);
		Debug.Log("Random tests complete.");
	}

	private void TestRange(Outsmart.Random random, int rangeMin, int rangeMax, int iterations)
	{
		// Number of distinct values Range can return. For example, -10 to 10 gives 20 slots; the
		// inclusive test below needs one more.
		var rangeCount = rangeMax - rangeMin;

		var generate = new bool[rangeCount];

		// Test Range = [x, y)
		for (var i = 0; i < iterations; i++)
		{
			var result = random.Range(rangeMin, rangeMax);

			if (result < rangeMin || result >= rangeMax)
			{
				Debug.LogError("Random: Out of range!");
				// Skipping here matters because an out-of-range result would index outside the
				// array.
				continue;
			}

			// Offsets the result so the minimum maps to slot 0. For example, -10 in the range -10
			// to 10 marks slot 0.
			generate[result - rangeMin] = true;
		}

		var list = new List<string>();

		for (var i = rangeMin; i < rangeMax; i++)
		{
			if (!generate[i - rangeMin])
			{
				list.Add(i.ToString());
			}
		}

		if (list.Count > 0)
		{
			Debug.LogError("Random doesn't generate some expected values: " + string.Join(",", list.ToArray()));
		}


		// Test inclusive range = [x, y]
		var generateInclusive = new bool[rangeCount + 1];
		
		for (var i = 0; i < iterations; i++)
		{
			var result = random.RangeInclusive(rangeMin, rangeMax);

			if (result < rangeMin || result > rangeMax)
			{
				Debug.LogError("RandomInclusive: Out of range!");
				continue;
			}

			generateInclusive[result - rangeMin] = true;
		}

		var list2 = new List<string>();
		for (var i = rangeMin; i <= rangeMax; i++)
		{
			if (!generateInclusive[i - rangeMin])
			{
				list2.Add(i.ToString());
			}
		}

		if (list2.Count > 0)
		{
			Debug.LogError("RandomInc doesn't generate some expected values: " + string.Join(",", list2.ToArray()));
		}
	}

	private void TestBinary(Outsmart.Random random, int iterations, float tolerance = 0.01f)
	{
		var count = new int[2];
		
		for (var i = 0; i < iterations; i++)
		{
			var result = random.Binary();
			count[result ? 1 : 0] += 1;
		}

		float f = count[0];
		float t = count[1];
		
		// Ratio of false to true counts. For example, 502000 / 498000 ≈ 1.008 is within the
		// default 0.01 tolerance, and 1.02 is not.
		var fraction = f / t;
		
		if (Mathf.Abs(fraction - 1f) > tolerance)
		{
			Debug.Log("Binary() does not appear to have a uniform distribution.");
		}
	}

	private void TestSample(Outsmart.Random random, Outsmart.RandomDistribution d, int iterations)
	{
		var min = d.Min;
		var max = d.Max;
		var range = max - min;

		// Real time is used so the measured duration covers only the sampling loop.
		var start = Time.realtimeSinceStartup;
		
		// Sized to hold every value from Min through Max inclusive, indexed by sample - Min.
		var array = new int[range + 1];

		for (var i = 0; i < iterations; i++)
		{
			var sample = d.Sample(random);
			
			array[sample - min] += 1;
		}

		var end = Time.realtimeSinceStartup;

		var dt = end - start;
		
		var pr = new List<string>();

		var sum = 0f;
		
		for (var i = 0; i < range + 1; i++)
		{
			// Observed frequency of each value; the logged sum of all frequencies should come out
			// near 1.
			var probability = (float)array[i] / (float)iterations;

			sum += probability;

			pr.Add((i + min) + ":" + string.Format("{0:0.0000}", probability));
		}

		Debug.Log("Sample(" + d + ", dt: " + dt + ", pr: " + sum + ") -> probabilities " + string.Join(", ", pr.ToArray()));
	}

	private void Assert(bool expression, string message)
	{
		if (!expression)
		{
			Debug.LogError("Assertion failed: " + message);
		}
	}
}
