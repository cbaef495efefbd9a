// Stand-in for Unity's engine (UnityEngine): Input (the mouse/finger and keys the host sets for each frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Menu, Home,
		UpArrow, DownArrow, LeftArrow, RightArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
	}

	public static class Input
	{
		static readonly Queue<(Vector3 pos, bool down)> sMouseNext = new Queue<(Vector3, bool)>();
		internal static readonly HashSet<KeyCode> sKeysNext = new HashSet<KeyCode>();
		static HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
		static bool sDown, sWasDown;
		static Vector3 sPos;

		public static Vector3 mousePosition { get { return sPos; } }
		public static bool GetMouseButton(int button) { return button == 0 && sDown; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && sDown && !sWasDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !sDown && sWasDown; }
		public static bool GetKeyDown(KeyCode key) { return sKeys.Contains(key); }

		// The host's mouse is also the one finger on the touch screen.
		public static int touchCount { get { return sDown || sWasDown ? 1 : 0; } }

		internal static void Set(Vector3 pos, bool down) { sMouseNext.Enqueue((pos, down)); }

		// Each frame takes the next queued mouse state (or keeps the last) and the keys pressed since the last frame.
		internal static void BeginFrame()
		{
			sWasDown = sDown;
			if (sMouseNext.Count > 0) (sPos, sDown) = sMouseNext.Dequeue();
			sKeys = new HashSet<KeyCode>(sKeysNext);
			sKeysNext.Clear();
		}
	}
}
