using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Every client of a match replays it from the same seeds, so Outsmart.Random must give the same
	/// sequence for the same seed, keep to its ranges, and RandomDistribution must sample the shape
	/// it describes.
	/// </summary>
	public class RandomTests
	{
		[Fact]
		public void SameSeedGivesSameSequence()
		{
			var a = new Outsmart.Random(1234);
			var b = new Outsmart.Random(1234);
			var c = new Outsmart.Random(1235);
			var first = new List<int>();
			var other = new List<int>();
			for (int i = 0; i < 100; i++)
			{
				int value = a.Range(0, 1000000);
				first.Add(value);
				Assert.Equal(value, b.Range(0, 1000000));
				other.Add(c.Range(0, 1000000));
			}
			Assert.NotEqual(first, other);

			// Fixed draws and coin flips come from the same sequence.
			Assert.Equal(a.RangeInclusive((Fixed)1, (Fixed)2), b.RangeInclusive((Fixed)1, (Fixed)2));
			Assert.Equal(a.Binary(), b.Binary());
		}

		[Fact]
		public void RangesKeepTheirBoundsAndCoverThem()
		{
			var random = new Outsmart.Random(7);
			Assert.Equal(-10, random.Range(-10, -10));
			Assert.Equal(5, random.RangeInclusive(5, 5));

			var seen = new bool[21];
			var seenInclusive = new bool[21];
			for (int i = 0; i < 5000; i++)
			{
				int value = random.Range(-10, 10);
				Assert.InRange(value, -10, 9);
				seen[value + 10] = true;
				int inclusive = random.RangeInclusive(-10, 10);
				Assert.InRange(inclusive, -10, 10);
				seenInclusive[inclusive + 10] = true;
				Fixed f = random.RangeInclusive((Fixed)0.5, (Fixed)1.5);
				Assert.True(f >= (Fixed)0.5 && f <= (Fixed)1.5);
			}
			Assert.DoesNotContain(false, seenInclusive);
			Assert.False(seen[20]);
			Assert.Equal(20, new List<bool>(seen).FindAll(s => s).Count);

			int trues = 0;
			for (int i = 0; i < 10000; i++)
			{
				if (random.Binary()) trues++;
			}
			Assert.InRange(trues, 4700, 5300);
		}

		[Fact]
		public void DistributionSamplesConcentrateAroundMean()
		{
			var random = new Outsmart.Random(99);
			var d = new Outsmart.RandomDistribution(500, 1000, 750, 100);
			var counts = new int[501];
			for (int i = 0; i < 40000; i++)
			{
				int sample = d.Sample(random);
				Assert.InRange(sample, 500, 1000);
				counts[sample - 500]++;
			}

			// At distance Falloff from Mean the chance has halved: compare 10-wide bands.
			int nearMean = Band(counts, 745, 755);
			int atFalloff = Band(counts, 845, 855) + Band(counts, 645, 655);
			Assert.InRange(atFalloff / 2.0 / nearMean, 0.4, 0.6);
			Assert.True(Band(counts, 500, 510) < nearMean / 4);

			// The same seed samples the same values; no falloff means always the mean.
			Assert.Equal(new Outsmart.RandomDistribution(0, 10, 5, 6).Sample(new Outsmart.Random(3)),
			             new Outsmart.RandomDistribution(0, 10, 5, 6).Sample(new Outsmart.Random(3)));
			Assert.Equal(7, new Outsmart.RandomDistribution(0, 10, 7, 0).Sample(random));

			var lerped = new Outsmart.RandomDistribution();
			lerped.Lerp(new Outsmart.RandomDistribution(0, 10, 4, 2), new Outsmart.RandomDistribution(10, 30, 8, 4), (Fixed)0.5);
			Assert.Equal(new[] { 5, 20, 6, 3 }, new[] { lerped.Min, lerped.Max, lerped.Mean, lerped.Falloff });
		}

		private static int Band(int[] counts, int from, int to)
		{
			int sum = 0;
			for (int v = from; v <= to; v++)
			{
				sum += counts[v - 500];
			}
			return sum;
		}
	}
}
