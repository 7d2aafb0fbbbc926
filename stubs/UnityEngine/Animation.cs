// Stand-in for the Unity engine's legacy animation (not Unity's code): Animation, AnimationState, AnimationClip,
// AnimationEvent. Nothing is sampled or blended; states only keep time, and crossed events are sent as messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		ClampForever = 8,
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1,
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
	}

	// An asset: shared by every instance of a prefab (Instantiate does not copy it), so events added once serve all.
	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> _events = new List<AnimationEvent>();

		public float length;
		public float frameRate = 30f;
		public WrapMode wrapMode;

		// Stand-in API for the player: a clip of that length that loops or plays once.
		public AnimationClip(string name, float length, bool loop)
		{
			this.name = name;
			this.length = length;
			wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
		}

		public void AddEvent(AnimationEvent evt)
		{
			int i = _events.Count;
			while (i > 0 && _events[i - 1].time > evt.time)
				i--;
			_events.Insert(i, evt);
		}

		internal List<AnimationEvent> eventList => _events;
	}

	public class AnimationState
	{
		internal Animation owner;
		internal int version;			// bumped by Play/Rewind/Stop so a running event loop knows time was reset

		public AnimationClip clip;
		public string name;
		public float time;
		public float speed = 1f;
		public bool enabled;			// playing
		public WrapMode wrapMode;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		public float length => clip.length;

		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0f; }
			set { time = value * length; }
		}

		public static implicit operator bool(AnimationState s) => s != null;

		internal WrapMode Mode
		{
			get
			{
				WrapMode m = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
				return m == WrapMode.Default ? WrapMode.Once : m;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip;		// the default clip
		public WrapMode wrapMode;
		public AnimationCullingType cullingType;

		// A copy made by Instantiate gets its own states (same shared clips).
		internal override void OnCloned()
		{
			List<AnimationState> copy = new List<AnimationState>();
			foreach (AnimationState s in states)
			{
				AnimationState c = new AnimationState(this, s.clip, s.name);
				c.time = s.time;
				c.speed = s.speed;
				c.wrapMode = s.wrapMode;
				c.enabled = s.enabled;
				copy.Add(c);
			}
			states = copy;
		}

		// Stand-in API (Unity has it too): adds a state for the clip, under its own name or newName.
		public void AddClip(AnimationClip clip) => AddClip(clip, clip.name);

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s != null)
				states.Remove(s);
			states.Add(new AnimationState(this, clip, newName));
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == name)
						return s;
				return null;
			}
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.enabled)
						return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		// Stops the other states; a state already playing goes on from where it is.
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState o in states)
				if (o != s && o.enabled)
					StopState(o);
			if (!s.enabled)
			{
				s.enabled = true;
				s.version++;
			}
			return true;
		}

		// No blending here: switches at once, as Play does.
		public void CrossFade(string name, float fadeLength) => Play(name);

		public void Rewind(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				Rewind(s);
		}

		static void Rewind(AnimationState s)
		{
			s.time = 0;
			s.version++;
		}

		static void StopState(AnimationState s)
		{
			s.enabled = false;
			s.time = 0;
			s.version++;
		}

		public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();

		// Called by the frame loop after LateUpdate: moves every playing state of every live, enabled Animation on by
		// dt * speed and sends the events whose time was crossed this frame (an event at 0 when the state starts; the
		// clip's end when a once clip ends). A once clip stops at its end; a looping one keeps counting time.
		internal static void AdvanceAll(float dt)
		{
			List<Animation> all = new List<Animation>(Engine.Live<Animation>());
			foreach (Animation a in all)
			{
				if (!a || !a.enabled)
					continue;
				foreach (AnimationState s in a.states.ToArray())
				{
					if (s.enabled && s.owner == a && a)
						a.Advance(s, dt);
				}
			}
		}

		const float Eps = 1e-4f;		// slack for time summed frame by frame (0.1 + 0.2 + ... may fall just short)

		void Advance(AnimationState s, float dt)
		{
			float len = s.length;
			float from = s.time;
			float to = from + dt * s.speed;
			WrapMode mode = s.Mode;
			bool ends = mode == WrapMode.Once && to >= len - Eps;
			if (ends)
				to = len;
			float eventsTo = mode == WrapMode.ClampForever ? Math.Min(to, len) : to;
			s.time = to;
			int version = s.version;
			if (len > 0 && s.clip.eventList.Count > 0 && eventsTo > from)
			{
				// Window [lo, hi): the frames' windows meet end to end, so each event time is sent once.
				float lo = from > 0 ? from + Eps : float.NegativeInfinity, hi = eventsTo + Eps;
				long first = (long)Math.Floor(from / len);
				long last = Math.Min((long)Math.Floor(hi / len), first + 1000);
				for (long k = first; k <= last; k++)
				{
					foreach (AnimationEvent e in s.clip.eventList.ToArray())
					{
						float at = k * len + e.time;
						if (at < lo || (ends ? at > hi : at >= hi))
							continue;
						gameObject.SendMessage(e.functionName, e.intParameter);
						if (!this || s.version != version || !s.enabled)
							return;
					}
				}
			}
			if (ends && s.version == version)
				StopState(s);
		}
	}
}
