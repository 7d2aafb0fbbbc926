// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (not Unity's code).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
			internal set { owner = value; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public Animation animation
		{
			get { return owner.GetComponent<Animation>(); }
		}

		public AudioSource audio
		{
			get { return owner.GetComponent<AudioSource>(); }
		}

		public Renderer renderer
		{
			get { return owner.GetComponent<Renderer>(); }
		}

		public Collider collider
		{
			get { return owner.GetComponent<Collider>(); }
		}

		public Camera camera
		{
			get { return owner.GetComponent<Camera>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return owner.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName)
		{
			owner.SendMessage(methodName, null);
		}

		/// <summary>Called on a copy made by Instantiate after its fields were copied and remapped; a stand-in
		/// component with private state that must not be shared with the original deep-copies it here.</summary>
		internal virtual void OnCloned()
		{
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					if (this is MonoBehaviour && owner != null)
					{
						Engine.Sync(owner);
					}
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool enableCalled;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.CallForResult(this, methodName, value) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + GetType().Name);
				return Engine.StartCoroutine(this, null, methodName);
			}
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this, null);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}
	}
}
