using System;

namespace Outsmart
{
	/// <summary>
	/// Runtime side of Proto.RandomDistribution (the same min/max/mean/falloff numbers), the way the
	/// global Int32Distribution wraps Proto.Int32Distribution. Samples are ints in [Min, Max],
	/// concentrated around Mean: the chance of a value at distance d from Mean is
	/// Falloff² / (Falloff² + d²) of the chance of Mean itself, so it has halved at d = Falloff.
	/// A Falloff of 0 or less always gives Mean (clamped into [Min, Max]).
	/// </summary>
	[Serializable]
	public class RandomDistribution
	{
		public RandomDistribution()
		{
			Data = new Proto.RandomDistribution();
		}

		public RandomDistribution(int min, int max, int mean, int falloff) : this()
		{
			Min = min;
			Max = max;
			Mean = mean;
			Falloff = falloff;
		}

		public Proto.RandomDistribution Data { get; private set; }

		public int Min { get { return Data.min; } set { Data.min = value; } }
		public int Max { get { return Data.max; } set { Data.max = value; } }
		public int Mean { get { return Data.mean; } set { Data.mean = value; } }
		public int Falloff { get { return Data.falloff; } set { Data.falloff = value; } }

		/// <summary>
		/// Draws a value uniformly in [Min, Max] and keeps it with the chance above, else draws again.
		/// Integer arithmetic only, so a seeded Random gives the same samples everywhere.
		/// </summary>
		public int Sample(Random random)
		{
			if (Max <= Min)
			{
				return Min;
			}

			int mean = Math.Min(Math.Max(Mean, Min), Max);
			if (Falloff <= 0)
			{
				return mean;
			}

			UInt128 falloff2 = (UInt128)((ulong)Falloff * (ulong)Falloff);
			while (true)
			{
				int value = random.RangeInclusive(Min, Max);
				ulong distance = (ulong)Math.Abs((long)value - mean);
				UInt128 total = falloff2 + (UInt128)distance * distance;
				UInt128 keep = falloff2;
				while (total > ulong.MaxValue)
				{
					total >>= 1;
					keep >>= 1;
				}
				if (random.Below((ulong)total) < (ulong)keep)
				{
					return value;
				}
			}
		}

		/// <summary>
		/// Sets each number to a + (b - a) * f, rounded half away from zero.
		/// </summary>
		public void Lerp(RandomDistribution a, RandomDistribution b, Fixed f)
		{
			Min = Fixed.RoundToInt(Fixed.Lerp(a.Min, b.Min, f));
			Max = Fixed.RoundToInt(Fixed.Lerp(a.Max, b.Max, f));
			Mean = Fixed.RoundToInt(Fixed.Lerp(a.Mean, b.Mean, f));
			Falloff = Fixed.RoundToInt(Fixed.Lerp(a.Falloff, b.Falloff, f));
		}

		public override string ToString()
		{
			return "[" + Min + ", " + Max + "] mean " + Mean + " falloff " + Falloff;
		}
	}
}
