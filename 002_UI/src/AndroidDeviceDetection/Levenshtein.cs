using System;

namespace AndroidDeviceDetection {
	/// <summary>
	/// The edit distance between two strings: the fewest single-character insertions, deletions
	/// and substitutions that turn one into the other. Case-sensitive.
	/// </summary>
	public static class Levenshtein {

		public static int Distance(string a, string b) {
			a = a ?? string.Empty;
			b = b ?? string.Empty;
			// Two rows of the table suffice: the previous row and the one being filled.
			int[] previous = new int[b.Length + 1];
			int[] current = new int[b.Length + 1];
			for (int j = 0; j <= b.Length; j++) {
				previous[j] = j;
			}
			for (int i = 1; i <= a.Length; i++) {
				current[0] = i;
				for (int j = 1; j <= b.Length; j++) {
					int cost = a[i - 1] == b[j - 1] ? 0 : 1;
					current[j] = Math.Min(Math.Min(current[j - 1] + 1, previous[j] + 1), previous[j - 1] + cost);
				}
				int[] swap = previous;
				previous = current;
				current = swap;
			}
			return previous[b.Length];
		}
	}
}
