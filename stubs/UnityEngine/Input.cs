// Stand-in for Unity: Input, fed by the host (keys, mouse buttons, mouse position, touches).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
	}

	public enum TouchPhase
	{
		Began,
		Stationary
	}

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> fed = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static readonly bool[] buttonsFed = new bool[3], buttonsHeld = new bool[3], buttonsUp = new bool[3];
		static int touchesFed, touches, touchesBefore;

		// screen coordinates; the host sets it
		public static Vector3 mousePosition { get; set; }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				fed.Add(key);
			else
				fed.Remove(key);
		}

		public static void SetMouseButton(int button, bool down)
		{
			buttonsFed[button] = down;
		}

		public static void SetTouchCount(int n)
		{
			touchesFed = n;
		}

		// at the start of each frame: what was fed becomes this frame's state and edges
		internal static void NewFrame()
		{
			released.Clear();
			foreach (KeyCode k in held)
				if (!fed.Contains(k))
					released.Add(k);
			held.Clear();
			held.UnionWith(fed);
			for (int i = 0; i < 3; i++)
			{
				buttonsUp[i] = !buttonsFed[i] && buttonsHeld[i];
				buttonsHeld[i] = buttonsFed[i];
			}
			touchesBefore = touches;
			touches = touchesFed;
		}

		internal static void Reset()
		{
			fed.Clear();
			held.Clear();
			released.Clear();
			for (int i = 0; i < 3; i++)
				buttonsFed[i] = buttonsHeld[i] = buttonsUp[i] = false;
			touchesFed = touches = touchesBefore = 0;
			mousePosition = Vector3.zero;
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return released.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return buttonsHeld[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return buttonsUp[button];
		}

		public static int touchCount
		{
			get { return touches; }
		}

		// every touch is at the mouse position; it begins on the frame it appears
		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touches)
				throw new System.ArgumentException("Index out of bounds.");
			return new Touch
			{
				position = mousePosition,
				phase = index < touchesBefore ? TouchPhase.Stationary : TouchPhase.Began
			};
		}
	}
}
