// Stand-in for NGUI's NGUITools (not NGUI's code): adding a prefab copy under a parent, and finding the camera that draws a layer.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Engine.Live<Camera>())
		{
			if ((cam.cullingMask & mask) != 0)
			{
				return cam;
			}
		}
		return null;
	}
}
