// Stands in for Unity's engine class Debug (UnityEngine): logs to the console (warnings and errors
// to stderr) and to UnityStubs.Logs for the host and tests.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { UnityStubs.Logs.Write(UnityStubs.LogKind.Log, ToText(message)); }

		public static void Log(object message, Object context) { Log(message); }

		public static void LogWarning(object message) { UnityStubs.Logs.Write(UnityStubs.LogKind.Warning, ToText(message)); }

		public static void LogWarning(object message, Object context) { LogWarning(message); }

		public static void LogError(object message) { UnityStubs.Logs.Write(UnityStubs.LogKind.Error, ToText(message)); }

		public static void LogError(object message, Object context) { LogError(message); }

		public static void LogException(Exception exception) { UnityStubs.Logs.Write(UnityStubs.LogKind.Exception, exception == null ? "Null" : exception.ToString()); }

		static string ToText(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
