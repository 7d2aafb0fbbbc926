/// <summary>
/// The touches of this frame, or the left mouse button as one touch (see TouchWrapper).
/// </summary>
public static class EmptyScreenTouchOrMouse
{
	public static TouchWrapper.TouchPos[] Touches()
	{
		TouchWrapper.TouchPos[] touches = new TouchWrapper.TouchPos[TouchWrapper.touchCount];
		for (int i = 0; i < touches.Length; i++)
		{
			touches[i] = TouchWrapper.Touches(i);
		}
		return touches;
	}
}
