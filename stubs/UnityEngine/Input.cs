// Stand-in for the Unity engine's Input, Touch, TouchPhase and KeyCode (not Unity's code): values the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public enum KeyCode
	{
		None = 0,
		LeftShift = 304,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		static Vector3 mouse;
		static bool left;
		static bool leftLastFrame;
		static bool leftDown;
		static bool leftUp;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static int touchCount
		{
			get { return current.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return current[index];
		}

		public static Vector3 mousePosition
		{
			get { return mouse; }
		}

		/// <summary>
		/// Only the left button (0) is modelled, so buttons 1 and 2 always give false here, while
		/// Unity reports them.
		/// </summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && left;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && leftDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && leftUp;
		}

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		/// <summary>
		/// An axis never set gives 0 here; Unity throws for an axis name that is not set up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		/// <summary>Stand-in API: the touches of the coming frames (until changed).</summary>
		public static void SetTouches(params Touch[] t)
		{
			current = t ?? new Touch[0];
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				keys.Add(key);
			}
			else
			{
				keys.Remove(key);
			}
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		public static void Clear()
		{
			current = new Touch[0];
			mouse = Vector3.zero;
			left = false;
			leftLastFrame = false;
			leftDown = false;
			leftUp = false;
			keys.Clear();
			axes.Clear();
		}

		internal static void BeginFrame()
		{
			leftDown = left && !leftLastFrame;
			leftUp = !left && leftLastFrame;
			leftLastFrame = left;
		}
	}
}
