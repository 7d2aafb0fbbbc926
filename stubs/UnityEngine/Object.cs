// Stand-in for the Unity engine's Object (not Unity's code): names, destroyed-equals-null, Instantiate, Destroy.
using System;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		/// <summary>A destroyed object equals null; two different objects never equal each other.</summary>
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}
			if (ReferenceEquals(a, null))
			{
				return b.destroyed;
			}
			if (ReferenceEquals(b, null))
			{
				return a.destroyed;
			}
			return false;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object o)
		{
			if (o != null && !(o is Object))
			{
				return false;
			}
			return this == (Object)o;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			// The short type name gives, for example, "Cube (GameObject)", where Unity prints the
			// full name, "Cube (UnityEngine.GameObject)".
			return name + " (" + GetType().Name + ")";
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}

		public static void Destroy(Object o)
		{
			Engine.QueueDestroy(o, 0f);
		}

		public static void Destroy(Object o, float delay)
		{
			Engine.QueueDestroy(o, delay);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null && o is Component)
			{
				go = ((Component)o).gameObject;
			}
			if (go != null)
			{
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}
	}
}
