// Stands in for Unity's engine class Time (UnityEngine). The clock is deterministic: each frame of the
// stand-in loop advances it by a fixed step (UnityStubs.Loop.FrameTime), scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static float s_UnscaledTime;
		internal static float s_LevelLoadTime;
		internal static float s_TimeScale = 1f;
		internal static float s_FixedDeltaTime = 0.02f;
		internal static int s_FrameCount;

		/// <summary>Game time at the start of this frame.</summary>
		public static float time { get { return s_Time; } }

		public static float deltaTime { get { return s_DeltaTime; } }

		public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = value; } }

		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }

		/// <summary>Unscaled time since the program started; advances one fixed step per frame and keeps running across
		/// resets, as the game's statics that hold real-time stamps (the back button's lockout, the loading tip's expiry) do.</summary>
		public static float realtimeSinceStartup { get { return s_UnscaledTime; } }

		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }

		public static int frameCount { get { return s_FrameCount; } }

		internal static void Reset()
		{
			s_Time = s_DeltaTime = s_LevelLoadTime = 0f;
			s_TimeScale = 1f;
			s_FixedDeltaTime = 0.02f;
			s_FrameCount = 0;
		}
	}
}
