using UnityEngine;

/// <summary>
/// Touches in one form for touch screens and the mouse: the screen's touches, or else the left
/// mouse button as touch 0 (Began on the frame it goes down, Moved while held, Ended on the frame
/// it comes up).
/// </summary>
public static class TouchWrapper
{
	public struct TouchPos
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static int touchCount
	{
		get
		{
			if (Input.touchCount > 0)
			{
				return Input.touchCount;
			}
			return (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) ? 1 : 0;
		}
	}

	public static TouchPos Touches(int i)
	{
		TouchPos touch = new TouchPos();
		if (Input.touchCount > 0)
		{
			Touch t = Input.GetTouch(i);
			touch.phase = t.phase;
			touch.position = t.position;
		}
		else
		{
			touch.position = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				touch.phase = TouchPhase.Began;
			}
			else if (Input.GetMouseButtonUp(0))
			{
				touch.phase = TouchPhase.Ended;
			}
			else
			{
				touch.phase = TouchPhase.Moved;
			}
		}
		return touch;
	}
}
