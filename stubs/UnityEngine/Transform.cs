// Stand-in for the Unity engine's Transform (not Unity's code): local values, world values through the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		/// <summary>
		/// Internal here, while Unity's TransformPoint and InverseTransformPoint are public, so
		/// code outside this assembly cannot call them on this stub.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? q : parentTransform.TransformPoint(q);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			q = Quaternion.Inverse(localRotation) * (q - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}

		static float Div(float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null)
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		/// <summary>Setting the parent keeps the world position, rotation and (roughly) scale, as Unity does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (value == parentTransform)
				{
					return;
				}
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				SetParentKeepLocal(value);
				position = p;
				rotation = r;
				Vector3 ps = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				Engine.Sync(gameObject);
			}
		}

		internal void SetParentKeepLocal(Transform p)
		{
			if (ReferenceEquals(parentTransform, null) == false)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = ReferenceEquals(p, null) || p.destroyed ? null : p;
			if (parentTransform != null)
			{
				parentTransform.children.Add(this);
			}
		}

		public int GetChildCount()
		{
			return children.Count;
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>A direct child by name; "a/b" goes down the path.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children)
				{
					if (c.gameObject.name == part)
					{
						found = c;
						break;
					}
				}
				if (found == null)
				{
					return null;
				}
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0)
			{
				rotation = Quaternion.LookRotation(dir, Vector3.up);
			}
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}

		/// <summary>
		/// Enumerates a copy of the children taken at the call, so children added or removed during
		/// a loop are not seen. Unity's enumerator reads the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
