// Stands in for Unity's engine input (UnityEngine): Input, Touch, TouchPhase and KeyCode. The state
// of each frame comes from UnityStubs.HostInput; the mouse mirrors the first touch, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		internal int m_FingerId;
		internal Vector2 m_Position;
		internal Vector2 m_PositionDelta;
		internal TouchPhase m_Phase;

		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
		public Vector2 deltaPosition { get { return m_PositionDelta; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	/// <summary>Unity's key codes: the ones the game reads and the ones a host would type.</summary>
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287,
		F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];
		static Vector3 s_MousePosition;
		static Vector3 s_MouseDelta;
		static bool s_MouseHeld, s_MouseDown, s_MouseUp;

		public static Vector3 mousePosition { get { return s_MousePosition; } }

		/// <summary>Mouse button 0 mirrors the first touch; other buttons are never pressed.</summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_MouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

		/// <summary>The host plays a touch device, whose first touch the mouse mirrors.</summary>
		public static bool touchSupported { get { return true; } }

		public static int touchCount { get { return s_Touches.Length; } }

		public static Touch GetTouch(int index) { return s_Touches[index]; }

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		/// <summary>"Mouse X"/"Mouse Y": mouse movement this frame (pixels x 0.1); "Horizontal"/"Vertical": arrow keys.</summary>
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Mouse X": return s_MouseDelta.x * 0.1f;
				case "Mouse Y": return s_MouseDelta.y * 0.1f;
				case "Horizontal": return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
				case "Vertical": return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
				default: return 0f;
			}
		}

		/// <summary>Takes this frame's input from the host's schedule.</summary>
		internal static void BeginFrame()
		{
			UnityStubs.HostInput.Frame next = UnityStubs.HostInput.Next();
			s_Down.Clear();
			s_Up.Clear();
			if (next != null)
			{
				foreach (KeyCode k in next.KeysDown)
				{
					s_Down.Add(k);
					s_Held.Add(k);
				}
				foreach (KeyCode k in next.KeysUp)
				{
					s_Up.Add(k);
					s_Held.Remove(k);
				}
			}
			bool wasHeld = s_MouseHeld;
			Vector3 previous = s_MousePosition;
			if (next != null && next.HasTouch)
			{
				Touch t = new Touch();
				t.m_Position = next.TouchPosition;
				t.m_PositionDelta = next.TouchDelta;
				t.m_Phase = next.Phase;
				s_Touches = new[] { t };
				s_MousePosition = new Vector3(t.m_Position.x, t.m_Position.y, 0f);
				s_MouseHeld = t.m_Phase != TouchPhase.Ended && t.m_Phase != TouchPhase.Canceled;
			}
			else
			{
				s_Touches = new Touch[0];
				s_MouseHeld = false;
			}
			s_MouseDown = s_MouseHeld && !wasHeld;
			s_MouseUp = !s_MouseHeld && wasHeld;
			s_MouseDelta = s_MousePosition - previous;
		}

		internal static void Reset()
		{
			s_Held.Clear();
			s_Down.Clear();
			s_Up.Clear();
			s_Touches = new Touch[0];
			s_MousePosition = s_MouseDelta = Vector3.zero;
			s_MouseHeld = s_MouseDown = s_MouseUp = false;
		}
	}
}
