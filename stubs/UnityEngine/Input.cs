// Stand-in for UnityEngine.Input and Touch (Unity 4): keys and touches come from EngineHost.KeyDown/SetTouch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static readonly Dictionary<int, Vector2> touches = new Dictionary<int, Vector2>();

		public static bool multiTouchEnabled = true;

		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		public static Touch GetTouch(int index)
		{
			Vector2 position;
			if (!touches.TryGetValue(index, out position))
				throw new ArgumentException("Index out of bounds.");
			return new Touch { position = position };
		}

		internal static void Press(KeyCode key) { pressed.Add(key); }

		// A key pressed between frames is down (and held) for one frame, then up for one.
		internal static void NextFrame()
		{
			up = down;
			down = pressed;
			pressed = new HashSet<KeyCode>();
		}

		internal static void Reset()
		{
			pressed.Clear();
			down.Clear();
			up.Clear();
			touches.Clear();
			multiTouchEnabled = true;
		}
	}
}
