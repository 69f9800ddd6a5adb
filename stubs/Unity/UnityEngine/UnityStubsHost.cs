// The stand-in's host API (namespace UnityStubs, not Unity's): the frame loop, scene builders, host
// input, logs and application state, used by the host program, tests and the other stand-ins.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace UnityStubs
{
	/// <summary>
	/// Unity's main loop. One Frame(): game time advances by FrameTime * Time.timeScale, host input for
	/// the frame is applied, posted actions run, then Start (pending) -> FixedUpdate (once per fixed step
	/// of scaled time) -> Update -> Invoke -> coroutines -> LateUpdate -> WaitForEndOfFrame coroutines
	/// -> end-of-frame Destroy -> level load. Everything runs on the thread that calls Frame() except Post/BeginWork/EndWork.
	/// </summary>
	public static class Loop
	{
		public const float FrameTime = 1f / 30f;

		static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static int s_Work;
		static double s_LastFrameSeconds;
		static int s_MainThread = Thread.CurrentThread.ManagedThreadId;

		/// <summary>True on the loop's thread (the thread that runs Frame(); before the first frame, the one that first used Loop).</summary>
		public static bool IsMainThread { get { return Thread.CurrentThread.ManagedThreadId == s_MainThread; } }

		/// <summary>Thread-safe: runs the action on the loop at the start of the next frame.</summary>
		public static void Post(Action action)
		{
			if (action != null) s_Posted.Enqueue(action);
		}

		/// <summary>Runs one frame; while outside work is in flight it first waits until FrameTime of real time has passed since the last frame.</summary>
		public static void Frame()
		{
			if (Volatile.Read(ref s_Work) > 0)
			{
				double wait = s_LastFrameSeconds + FrameTime - s_Clock.Elapsed.TotalSeconds;
				if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			}
			s_LastFrameSeconds = s_Clock.Elapsed.TotalSeconds;
			s_MainThread = Thread.CurrentThread.ManagedThreadId;
			Engine.RunFrame();
		}

		/// <summary>Runs frames for that many seconds of unscaled time (seconds / FrameTime frames, at least one).</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Runs frames until done() is true (checked before each frame) or maxSeconds of unscaled time pass; returns done().</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			int frames = (int)Math.Round(maxSeconds / FrameTime);
			for (int i = 0; i < frames; i++)
			{
				if (done()) return true;
				Frame();
			}
			return done();
		}

		/// <summary>Thread-safe: one more piece of outside work (HTTP) in flight.</summary>
		public static void BeginWork() { Interlocked.Increment(ref s_Work); }

		/// <summary>Thread-safe: that work has finished.</summary>
		public static void EndWork() { Interlocked.Decrement(ref s_Work); }

		/// <summary>Outside work in flight now.</summary>
		public static int WorkInFlight { get { return Volatile.Read(ref s_Work); } }

		/// <summary>Destroys every scene object (with OnDisable/OnDestroy), drops coroutines, invokes, posted actions and the pending level, resets Time, Input and Application state. Scene registrations and PlayerPrefs stay.</summary>
		public static void Reset()
		{
			Engine.Reset();
			Action ignored;
			while (s_Posted.TryDequeue(out ignored)) { }
			UnityEngine.Time.Reset();
			UnityEngine.Input.Reset();
			UnityEngine.Random.Reset();
			HostInput.Clear();
			UnityEngine.Application.Reset();
			HostApp.Reset();
		}

		internal static void RunPosted()
		{
			int count = s_Posted.Count;
			Action action;
			while (count-- > 0 && s_Posted.TryDequeue(out action))
			{
				try { action(); }
				catch (Exception e) { UnityEngine.Debug.LogException(e); }
			}
		}
	}

	/// <summary>The scenes of the build: Application.LoadLevel(index or name) runs the builder, which creates the scene's objects.</summary>
	public static class Scenes
	{
		static readonly SortedDictionary<int, KeyValuePair<string, Action>> s_Scenes = new SortedDictionary<int, KeyValuePair<string, Action>>();

		public static void Register(int index, string name, Action build)
		{
			s_Scenes[index] = new KeyValuePair<string, Action>(name, build);
		}

		/// <summary>Loads a level at once (as Unity does at program start, with level 0): no frame needed.</summary>
		public static void LoadNow(int index) { Engine.LoadLevelNow(index); }

		internal static bool TryGet(int index, out string name, out Action build)
		{
			KeyValuePair<string, Action> scene;
			bool found = s_Scenes.TryGetValue(index, out scene);
			name = scene.Key;
			build = scene.Value;
			return found;
		}

		internal static int IndexOf(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in s_Scenes)
				if (s.Value.Key == name) return s.Key;
			return -1;
		}
	}

	/// <summary>
	/// Input the host feeds to UnityEngine.Input, scheduled frame by frame from the next frame on.
	/// Touches are one at a time and queue behind each other; the mouse (button 0) mirrors the touch.
	/// </summary>
	public static class HostInput
	{
		internal sealed class Frame
		{
			public readonly List<KeyCode> KeysDown = new List<KeyCode>();
			public readonly List<KeyCode> KeysUp = new List<KeyCode>();
			public bool HasTouch;
			public Vector2 TouchPosition;
			public Vector2 TouchDelta;
			public TouchPhase Phase;
		}

		public const int SwipeMoveFrames = 4;

		static readonly List<Frame> s_Frames = new List<Frame>();
		static int s_KeyTail;
		static int s_TouchTail;
		static readonly object s_Lock = new object();

		/// <summary>The key goes down in one frame (GetKeyDown, GetKey) and up in the next (GetKeyUp).</summary>
		public static void KeyDown(KeyCode key)
		{
			lock (s_Lock)
			{
				At(s_KeyTail).KeysDown.Add(key);
				At(s_KeyTail + 1).KeysUp.Add(key);
				s_KeyTail += 2;
			}
		}

		/// <summary>A tap at screen pixel (x, y), origin bottom-left: Began in one frame, Ended in the next.</summary>
		public static void Touch(float x, float y)
		{
			lock (s_Lock)
			{
				Vector2 p = new Vector2(x, y);
				SetTouch(s_TouchTail, p, Vector2.zero, TouchPhase.Began);
				SetTouch(s_TouchTail + 1, p, Vector2.zero, TouchPhase.Ended);
				s_TouchTail += 2;
			}
		}

		/// <summary>A drag: Began at (x1, y1), Moved over SwipeMoveFrames frames, Ended at (x2, y2).</summary>
		public static void Swipe(float x1, float y1, float x2, float y2)
		{
			lock (s_Lock)
			{
				Vector2 from = new Vector2(x1, y1);
				Vector2 to = new Vector2(x2, y2);
				SetTouch(s_TouchTail, from, Vector2.zero, TouchPhase.Began);
				Vector2 last = from;
				for (int i = 1; i <= SwipeMoveFrames; i++)
				{
					Vector2 p = from + (to - from) * ((float)i / SwipeMoveFrames);
					SetTouch(s_TouchTail + i, p, p - last, TouchPhase.Moved);
					last = p;
				}
				SetTouch(s_TouchTail + SwipeMoveFrames + 1, to, Vector2.zero, TouchPhase.Ended);
				s_TouchTail += SwipeMoveFrames + 2;
			}
		}

		/// <summary>Frames of input still scheduled.</summary>
		public static int Pending { get { lock (s_Lock) return s_Frames.Count; } }

		static void SetTouch(int index, Vector2 position, Vector2 delta, TouchPhase phase)
		{
			Frame f = At(index);
			f.HasTouch = true;
			f.TouchPosition = position;
			f.TouchDelta = delta;
			f.Phase = phase;
		}

		static Frame At(int index)
		{
			while (s_Frames.Count <= index) s_Frames.Add(new Frame());
			return s_Frames[index];
		}

		internal static Frame Next()
		{
			lock (s_Lock)
			{
				if (s_KeyTail > 0) s_KeyTail--;
				if (s_TouchTail > 0) s_TouchTail--;
				if (s_Frames.Count == 0) return null;
				Frame f = s_Frames[0];
				s_Frames.RemoveAt(0);
				return f;
			}
		}

		internal static void Clear()
		{
			lock (s_Lock)
			{
				s_Frames.Clear();
				s_KeyTail = s_TouchTail = 0;
			}
		}
	}

	public enum LogKind
	{
		Log,
		Warning,
		Error,
		Exception,
	}

	/// <summary>Everything UnityEngine.Debug logs: echoed to the console (warnings and errors to stderr) and raised as Logged.</summary>
	public static class Logs
	{
		/// <summary>Echo to the console (default true).</summary>
		public static bool Echo = true;

		/// <summary>Raised on the logging thread for every message.</summary>
		public static event Action<LogKind, string> Logged;

		internal static void Write(LogKind kind, string message)
		{
			if (Echo)
			{
				if (kind == LogKind.Log) Console.Out.WriteLine(message);
				else Console.Error.WriteLine((kind == LogKind.Warning ? "Warning: " : kind == LogKind.Error ? "Error: " : "Exception: ") + message);
			}
			Action<LogKind, string> handler = Logged;
			if (handler != null) handler(kind, message);
		}
	}

	/// <summary>Application state the host sets or reads.</summary>
	public static class HostApp
	{
		/// <summary>What Application.platform answers (default WindowsPlayer).</summary>
		public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;

		/// <summary>The last URL passed to Application.OpenURL.</summary>
		public static string LastOpenedUrl;

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		/// <summary>Screen.width/height/dpi (default a 640x960 portrait phone at 326 dpi).</summary>
		public static int ScreenWidth = 640;
		public static int ScreenHeight = 960;
		public static float ScreenDpi = 326f;

		internal static void Reset()
		{
			Platform = RuntimePlatform.WindowsPlayer;
			LastOpenedUrl = null;
			QuitRequested = false;
			ScreenWidth = 640;
			ScreenHeight = 960;
			ScreenDpi = 326f;
		}
	}

	/// <summary>A yield instruction the coroutine runner polls each frame after Update (WWW, AsyncOperation and other stand-ins' waits).</summary>
	public interface IYieldWait
	{
		bool keepWaiting { get; }
	}
}
