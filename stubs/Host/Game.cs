// The host plays Unity's part: it registers the game's scenes, loads level 0, runs the frame loop and
// carries out a player's commands. This class is its API, used by the console program and by tests.
// Settings: the server comes from HTTP_PROXY (the HTTP stand-ins send every request through it, so
// the config URL reaches the stand-in server), PlayerPrefs live in the file UNITY_STUBS_PREFS.
using System;
using System.Globalization;
using UnityEngine;
using UnityStubs;

namespace Host
{
	public static class Game
	{
		/// <summary>How long press waits for its button to appear, and the longest settle after input.</summary>
		public const float PressWaitSeconds = 10f;
		/// <summary>Frames run after input once the input is played and no outside work is in flight.</summary>
		public const float SettleSeconds = 0.1f;
		/// <summary>The longest wait for a context to appear ("wait &lt;ContextClass&gt;").</summary>
		public const float ContextWaitSeconds = 30f;

		static bool s_Registered;

		/// <summary>Registers the scene builders: Preloader = level 0, Home = 1, SinglePlayer = 2.</summary>
		public static void RegisterScenes()
		{
			if (s_Registered)
				return;
			s_Registered = true;
			UnityStubs.Scenes.Register(0, "Preloader", SceneBuilder.Scene(PreloaderScene.Build));
			UnityStubs.Scenes.Register(1, "Home", SceneBuilder.Scene(HomeScene.Build));
			UnityStubs.Scenes.Register(2, "SinglePlayer", SceneBuilder.Scene(DungeonScene.Build));
		}

		/// <summary>Starts the game as Unity does: loads level 0 (no frame run yet).</summary>
		public static void Start()
		{
			RegisterScenes();
			UnityStubs.Scenes.LoadNow(0);
		}

		/// <summary>Ends the run: destroys every scene object (OnDisable/OnDestroy) and clears the loop.</summary>
		public static void Stop()
		{
			Loop.Reset();
		}

		/// <summary>True once the game called Application.Quit.</summary>
		public static bool QuitRequested { get { return HostApp.QuitRequested; } }

		/// <summary>Runs frames for that many seconds.</summary>
		public static void Run(float seconds)
		{
			Loop.Run(seconds);
		}

		/// <summary>Runs frames until done() or maxSeconds pass; returns done().</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			return Loop.RunUntil(done, maxSeconds);
		}

		/// <summary>True if a context of that class is on screen (see press).</summary>
		public static bool IsVisible(string contextClass)
		{
			return Ui.Find(contextClass).Count > 0;
		}

		/// <summary>
		/// A tap: "ContextClass.Method [args]" (or "ContextClass[i].Method" for the i-th visible one).
		/// Waits up to PressWaitSeconds for the context to appear, invokes the command, then settles.
		/// Throws HostCommandException when it can't.
		/// </summary>
		public static void Press(string command)
		{
			string[] words = Split(command);
			if (words.Length == 0)
				throw new HostCommandException("press: expected <ContextClass>.<Method> [args]");
			Input(words[0], target => Ui.Press(target, words[1..]));
		}

		/// <summary>Waits up to PressWaitSeconds for the target's context ("ContextClass[i].Member") to appear, acts on it as the widget would, then settles.</summary>
		static void Input(string target, Action<(string Class, int Index, string Method)> act)
		{
			var parts = Ui.Target(target);
			Loop.RunUntil(() => IsVisible(parts.Class), PressWaitSeconds);
			act(parts);
			Settle();
		}

		/// <summary>What the screen shows: level, UI state, dialog and the bound values of the visible root contexts (or of the contexts of that class).</summary>
		public static string Show(string contextClass = null)
		{
			return Ui.Show(contextClass);
		}

		/// <summary>Runs one command line (press, type, select, show, key, touch, swipe, wait; see README "Start"); returns what it prints, or null.</summary>
		public static string Execute(string line)
		{
			string[] words = Split(line);
			if (words.Length == 0)
				return null;
			string[] args = words[1..];
			switch (words[0])
			{
				case "press":
					Press(string.Join(" ", args));
					return null;
				case "show":
					return Show(args.Length > 0 ? args[0] : null);
				case "type":
					Need(words, 1);
					Input(args[0], target => Ui.Type(target, string.Join(" ", args[1..])));
					return null;
				case "select":
					Need(words, 2);
					Input(args[0], target => Ui.Select(target, (int)Number(args[1])));
					return null;
				case "key":
					Need(words, 1);
					KeyCode key;
					if (!Enum.TryParse(args[0], true, out key))
						throw new HostCommandException("key: no KeyCode '" + args[0] + "'");
					HostInput.KeyDown(key);
					Settle();
					return null;
				case "touch":
					Need(words, 2);
					HostInput.Touch(Number(args[0]), Number(args[1]));
					Settle();
					return null;
				case "swipe":
					Need(words, 4);
					HostInput.Swipe(Number(args[0]), Number(args[1]), Number(args[2]), Number(args[3]));
					Settle();
					return null;
				case "wait":
					Need(words, 1);
					float seconds;
					if (float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
						Loop.Run(seconds);
					else if (!Loop.RunUntil(() => IsVisible(args[0]), args.Length > 1 ? Number(args[1]) : ContextWaitSeconds))
						throw new HostCommandException("wait: no " + args[0] + " appeared");
					return null;
				default:
					throw new HostCommandException("unknown command '" + words[0] + "' (press, type, select, show, key, touch, swipe, wait, quit)");
			}
		}

		/// <summary>After input: runs frames until the scheduled input is played and no HTTP request is in flight (at most PressWaitSeconds), then SettleSeconds more.</summary>
		public static void Settle()
		{
			Loop.RunUntil(() => HostInput.Pending == 0 && Loop.WorkInFlight == 0, PressWaitSeconds);
			Loop.Run(SettleSeconds);
		}

		static string[] Split(string line)
		{
			return (line ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		}

		static void Need(string[] words, int count)
		{
			if (words.Length - 1 < count)
				throw new HostCommandException(words[0] + ": expected " + count + " argument(s)");
		}

		static float Number(string text)
		{
			float value;
			if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				throw new HostCommandException("'" + text + "' is not a number");
			return value;
		}
	}
}
