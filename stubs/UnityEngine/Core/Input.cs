// Stand-in for the engine (UnityEngine): Input state set by the host (buttons, axes, keys, mouse), Screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly HashSet<string> buttonsDown = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly bool[] mouse = new bool[3];
		static readonly bool[] mouseDown = new bool[3];
		static readonly bool[] mouseUp = new bool[3];

		public static Vector3 mousePosition { get; private set; }

		public static bool multiTouchEnabled { get; set; }

		// Host setters: a change shows as Down/Up during the next frame stepped.
		public static void SetButton(string name, bool held) { Set(buttons, buttonsDown, name, held); }

		public static void SetKey(KeyCode key, bool held) { Set(keys, keysDown, key, held); }

		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static void SetMousePosition(Vector3 position) { mousePosition = position; }

		public static void SetMouseButton(int button, bool held)
		{
			if( mouse[button] == held ) return;
			mouse[button] = held;
			if( held ) mouseDown[button] = true; else mouseUp[button] = true;
		}

		static void Set<T>(HashSet<T> held, HashSet<T> down, T id, bool value)
		{
			if( held.Contains(id) == value ) return;
			if( value ) { held.Add(id); down.Add(id); }
			else held.Remove(id);
		}

		/// <summary>
		/// A button name that was never set gives false in this stub, unlike Unity, which throws
		/// for a button that is not set up in the input manager.
		/// </summary>
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }

		/// <summary>
		/// The axis value comes back exactly as set, or 0 for an unknown name, unlike Unity, which
		/// applies the input manager's smoothing and throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0f;
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		public static bool GetMouseButton(int button) { return mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

		internal static void EndFrame()
		{
			buttonsDown.Clear();
			keysDown.Clear();
			for( int i = 0; i < 3; i++ ) { mouseDown[i] = false; mouseUp[i] = false; }
		}

		internal static void ResetState()
		{
			EndFrame();
			buttons.Clear();
			axes.Clear();
			keys.Clear();
			for( int i = 0; i < 3; i++ ) mouse[i] = false;
			mousePosition = Vector3.zero;
			multiTouchEnabled = false;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1280 by 720 in this stub, unlike Unity, which reports the
		/// real window or display size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool showCursor { get; set; } = true;
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		LeftShift = 304,
		LeftControl = 306,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
