// Stands in for Unity's engine class Application and the enum RuntimePlatform (UnityEngine). Levels
// are the scene builders registered with UnityStubs.Scenes; LoadLevel happens at the end of the frame.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4,
	}

	public static class Application
	{
		internal static int s_LoadedLevel = -1;
		internal static string s_LoadedLevelName = "";
		static int s_TargetFrameRate = -1;

		/// <summary>Loads the level at the end of this frame: roots not kept by DontDestroyOnLoad are destroyed, then its builder runs.</summary>
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }

		public static void LoadLevel(string name)
		{
			int index = UnityStubs.Scenes.IndexOf(name);
			if (index < 0) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else Engine.RequestLevel(index);
		}

		public static int loadedLevel { get { return s_LoadedLevel; } }

		public static string loadedLevelName { get { return s_LoadedLevelName; } }

		public static bool isPlaying { get { return true; } }

		/// <summary>The platform the host says this runs as (UnityStubs.HostApp.Platform).</summary>
		public static RuntimePlatform platform { get { return UnityStubs.HostApp.Platform; } }

		public static int targetFrameRate { get { return s_TargetFrameRate; } set { s_TargetFrameRate = value; } }

		/// <summary>Records the URL in UnityStubs.HostApp.LastOpenedUrl and prints it.</summary>
		public static void OpenURL(string url)
		{
			UnityStubs.HostApp.LastOpenedUrl = url;
			Console.WriteLine("[OpenURL] " + url);
		}

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback s_LogCallback;
		static bool s_LogHooked;

		/// <summary>Unity 4's log hook: the one handler (a later call replaces it) gets every Debug message, on the thread that logs it.</summary>
		public static void RegisterLogCallback(LogCallback handler)
		{
			if (!s_LogHooked)
			{
				s_LogHooked = true;
				UnityStubs.Logs.Logged += (kind, message) =>
				{
					LogCallback callback = s_LogCallback;
					if (callback != null)
						callback(message, "", kind == UnityStubs.LogKind.Log ? LogType.Log : kind == UnityStubs.LogKind.Warning ? LogType.Warning : kind == UnityStubs.LogKind.Error ? LogType.Error : LogType.Exception);
				};
			}
			s_LogCallback = handler;
		}

		/// <summary>Sets UnityStubs.HostApp.QuitRequested; the host ends the program.</summary>
		public static void Quit() { UnityStubs.HostApp.QuitRequested = true; }

		internal static void Reset()
		{
			s_LoadedLevel = -1;
			s_LoadedLevelName = "";
			s_TargetFrameRate = -1;
		}
	}
}
