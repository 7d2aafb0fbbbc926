// Stand-in for the Unity engine's GameObject (not Unity's code): components, activation, tags, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool keepOnLoad;
		internal bool assetRoot;
		Transform myTransform;

		/// <summary>
		/// A plain field with no range check here, whereas Unity's layer property rejects values
		/// outside 0 to 31.
		/// </summary>
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			myTransform = new Transform();
			myTransform.gameObject = this;
			components.Add(myTransform);
			Engine.objects.Add(this);
		}

		public Transform transform
		{
			get { return myTransform; }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		/// <summary>The object's own flag (Unity 3 semantics); whether it runs also depends on its parents.</summary>
		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (activeSelf != value)
				{
					activeSelf = value;
					Engine.Sync(this);
				}
			}
		}

		/// <summary>Stand-in extra: this object and all its parents are active.</summary>
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = myTransform; t != null; t = t.parentTransform)
				{
					if (!t.gameObject.activeSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		internal bool isAsset
		{
			get { return myTransform.root.gameObject.assetRoot; }
		}

		public void SetActiveRecursively(bool state)
		{
			SetActiveFlags(myTransform, state);
			Engine.Sync(this);
		}

		static void SetActiveFlags(Transform t, bool state)
		{
			t.gameObject.activeSelf = state;
			foreach (Transform c in t.children)
			{
				SetActiveFlags(c, state);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				Engine.behaviours.Add(b);
				Engine.Sync(this);
			}
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == type)
					{
						return c;
					}
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T)
				{
					list.Add((T)c);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return FindInChildren<T>(myTransform);
		}

		static T FindInChildren<T>(Transform t) where T : Component
		{
			if (!t.gameObject.activeSelf)
			{
				return null;
			}
			T found = t.gameObject.GetComponent<T>();
			if (found != null)
			{
				return found;
			}
			foreach (Transform c in t.children)
			{
				found = FindInChildren<T>(c);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>Components of type T on this object and its active children.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			CollectInChildren(myTransform, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(Transform t, List<T> list) where T : Component
		{
			if (!t.gameObject.activeSelf)
			{
				return;
			}
			foreach (Component c in t.gameObject.components)
			{
				if (c is T)
				{
					list.Add((T)c);
				}
			}
			foreach (Transform c in t.children)
			{
				CollectInChildren(c, list);
			}
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		/// <summary>Calls the method (any visibility, one fitting parameter or none) on every MonoBehaviour of
		/// this active object; logs when none has it.</summary>
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			if (!destroyed && activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && Engine.SendTo(b, methodName, value))
					{
						received = true;
					}
				}
			}
			if (!received)
			{
				Debug.Log("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		/// <summary>The first active scene object with that name; "A/B" names a child B of A ("/A/B": A is a root).</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool fromRoot = name.StartsWith("/");
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || go.name != parts[parts.Length - 1] || go.isAsset || !go.activeInHierarchy)
				{
					continue;
				}
				Transform t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0 && parts[i] != ""; i--)
				{
					t = t.parentTransform;
					if (t == null || t.gameObject.name != parts[i])
					{
						break;
					}
				}
				if ((i < 0 || parts[i] == "") && (!fromRoot || t.parentTransform == null))
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws; here any
		/// string is simply compared with each object's tag field.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (!go.destroyed && go.tag == tag && !go.isAsset && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}
}
