/*
 * Quality settings, with Auto first and then VeryLow through VeryHigh in declared order.
 */
namespace Quality {
	public enum Level {
		Auto,
		VeryLow,
		Low,
		Medium,
		High,
		VeryHigh
	}
}
