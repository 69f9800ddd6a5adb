using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Fixed is the number type of every simulator: its arithmetic must be exact where 1/65536 steps
	/// allow, and its rounding rules must hold on every machine.
	/// </summary>
	public class FixedTests
	{
		[Fact]
		public void ArithmeticMixesFixedAndInt()
		{
			Fixed half = (Fixed)1 / 2;
			Assert.Equal((Fixed)0.5, half);
			Assert.Equal((Fixed)2.5, half + 2);
			Assert.Equal((Fixed)(-1.5), half - 2);
			Assert.Equal((Fixed)7.5, 3 * (Fixed)2.5);
			Assert.Equal((Fixed)(-0.25), (Fixed)(-1) / 4);
			Assert.Equal(-half, (Fixed)(-0.5));
			Assert.True(half < 1 && half > 0 && (Fixed)3 >= 3 && (Fixed)3 <= 3);

			// Products of large values do not overflow the intermediate result.
			Assert.Equal((Fixed)10000000000L, (Fixed)100000 * 100000);
			Assert.Equal((Fixed)100000, (Fixed)10000000000L / 100000);
		}

		[Fact]
		public void RoundToIntRoundsHalfAwayFromZeroAndIntValueTruncates()
		{
			Assert.Equal(3, Fixed.RoundToInt((Fixed)2.5));
			Assert.Equal(-3, Fixed.RoundToInt((Fixed)(-2.5)));
			Assert.Equal(2, ((Fixed)2.4).RoundToInt());
			Assert.Equal(267, Fixed.RoundToInt((Fixed)1200 / (Fixed)4.5));

			Assert.Equal(2, ((Fixed)2.9).IntValue);
			Assert.Equal(-2, ((Fixed)(-2.9)).IntValue);
			Assert.Equal(-2, (int)(Fixed)(-2.9));

			// Each rounding is to the nearest 1/65536, so a third times three is just below one.
			Fixed third = (Fixed)1 / 3;
			Assert.True(third * 3 < 1);
			Assert.Equal(1, Fixed.RoundToInt(third * 3));
		}

		[Fact]
		public void LerpClampAndFraction()
		{
			Assert.Equal((Fixed)6, Fixed.Lerp(4, 8, (Fixed)0.5));
			Assert.Equal((Fixed)12, Fixed.Lerp(4, 8, 2));
			Assert.Equal((Fixed)0, Fixed.Clamp01(-3));
			Assert.Equal((Fixed)1, Fixed.Clamp01((Fixed)1.5));
			Assert.Equal((Fixed)50, Fixed.Clamp(80, 0, (Fixed)50));
			Assert.Equal((Fixed)0.25, Fixed.Fraction(0, 200, 50));
			Assert.Equal((Fixed)0, Fixed.Fraction(0, 100, -20));
			Assert.Equal((Fixed)1, Fixed.Fraction(0, 100, 130));
			Assert.Equal((Fixed)0, Fixed.Fraction(0, 0, 5));
			Assert.Equal((Fixed)3, Fixed.Max(1, 3));
			Assert.Equal((Fixed)1.5, Fixed.Abs((Fixed)(-1.5)));
		}
	}
}
