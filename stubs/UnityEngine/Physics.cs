// Stand-in for the Unity engine's physics (not Unity's code): box, sphere and capsule colliders as simple shapes at
// their transform, Physics.Raycast, and OnCollisionEnter when two objects' colliders start to overlap (unless the layer
// matrix, Physics.IgnoreLayerCollision, keeps their layers apart). No rigid bodies.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual Bounds WorldBounds() => new Bounds(transform.position, Vector3.zero);

		// Distance from p to the shape (0 inside).
		internal virtual float Distance(Vector3 p) => Vector3.Distance(p, transform.position);

		// Entry point of the ray into the shape (none when the ray starts inside).
		internal virtual bool RayHit(Ray ray, out float t, out Vector3 normal)
		{
			t = 0;
			normal = Vector3.zero;
			return false;
		}

		// Sphere and capsule: a segment with a radius; a box answers false.
		internal virtual bool Segment(out Vector3 a, out Vector3 b, out float radius)
		{
			a = b = Vector3.zero;
			radius = 0;
			return false;
		}

		protected Vector3 WorldPoint(Vector3 local)
		{
			Transform t = transform;
			return t.position + t.rotation * Vector3.Scale(local, t.lossyScale);
		}

		protected Vector3 AbsScale()
		{
			Vector3 s = transform.lossyScale;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}

		// Shared by sphere and capsule: a segment a-b with radius r.
		protected float SegmentDistance(Vector3 p)
		{
			Vector3 a, b;
			float r;
			Segment(out a, out b, out r);
			return Math.Max(0f, Vector3.Distance(p, Physics.ClosestOnSegment(p, a, b)) - r);
		}

		protected Bounds SegmentBounds()
		{
			Vector3 a, b;
			float r;
			Segment(out a, out b, out r);
			Vector3 min = Vector3.Min(a, b) - Vector3.one * r, max = Vector3.Max(a, b) + Vector3.one * r;
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The box turned by the transform's rotation, then boxed again along the world axes.
		internal override Bounds WorldBounds()
		{
			Vector3 e = Vector3.Scale(size, AbsScale()) * 0.5f;
			Quaternion q = transform.rotation;
			Vector3 ax = q * new Vector3(e.x, 0, 0), ay = q * new Vector3(0, e.y, 0), az = q * new Vector3(0, 0, e.z);
			Bounds b = new Bounds(WorldPoint(center), Vector3.zero);
			b.extents = new Vector3(
				Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
				Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return b;
		}

		internal override float Distance(Vector3 p) => Vector3.Distance(p, WorldBounds().ClosestPoint(p));

		internal override bool RayHit(Ray ray, out float t, out Vector3 normal)
		{
			Bounds b = WorldBounds();
			Vector3 o = ray.origin, d = ray.direction, min = b.min, max = b.max;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 0;
			t = 0;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < min[i] || o[i] > max[i])
						return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float s = t1;
					t1 = t2;
					t2 = s;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					axis = i;
				}
				tmax = Math.Min(tmax, t2);
			}
			if (tmin > tmax || tmin < 0)
				return false;
			t = tmin;
			normal[axis] = d[axis] > 0 ? -1 : 1;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override bool Segment(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = AbsScale();
			a = b = WorldPoint(center);
			r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
			return true;
		}

		internal override Bounds WorldBounds() => SegmentBounds();
		internal override float Distance(Vector3 p) => SegmentDistance(p);
		internal override bool RayHit(Ray ray, out float t, out Vector3 normal) => Physics.RayCapsule(this, ray, out t, out normal);
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;		// 0 X, 1 Y, 2 Z (local axis)

		internal override bool Segment(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = AbsScale();
			Vector3 axis = Vector3.zero;
			axis[direction] = 1;
			float along = s[direction];
			r = radius * Math.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
			float half = Math.Max(0f, height * along * 0.5f - r);
			Vector3 c = WorldPoint(center), d = transform.rotation * axis * half;
			a = c - d;
			b = c + d;
			return true;
		}

		internal override Bounds WorldBounds() => SegmentBounds();
		internal override float Distance(Vector3 p) => SegmentDistance(p);
		internal override bool RayHit(Ray ray, out float t, out Vector3 normal) => Physics.RayCapsule(this, ray, out t, out normal);
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Transform transform;
		public Collider collider;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		static HashSet<Pair> touching = new HashSet<Pair>();
		// the layer collision matrix: bit b of ignoredLayers[a] set when layers a and b never collide
		static readonly int[] ignoredLayers = new int[32];

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
			{
				ignoredLayers[layer1] |= 1 << layer2;
				ignoredLayers[layer2] |= 1 << layer1;
			}
			else
			{
				ignoredLayers[layer1] &= ~(1 << layer2);
				ignoredLayers[layer2] &= ~(1 << layer1);
			}
		}

		// Nearest entry on an enabled collider of an active object whose layer is in the mask, within distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Engine.Live<Collider>())
			{
				if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0)
					continue;
				float t;
				Vector3 n;
				if (c.RayHit(ray, out t, out n) && t <= distance && (!found || t < hitInfo.distance))
				{
					found = true;
					hitInfo.distance = t;
					hitInfo.point = ray.GetPoint(t);
					hitInfo.normal = n;
					hitInfo.collider = c;
				}
			}
			return found;
		}

		// Called by the frame loop after FixedUpdate: a pair of (non-trigger) colliders of different objects that
		// overlaps now and did not last frame sends OnCollisionEnter(Collision) to the behaviours of both objects.
		// Colliders of one object, or of an object and its parent chain, form one body and never collide.
		internal static void ProcessCollisions()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Engine.Live<Collider>())
				if (c.enabled && !c.isTrigger)
					list.Add(c);
			Bounds[] boxes = new Bounds[list.Count];
			for (int i = 0; i < list.Count; i++)
				boxes[i] = list[i].WorldBounds();
			HashSet<Pair> now = new HashSet<Pair>();
			List<Pair> entered = new List<Pair>();
			for (int i = 0; i < list.Count; i++)
			{
				for (int j = i + 1; j < list.Count; j++)
				{
					if ((ignoredLayers[list[i].gameObject.layer] & (1 << list[j].gameObject.layer)) != 0 || !boxes[i].Intersects(boxes[j])
						|| SameBody(list[i].transform, list[j].transform) || !Overlap(list[i], list[j]))
						continue;
					Pair p = new Pair(list[i], list[j]);
					now.Add(p);
					if (!touching.Contains(p))
						entered.Add(p);
				}
			}
			touching = now;
			foreach (Pair p in entered)
			{
				SendEnter(p.a, p.b);
				SendEnter(p.b, p.a);
			}
		}

		static bool SameBody(Transform a, Transform b)
		{
			for (Transform t = a; t != null; t = t.parent)
				if (t == b)
					return true;
			for (Transform t = b.parent; t != null; t = t.parent)
				if (t == a)
					return true;
			return false;
		}

		static void SendEnter(Collider self, Collider other)
		{
			if (!self || !other)
				return;
			Collision c = new Collision();
			c.gameObject = other.gameObject;
			c.transform = other.transform;
			c.collider = other;
			foreach (MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour>())
			{
				if (b && self)
					Engine.SendTo(b, "OnCollisionEnter", c);
			}
		}

		static bool Overlap(Collider x, Collider y)
		{
			Vector3 a, b;
			float r;
			if (!x.Segment(out a, out b, out r))
			{
				if (!y.Segment(out a, out b, out r))
					return x.WorldBounds().Intersects(y.WorldBounds());
				Collider s = x;
				x = y;
				y = s;
			}
			// The distance from a point moving along x's segment to the convex shape y is convex: ternary search.
			float lo = 0, hi = 1;
			for (int i = 0; i < 40 && (a - b).sqrMagnitude > 1e-12f; i++)
			{
				float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
				if (y.Distance(a + (b - a) * m1) <= y.Distance(a + (b - a) * m2))
					hi = m2;
				else
					lo = m1;
			}
			return y.Distance(a + (b - a) * ((lo + hi) * 0.5f)) <= r;
		}

		internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 d = b - a;
			float len2 = d.sqrMagnitude;
			if (len2 < 1e-12f)
				return a;
			return a + d * Mathf.Clamp01(Vector3.Dot(p - a, d) / len2);
		}

		// Ray against a sphere or capsule (segment with radius): the side of the cylinder or either end cap.
		internal static bool RayCapsule(Collider c, Ray ray, out float t, out Vector3 normal)
		{
			Vector3 a, b;
			float r;
			c.Segment(out a, out b, out r);
			Vector3 o = ray.origin, v = ray.direction;
			t = float.PositiveInfinity;
			normal = Vector3.zero;
			if (Vector3.Distance(o, ClosestOnSegment(o, a, b)) <= r)
				return false;
			float len = Vector3.Distance(a, b);
			if (len > 1e-6f)
			{
				Vector3 d = (b - a) / len, m = o - a;
				Vector3 vp = v - d * Vector3.Dot(v, d), mp = m - d * Vector3.Dot(m, d);
				float A = vp.sqrMagnitude, B = 2 * Vector3.Dot(mp, vp), C = mp.sqrMagnitude - r * r;
				float disc = B * B - 4 * A * C;
				if (A > 1e-12f && disc >= 0)
				{
					float tc = (-B - (float)Math.Sqrt(disc)) / (2 * A);
					float s = Vector3.Dot(m + v * tc, d);
					if (tc >= 0 && s >= 0 && s <= len)
					{
						t = tc;
						normal = (o + v * tc - (a + d * s)).normalized;
					}
				}
			}
			foreach (Vector3 end in new Vector3[] { a, b })
			{
				Vector3 m = o - end;
				float bb = Vector3.Dot(m, v), cc = m.sqrMagnitude - r * r, disc = bb * bb - cc;
				if (disc < 0)
					continue;
				float ts = -bb - (float)Math.Sqrt(disc);
				if (ts >= 0 && ts < t)
				{
					t = ts;
					normal = (o + v * ts - end).normalized;
				}
			}
			return !float.IsPositiveInfinity(t);
		}

		// An unordered pair of colliders, compared by reference.
		struct Pair : IEquatable<Pair>
		{
			public readonly Collider a;
			public readonly Collider b;

			public Pair(Collider a, Collider b)
			{
				this.a = a;
				this.b = b;
			}

			public bool Equals(Pair o) => (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));

			public override bool Equals(object o) => o is Pair && Equals((Pair)o);
			public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
		}
	}
}
