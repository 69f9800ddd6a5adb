using System;
using System.Globalization;

/// <summary>
/// Deterministic fixed-point number used by every simulator, so that all machines of a match get the
/// same results. The raw value is a 64-bit integer with 16 fractional bits (1 is 65536) and all
/// arithmetic is integer arithmetic. Products and quotients drop the bits below 1/65536, truncating
/// toward zero. RoundToInt rounds half away from zero (2.5 gives 3, -2.5 gives -3); IntValue and the
/// int cast truncate toward zero (2.9 gives 2, -2.9 gives -2). Dividing by zero throws.
/// </summary>
public struct Fixed : IEquatable<Fixed>, IComparable<Fixed>
{
	private const int FractionBits = 16;
	private const long OneRaw = 1L << FractionBits;

	private readonly long raw;

	private Fixed(long raw)
	{
		this.raw = raw;
	}

	internal long RawValue { get { return raw; } }

	internal static Fixed FromRaw(long raw)
	{
		return new Fixed(raw);
	}

	/// <summary>
	/// Only for display and for Unity-side values; simulators keep working in Fixed.
	/// </summary>
	public float FloatValue { get { return (float)((double)raw / OneRaw); } }

	public int IntValue { get { return (int)(raw / OneRaw); } }

	public int RoundToInt()
	{
		long half = OneRaw / 2;
		return (int)(raw >= 0 ? (raw + half) / OneRaw : -((-raw + half) / OneRaw));
	}

	public static int RoundToInt(Fixed value)
	{
		return value.RoundToInt();
	}

	/// <summary>
	/// f is not clamped: f = 0.5 between 4 and 8 gives 6, f = 2 gives 12.
	/// </summary>
	public static Fixed Lerp(Fixed a, Fixed b, Fixed f)
	{
		return a + (b - a) * f;
	}

	public static Fixed Max(Fixed a, Fixed b)
	{
		return a.raw >= b.raw ? a : b;
	}

	public static Fixed Min(Fixed a, Fixed b)
	{
		return a.raw <= b.raw ? a : b;
	}

	public static Fixed Clamp(Fixed value, Fixed min, Fixed max)
	{
		return value.raw < min.raw ? min : value.raw > max.raw ? max : value;
	}

	public static Fixed Clamp01(Fixed value)
	{
		return Clamp(value, 0, 1);
	}

	public static Fixed Abs(Fixed value)
	{
		return value.raw < 0 ? new Fixed(-value.raw) : value;
	}

	/// <summary>
	/// Where value lies between min and max, clamped to [0, 1]: Fraction(0, 200, 50) is 0.25.
	/// An empty range (max equal to min) gives 0.
	/// </summary>
	public static Fixed Fraction(Fixed min, Fixed max, Fixed value)
	{
		if (max.raw == min.raw)
		{
			return new Fixed(0);
		}
		return Clamp01((value - min) / (max - min));
	}

	public static implicit operator Fixed(int value)
	{
		return new Fixed((long)value << FractionBits);
	}

	public static explicit operator Fixed(long value)
	{
		return new Fixed(value << FractionBits);
	}

	/// <summary>
	/// Rounds to the nearest 1/65536, half away from zero. Content numbers come in as doubles and
	/// are converted once, so the simulation itself never touches floating point.
	/// </summary>
	public static explicit operator Fixed(double value)
	{
		return new Fixed((long)Math.Round(value * OneRaw, MidpointRounding.AwayFromZero));
	}

	public static explicit operator Fixed(float value)
	{
		return (Fixed)(double)value;
	}

	public static explicit operator int(Fixed value)
	{
		return value.IntValue;
	}

	public static explicit operator float(Fixed value)
	{
		return value.FloatValue;
	}

	public static explicit operator double(Fixed value)
	{
		return (double)value.raw / OneRaw;
	}

	public static Fixed operator +(Fixed a, Fixed b)
	{
		return new Fixed(a.raw + b.raw);
	}

	public static Fixed operator -(Fixed a, Fixed b)
	{
		return new Fixed(a.raw - b.raw);
	}

	public static Fixed operator -(Fixed a)
	{
		return new Fixed(-a.raw);
	}

	public static Fixed operator *(Fixed a, Fixed b)
	{
		return new Fixed((long)((Int128)a.raw * b.raw / OneRaw));
	}

	public static Fixed operator /(Fixed a, Fixed b)
	{
		return new Fixed((long)(((Int128)a.raw << FractionBits) / b.raw));
	}

	public static bool operator ==(Fixed a, Fixed b)
	{
		return a.raw == b.raw;
	}

	public static bool operator !=(Fixed a, Fixed b)
	{
		return a.raw != b.raw;
	}

	public static bool operator <(Fixed a, Fixed b)
	{
		return a.raw < b.raw;
	}

	public static bool operator >(Fixed a, Fixed b)
	{
		return a.raw > b.raw;
	}

	public static bool operator <=(Fixed a, Fixed b)
	{
		return a.raw <= b.raw;
	}

	public static bool operator >=(Fixed a, Fixed b)
	{
		return a.raw >= b.raw;
	}

	public bool Equals(Fixed other)
	{
		return raw == other.raw;
	}

	public override bool Equals(object obj)
	{
		return obj is Fixed && ((Fixed)obj).raw == raw;
	}

	public override int GetHashCode()
	{
		return raw.GetHashCode();
	}

	public int CompareTo(Fixed other)
	{
		return raw.CompareTo(other.raw);
	}

	public override string ToString()
	{
		return ((double)raw / OneRaw).ToString(CultureInfo.InvariantCulture);
	}
}
