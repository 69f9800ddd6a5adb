/*
 * Static wrappers that forward to Unity's Debug console; the LogWarning overload that takes an
 * exception calls Debug.LogException, so its output is logged as an exception.
 */
using System;
using UnityEngine;

namespace Service {
	public class Logger {
		public static void Log(string message) {
			UnityEngine.Debug.Log(message);
		}

		public static void LogError(string message) {
			UnityEngine.Debug.LogError(message);
		}

		public static void LogWarning(string message) {
			UnityEngine.Debug.LogWarning(message);
		}

		public static void LogWarning(System.Exception exception) {
			UnityEngine.Debug.LogException(exception);
		}
	}
}
