// Stand-in for NGUI's UIWidget (not NGUI's code): a widget's color, alpha and draw depth, kept for the player to show.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}
