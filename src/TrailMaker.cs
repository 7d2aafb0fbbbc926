using UnityEngine;

/// <summary>
/// A weapon trail, on while Emit is set; TrailPlayer switches it with the swing and gives it the
/// animation's speed.
/// </summary>
public class TrailMaker : MonoBehaviour
{
	public bool Emit = true;
	public float animationSpeed = 1f;
}
