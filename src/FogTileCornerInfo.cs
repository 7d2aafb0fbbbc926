/*
 * Alpha state for one corner: current alpha starting at 0.8, a target alpha and an animation flag.
 */
using UnityEngine;

public class FogTileCornerInfo
{
	public bool bAlphaAnim;
	public float currentAlpha = 0.8f;
	public float targetAlpha;
}
