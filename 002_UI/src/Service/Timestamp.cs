using System;

namespace Service {
	/// <summary>
	/// Server timestamps are milliseconds since the Unix epoch, in UTC.
	/// </summary>
	public static class Timestamp {
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static DateTime GetDateTime(long timestamp) {
			return Epoch.AddMilliseconds(timestamp);
		}
	}
}
