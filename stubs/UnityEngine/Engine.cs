// Stand-in for the Unity engine's player loop (not Unity's code): frames, object lifecycle, messages, scenes, copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		sealed class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public float due;
			public float rate;
			public bool cancelled;
		}

		sealed class PendingDestroy
		{
			public Object target;
			public float due;
		}

		// Waits end when time is this close to their end, so float sums of frame steps don't cost a frame.
		const float TimeEpsilon = 1e-4f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<Action> posts = new List<Action>();
		static string pendingLevel;
		static AsyncOperation asyncOp;
		static string asyncLevel;
		static int asyncSteps;
		static int building;
		static int frame;
		static bool quitNotified;

		public static bool quitRequested;
		public static Action<string> onLog;

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			objects.Clear();
			behaviours.Clear();
			pendingStart.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			scenes.Clear();
			posts = new List<Action>();
			pendingLevel = null;
			asyncOp = null;
			building = 0;
			frame = 0;
			quitRequested = false;
			quitNotified = false;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Clear();
			Resources.Clear();
			PlayerPrefs.Forget();
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void Post(Action a)
		{
			posts.Add(a);
		}

		/// <summary>Runs <paramref name="build"/> with Awake/OnEnable of what it creates deferred until it returns.</summary>
		public static void Build(Action build)
		{
			building++;
			try
			{
				build();
			}
			finally
			{
				building--;
			}
			if (building == 0)
			{
				foreach (GameObject root in Roots())
				{
					Sync(root);
				}
			}
		}

		public static IEnumerable<GameObject> Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in objects)
			{
				if (!go.destroyed && !go.assetRoot && go.transform.parentTransform == null)
				{
					roots.Add(go);
				}
			}
			return roots;
		}

		/// <summary>Components of type T on active scene objects (Behaviours only when enabled).</summary>
		internal static IEnumerable<T> Live<T>() where T : Component
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.isAsset || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					T t = c as T;
					Behaviour b = c as Behaviour;
					if (t != null && !c.destroyed && (b == null || b.enabled))
					{
						yield return t;
					}
				}
			}
		}

		public static void Step(float dt)
		{
			frame++;
			Time.Advance(dt);
			Input.BeginFrame();
			List<Action> run = posts;
			posts = new List<Action>();
			foreach (Action a in run)
			{
				try
				{
					a();
				}
				catch (Exception e)
				{
					LogException(e);
				}
			}
			RunPendingStarts();
			// FixedUpdate runs at most once per Step, and only when time moved forward, with no
			// fixed timestep; Unity runs it zero or more times per frame so that each call covers
			// Time.fixedDeltaTime.
			if (Time.deltaTime > 0)
			{
				CallAll("FixedUpdate");
			}
			Physics.ProcessCollisions();
			CallAll("Update");
			RunCoroutines(false);
			RunInvokes();
			CallAll("LateUpdate");
			Animation.AdvanceAll(Time.deltaTime);
			RunCoroutines(true);
			EndOfFrame();
		}

		static void RunPendingStarts()
		{
			for (int guard = 0; guard < 100 && pendingStart.Count > 0; guard++)
			{
				MonoBehaviour[] list = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour b in list)
				{
					if (!b.destroyed && b.enableCalled && !b.started)
					{
						b.started = true;
						IEnumerator routine = CallLifecycle(b, "Start") as IEnumerator;
						if (routine != null)
						{
							StartCoroutine(b, routine, "Start");
						}
					}
				}
			}
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.enableCalled && b.started && !b.destroyed)
				{
					CallLifecycle(b, method);
				}
			}
		}

		static void EndOfFrame()
		{
			for (int guard = 0; guard < 10; guard++)
			{
				bool any = false;
				foreach (PendingDestroy d in destroys.ToArray())
				{
					if (d.due <= Time.time)
					{
						destroys.Remove(d);
						DestroyNow(d.target);
						any = true;
					}
				}
				if (!any)
				{
					break;
				}
			}
			if (asyncOp != null && pendingLevel == null)
			{
				// Progress here is a fixed ramp, 0.3, 0.6 and then 0.9 over three ends of frame,
				// and the level loads at the fourth; in Unity the progress and timing follow the
				// actual loading work. While a LoadLevel request is pending, the ramp does not
				// move.
				asyncSteps++;
				asyncOp.progress = 0.9f * Math.Min(asyncSteps, 3) / 3f;
				if (asyncSteps > 3)
				{
					pendingLevel = asyncLevel;
				}
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
			if (quitRequested && !quitNotified)
			{
				quitNotified = true;
				// OnApplicationQuit is broadcast once, at the end of the first frame that sees
				// quitRequested; nothing here ends the loop, so Step keeps running afterwards,
				// whereas a Unity player closes after quitting.
				Broadcast("OnApplicationQuit");
			}
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
			invokes.RemoveAll(i => i.cancelled);
		}

		// ---- scenes ----

		internal static void RequestLoad(string level)
		{
			if (!scenes.ContainsKey(level))
			{
				Debug.LogError("Level '" + level + "' couldn't be loaded because it is not registered");
				return;
			}
			pendingLevel = level;
		}

		internal static AsyncOperation RequestLoadAsync(string level)
		{
			AsyncOperation op = new AsyncOperation();
			if (!scenes.ContainsKey(level))
			{
				Debug.LogError("Level '" + level + "' couldn't be loaded because it is not registered");
				op.isDone = true;
				return op;
			}
			asyncOp = op;
			asyncLevel = level;
			asyncSteps = 0;
			return op;
		}

		static void LoadNow(string level)
		{
			foreach (GameObject root in Roots())
			{
				if (!root.keepOnLoad)
				{
					DestroyNow(root);
				}
			}
			Application.loadedLevelName = level;
			AsyncOperation op = asyncOp;
			if (op != null && asyncLevel == level)
			{
				asyncOp = null;
				op.progress = 1f;
				op.isDone = true;
			}
			// No OnLevelWasLoaded message is sent once the new scene is built, unlike Unity's
			// Application.LoadLevel, which sends it to the loaded scene's scripts.
			Build(scenes[level]);
		}

		// ---- lifecycle ----

		/// <summary>Brings Awake/OnEnable/OnDisable of the behaviours under <paramref name="go"/> in line with
		/// whether each one is active and enabled.</summary>
		internal static void Sync(GameObject go)
		{
			if (building > 0 || go.destroyed || go.isAsset)
			{
				return;
			}
			ForEachBehaviour(go.transform, SyncBehaviour);
		}

		/// <summary>Calls <paramref name="action"/> on every MonoBehaviour of the tree, parents first.</summary>
		static void ForEachBehaviour(Transform t, Action<MonoBehaviour> action)
		{
			foreach (Component c in t.gameObject.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
				{
					action(b);
				}
			}
			foreach (Transform child in t.children.ToArray())
			{
				ForEachBehaviour(child, action);
			}
		}

		static bool Running(MonoBehaviour b)
		{
			GameObject go = b.gameObject;
			return !b.destroyed && !go.destroyed && go.activeInHierarchy && !go.isAsset;
		}

		static void SyncBehaviour(MonoBehaviour b)
		{
			if (Running(b) && !b.awoken)
			{
				b.awoken = true;
				CallLifecycle(b, "Awake");
			}
			bool on = Running(b) && b.enabled;
			if (on && !b.enableCalled)
			{
				b.enableCalled = true;
				if (!b.started)
				{
					pendingStart.Add(b);
				}
				CallLifecycle(b, "OnEnable");
			}
			else if (!on && b.enableCalled)
			{
				b.enableCalled = false;
				CallLifecycle(b, "OnDisable");
			}
			if (!Running(b))
			{
				StopCoroutines(b, null);
			}
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object o, float delay)
		{
			if (o == null)
			{
				return;
			}
			GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if (go != null && go.isAsset)
			{
				Debug.LogError("Destroying assets is not permitted: " + o.name);
				return;
			}
			PendingDestroy d = new PendingDestroy();
			d.target = o;
			d.due = delay > 0 ? Time.time + delay : float.NegativeInfinity;
			destroys.Add(d);
		}

		static void DestroyNow(Object o)
		{
			if (o == null)
			{
				return;
			}
			GameObject go = o as GameObject;
			if (go != null)
			{
				ForEachBehaviour(go.transform, DestroyCallbacks);
				if (go.destroyed)
				{
					return;
				}
				go.transform.SetParentKeepLocal(null);
				MarkDestroyed(go.transform);
			}
			else if (o is Transform)
			{
				Debug.LogError("Can't destroy Transform component of " + o.name);
			}
			else if (o is Component)
			{
				Component c = (Component)o;
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
				{
					DestroyCallbacks(b);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
			{
				o.destroyed = true;
			}
		}

		static void DestroyCallbacks(MonoBehaviour b)
		{
			if (b.destroyed)
			{
				return;
			}
			StopCoroutines(b, null);
			CancelInvokes(b, null);
			if (b.enableCalled)
			{
				b.enableCalled = false;
				CallLifecycle(b, "OnDisable");
			}
			if (b.awoken)
			{
				b.awoken = false;
				CallLifecycle(b, "OnDestroy");
			}
		}

		static void MarkDestroyed(Transform t)
		{
			t.gameObject.destroyed = true;
			foreach (Component c in t.gameObject.components)
			{
				c.destroyed = true;
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
				{
					StopCoroutines(b, null);
					CancelInvokes(b, null);
				}
			}
			foreach (Transform child in t.children)
			{
				MarkDestroyed(child);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co.owner = b;
			co.routine = routine;
			co.methodName = methodName;
			if (routine == null)
			{
				co.done = true;
				return co;
			}
			if (!Running(b))
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			StepCoroutine(co);
			return co;
		}

		static void StepCoroutine(Coroutine co)
		{
			co.steppedFrame = frame;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more || co.done)
			{
				co.done = true;
				return;
			}
			co.waitFor = co.routine.Current;
			WaitForSeconds w = co.waitFor as WaitForSeconds;
			if (w != null)
			{
				co.resumeTime = Time.time + w.seconds;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
				{
					continue;
				}
				if (!Running(co.owner))
				{
					co.done = true;
					continue;
				}
				object w = co.waitFor;
				if (endOfFrame != (w is WaitForEndOfFrame))
				{
					continue;
				}
				if (!endOfFrame)
				{
					Coroutine inner = w as Coroutine;
					AsyncOperation op = w as AsyncOperation;
					if (co.steppedFrame == frame || (w is WaitForSeconds && Time.time + TimeEpsilon < co.resumeTime)
						|| (inner != null && !inner.done) || (op != null && !op.isDone))
					{
						continue;
					}
				}
				StepCoroutine(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour b, string methodName)
		{
			foreach (Coroutine co in coroutines)
			{
				if (ReferenceEquals(co.owner, b) && (methodName == null || co.methodName == methodName))
				{
					co.done = true;
				}
			}
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour b, string name, float time, float rate)
		{
			Invocation inv = new Invocation();
			inv.owner = b;
			inv.name = name;
			inv.due = Time.time + time;
			inv.rate = rate;
			invokes.Add(inv);
		}

		internal static void CancelInvokes(MonoBehaviour b, string name)
		{
			foreach (Invocation inv in invokes)
			{
				if (ReferenceEquals(inv.owner, b) && (name == null || inv.name == name))
				{
					inv.cancelled = true;
				}
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.cancelled || inv.owner.destroyed)
				{
					inv.cancelled = true;
					continue;
				}
				if (Time.time + TimeEpsilon < inv.due)
				{
					continue;
				}
				if (inv.rate > 0)
				{
					inv.due += inv.rate;
				}
				else
				{
					inv.cancelled = true;
				}
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.name, 0);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
					continue;
				}
				Call(inv.owner, m, null);
			}
		}

		// ---- messages (reflection, any visibility, cached per type) ----

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				methodCache[type] = byName;
			}
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && !m.IsGenericMethodDefinition)
						{
							list.Add(m);
						}
					}
				}
				found = list.ToArray();
				byName[name] = found;
			}
			return found;
		}

		static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			foreach (MethodInfo m in Methods(type, name))
			{
				if (m.GetParameters().Length == paramCount)
				{
					return m;
				}
			}
			return null;
		}

		static object CallLifecycle(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 0);
			return m == null ? null : Call(b, m, null);
		}

		static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				LogException(e);
			}
			return null;
		}

		static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static bool TryArg(Type type, object value, out object result)
		{
			result = null;
			if (type.IsByRef)
			{
				return false;
			}
			if (value == null)
			{
				result = type.IsValueType ? Activator.CreateInstance(type) : null;
				return true;
			}
			if (type.IsInstanceOfType(value))
			{
				result = value;
				return true;
			}
			try
			{
				if (type.IsEnum && value is IConvertible)
				{
					result = Enum.ToObject(type, value);
					return true;
				}
				if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
				{
					result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
					return true;
				}
			}
			catch (Exception)
			{
			}
			return false;
		}

		static bool TryArgs(MethodInfo m, object[] values, out object[] args)
		{
			ParameterInfo[] ps = m.GetParameters();
			args = new object[ps.Length];
			if (ps.Length != values.Length)
			{
				return false;
			}
			for (int i = 0; i < ps.Length; i++)
			{
				if (!TryArg(ps[i].ParameterType, values[i], out args[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>SendMessage to one behaviour: a method with one fitting parameter, else one with none.</summary>
		internal static bool SendTo(MonoBehaviour b, string name, object value)
		{
			MethodInfo zero = null;
			MethodInfo one = null;
			object arg = null;
			foreach (MethodInfo m in Methods(b.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				object a;
				if (ps.Length == 0 && zero == null)
				{
					zero = m;
				}
				else if (ps.Length == 1 && one == null && TryArg(ps[0].ParameterType, value, out a))
				{
					one = m;
					arg = a;
				}
			}
			if (one != null && (value != null || zero == null))
			{
				Call(b, one, new object[] { arg });
				return true;
			}
			if (zero != null)
			{
				Call(b, zero, null);
				return true;
			}
			return false;
		}

		/// <summary>Calls a method by name with one argument (or none when that fits); returns its result.</summary>
		internal static object CallForResult(MonoBehaviour b, string name, object value)
		{
			foreach (MethodInfo m in Methods(b.GetType(), name))
			{
				object[] args;
				if (TryArgs(m, value == null ? new object[0] : new object[] { value }, out args))
				{
					return Call(b, m, args);
				}
			}
			return null;
		}

		/// <summary>Calls <paramref name="method"/> on every behaviour of an active scene object that has it with
		/// fitting parameters; nothing is logged when none has it.</summary>
		public static void Broadcast(string method, params object[] args)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.awoken || !Running(b))
				{
					continue;
				}
				foreach (MethodInfo m in Methods(b.GetType(), method))
				{
					object[] callArgs;
					if (TryArgs(m, args, out callArgs))
					{
						Call(b, m, callArgs);
						break;
					}
				}
			}
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> copies = new List<Component>();
			GameObject root = CopyTree(source.transform, null, map, copies);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (Component c in copies)
			{
				RemapFields(c, map);
			}
			foreach (Component c in copies)
			{
				c.OnCloned();
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
				{
					behaviours.Add(b);
				}
			}
			// Inside Build (building > 0), Sync returns at once, so Awake and OnEnable of the copy
			// wait until the outermost Build ends; Unity calls them before Instantiate returns.
			Sync(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(Transform src, Transform parent, Dictionary<object, object> map, List<Component> copies)
		{
			GameObject go = new GameObject(src.gameObject.name);
			go.activeSelf = src.gameObject.activeSelf;
			go.layer = src.gameObject.layer;
			go.tag = src.gameObject.tag;
			map[src.gameObject] = go;
			map[src] = go.transform;
			go.transform.localPosition = src.localPosition;
			go.transform.localRotation = src.localRotation;
			go.transform.localScale = src.localScale;
			if (parent != null)
			{
				go.transform.SetParentKeepLocal(parent);
			}
			foreach (Component c in src.gameObject.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component copy = c is MonoBehaviour ? Construct((MonoBehaviour)c) : (Component)c.ShallowCopy();
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
				copies.Add(copy);
			}
			foreach (Transform child in src.children)
			{
				CopyTree(child, go.transform, map, copies);
			}
			return go;
		}

		/// <summary>As Unity does: the copy is constructed (its constructor and initializers run on it), then
		/// gets the original's serializable values; other references (dictionaries, plain classes) stay fresh.</summary>
		static MonoBehaviour Construct(MonoBehaviour original)
		{
			MonoBehaviour copy = (MonoBehaviour)Activator.CreateInstance(original.GetType(), true);
			copy.enabled = original.enabled;
			foreach (FieldInfo f in Fields(original.GetType()))
			{
				object v = f.GetValue(original);
				if (f.IsNotSerialized || (v != null && !f.FieldType.IsValueType && !(v is string) && !(v is Object) && !(v is Array)
					&& !(v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					&& !(v.GetType().Assembly != typeof(object).Assembly && !(v is Delegate) && v.GetType().IsDefined(typeof(SerializableAttribute), false))))
				{
					continue;
				}
				f.SetValue(copy, v);
			}
			return copy;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (!fieldCache.TryGetValue(type, out fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
					&& t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				{
					list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				}
				fields = list.ToArray();
				fieldCache[type] = fields;
			}
			return fields;
		}

		/// <summary>Points references into the copied hierarchy at the copies; arrays, lists and [Serializable]
		/// classes of our own are copied (not shared with the original), as Unity's serialization does.</summary>
		static void RemapFields(object target, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				object v = f.GetValue(target);
				if (v == null || f.FieldType.IsPrimitive || v is string)
				{
					continue;
				}
				object nv = Remap(v, map);
				if (!ReferenceEquals(nv, v))
				{
					f.SetValue(target, nv);
				}
			}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			object done;
			if (v == null || v is string || v.GetType().IsValueType)
			{
				return v;
			}
			// Anything already copied is reused, so two fields that shared one array, List or
			// [Serializable] instance in the original share one copy in the clone; Unity's
			// serialization gives each such field its own separate copy.
			if (map.TryGetValue(v, out done))
			{
				return done;
			}
			if (v is Object)
			{
				return v;
			}
			Type type = v.GetType();
			Array array = v as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				map[v] = copy;
				if (array.Rank == 1 && !type.GetElementType().IsValueType)
				{
					for (int i = 0; i < copy.Length; i++)
					{
						copy.SetValue(Remap(copy.GetValue(i), map), i);
					}
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)v;
				IList copy = (IList)Activator.CreateInstance(type);
				map[v] = copy;
				foreach (object item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			if (type.Assembly != typeof(object).Assembly && !(v is Delegate) && type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = memberwiseClone.Invoke(v, null);
				map[v] = copy;
				RemapFields(copy, map);
				return copy;
			}
			return v;
		}

		internal static void Log(string message)
		{
			if (onLog != null)
			{
				onLog(message);
			}
		}
	}
}
