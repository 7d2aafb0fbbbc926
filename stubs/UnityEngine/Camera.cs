// Stand-in for the Unity engine's Camera (not Unity's code): perspective or orthographic projection from the
// camera's transform over the whole screen (Screen.width x Screen.height); it looks along its local +Z. Draws nothing.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float _aspect;

		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public int cullingMask = -1;
		public float depth;

		// Screen width / height unless set.
		public float aspect
		{
			get { return _aspect > 0 ? _aspect : (float)Screen.width / Screen.height; }
			set { _aspect = value; }
		}

		// The first enabled camera of an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>())
					if (c.enabled && c.tag == "MainCamera")
						return c;
				return null;
			}
		}

		// Half the view's height and width at distance 1 (perspective) or in world units (orthographic).
		float HalfHeight
		{
			get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
		}

		// x, y in 0..1 across the view, z the distance in front of the camera along its forward axis.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight, w = h * aspect;
			if (!orthographic)
			{
				w *= p.z;
				h *= p.z;
			}
			return new Vector3(0.5f + 0.5f * p.x / w, 0.5f + 0.5f * p.y / h, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight, w = h * aspect;
			if (!orthographic)
			{
				w *= position.z;
				h *= position.z;
			}
			Vector3 p = new Vector3((position.x - 0.5f) * 2 * w, (position.y - 0.5f) * 2 * h, position.z);
			return transform.position + transform.rotation * p;
		}

		public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

		public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);

		// From the near plane through the point (perspective), or straight ahead from it (orthographic).
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 start = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.rotation * Vector3.forward : start - transform.position;
			return new Ray(start, dir);
		}

		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
	}
}
