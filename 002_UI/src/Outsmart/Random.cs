using System;

namespace Outsmart
{
	/// <summary>
	/// Seeded deterministic random numbers for the simulators: the same seed gives the same sequence
	/// on every machine. The generator is xorshift64* (64-bit state, integer operations only); the
	/// seed is spread over the state with one SplitMix64 step. Ranges are drawn without bias
	/// (Lemire's multiply-and-reject), from the high bits of each output.
	/// </summary>
	public class Random
	{
		private ulong state;

		/// <summary>
		/// Seeded from the clock, like System.Random; simulators pass their seed instead.
		/// </summary>
		public Random() : this(Environment.TickCount)
		{
		}

		public Random(int seed)
		{
			ulong z = (ulong)(uint)seed + 0x9E3779B97F4A7C15UL;
			z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
			z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
			z ^= z >> 31;
			// xorshift never leaves the all-zero state, so that one is replaced.
			state = z != 0 ? z : 0x9E3779B97F4A7C15UL;
		}

		/// <summary>
		/// An int in [min, max). An empty range (max at or below min) returns min, so Range(3, 3) is 3.
		/// </summary>
		public int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return (int)(min + (long)Below((ulong)((long)max - min)));
		}

		/// <summary>
		/// An int in [min, max]; max below min returns min.
		/// </summary>
		public int RangeInclusive(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return (int)(min + (long)Below((ulong)((long)max - min) + 1));
		}

		/// <summary>
		/// A Fixed in [min, max], uniform over its 1/65536 steps; max below min returns min.
		/// </summary>
		public Fixed RangeInclusive(Fixed min, Fixed max)
		{
			if (max <= min)
			{
				return min;
			}
			ulong span = (ulong)(max.RawValue - min.RawValue);
			return Fixed.FromRaw(min.RawValue + (long)Below(span + 1));
		}

		/// <summary>
		/// True or false with equal chance.
		/// </summary>
		public bool Binary()
		{
			return (Next() >> 63) != 0;
		}

		/// <summary>
		/// Uniform in [0, n) for n of 1 or more.
		/// </summary>
		internal ulong Below(ulong n)
		{
			UInt128 m = (UInt128)Next() * n;
			ulong low = (ulong)m;
			if (low < n)
			{
				ulong threshold = (0UL - n) % n;
				while (low < threshold)
				{
					m = (UInt128)Next() * n;
					low = (ulong)m;
				}
			}
			return (ulong)(m >> 64);
		}

		private ulong Next()
		{
			state ^= state >> 12;
			state ^= state << 25;
			state ^= state >> 27;
			return state * 0x2545F4914F6CDD1DUL;
		}
	}
}
