using UnityEngine;

/// <summary>
/// Puts an effect into the scene: under parent at the local position, or at the world position
/// when there is no parent.
/// </summary>
public static class ParticleHelper
{
	/// <summary>
	/// Loads the effect from Resources; null when the path has none.
	/// </summary>
	public static GameObject StartParticleEffect(Transform parent, string path, Vector3 pos)
	{
		return StartParticleEffect(parent, Resources.Load(path) as GameObject, pos);
	}

	public static GameObject StartParticleEffect(Transform parent, GameObject prefab, Vector3 pos)
	{
		if (prefab == null)
		{
			return null;
		}

		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = pos;
		}
		else
		{
			go.transform.position = pos;
		}
		return go;
	}
}
