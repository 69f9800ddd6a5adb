namespace Outsmart
{
	/// <summary>
	/// A closed range of Fixed values [Min, Max]; Sample draws uniformly from it with a seeded Random,
	/// so a simulator gets the same values on every machine.
	/// </summary>
	public class RandomRange
	{
		public RandomRange(Fixed min, Fixed max)
		{
			Min = min;
			Max = max;
		}

		public Fixed Min { get; private set; }
		public Fixed Max { get; private set; }

		/// <summary>
		/// False only for the range [0, 0], e.g. a status that lasts no time.
		/// </summary>
		public bool NonZero { get { return Min != 0 || Max != 0; } }

		/// <summary>
		/// A value in [Min, Max]; Min when Max is not above it. An equal Min and Max draws nothing from
		/// random.
		/// </summary>
		public Fixed Sample(Random random)
		{
			return random.RangeInclusive(Min, Max);
		}

		public override string ToString()
		{
			return "[" + Min + ", " + Max + "]";
		}
	}
}
