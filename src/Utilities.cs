using UnityEngine;

/// <summary>
/// Small helpers for finding children and checking sprite names.
/// </summary>
public static class Utilities
{
	/// <summary>
	/// The first descendant of t with that name, depth first, as ClGlobal.FindChild; null if none.
	/// </summary>
	public static Transform Find(Transform t, string name)
	{
		return ClGlobal.FindChild(t, name);
	}

	/// <summary>
	/// The name when the sprite's atlas has a sprite of that name, else the fallback.
	/// </summary>
	public static string CheckSpriteName(UISprite sprite, string name, string fallback)
	{
		if (sprite.atlas != null && sprite.atlas.GetSprite(name) != null)
		{
			return name;
		}
		return fallback;
	}
}
