// Stand-in for Unity 4's colliders, Rigidbody, Collision, RaycastHit and Physics: overlap messages and raycasts, no motion.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The world-space shape: a sphere (radius in half.x) or an axis-aligned box around the collider.
		internal virtual bool Shape(out Vector3 centre, out Vector3 half) { centre = transform.position; half = Vector3.zero; return false; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override bool Shape(out Vector3 centre, out Vector3 half)
		{
			Vector3 s = transform.lossyScale;
			centre = transform.TransformPoint(center);
			half = Vector3.one * (radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))));
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Unlike Unity, whose BoxCollider is an oriented box, this stub tests overlaps and
		/// raycasts against the axis-aligned box that encloses the rotated one. Each scaled
		/// half-axis is rotated and the absolute values are summed. For example, a cube of
		/// half-size 1 turned 45° about y gets half-widths of about 1.41 on x and z.
		/// </summary>
		internal override bool Shape(out Vector3 centre, out Vector3 half)
		{
			Transform t = transform;
			Vector3 s = Vector3.Scale(t.lossyScale, size) * 0.5f;
			Quaternion r = t.rotation;
			centre = t.TransformPoint(center);
			half = Abs(r * new Vector3(s.x, 0f, 0f)) + Abs(r * new Vector3(0f, s.y, 0f)) + Abs(r * new Vector3(0f, 0f, s.z));
			return false;
		}

		static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class Rigidbody : Component
	{
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;
		public bool isKinematic;
		public bool useGravity = true;
	}

	/// <summary>
	/// Unlike Unity's Collision, this one carries no collider, contacts or velocity, so
	/// OnCollisionEnter receivers get an empty object.
	/// </summary>
	public class Collision { }

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		sealed class Body
		{
			public Collider collider;
			public Vector3 centre, half;
			public bool sphere, listens;
			public GameObject owner;
		}

		static readonly Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();
		static readonly Dictionary<Type, bool> listeners = new Dictionary<Type, bool>();
		static readonly bool[,] ignored = new bool[32, 32];

		// Unity's layer collision matrix (the project's physics settings): colliders on these two layers never touch.
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		static List<Body> Bodies(bool forStep)
		{
			List<Body> bodies = new List<Body>();
			foreach (Collider c in EngineHost.colliders)
			{
				if (c.destroyed || !c.enabled || !c.go.Live)
					continue;
				Body b = new Body { collider = c };
				b.sphere = c.Shape(out b.centre, out b.half);
				if (forStep)
				{
					b.owner = Attached(c);
					b.listens = Listens(c.go) || (b.owner != c.go && Listens(b.owner));
				}
				bodies.Add(b);
			}
			return bodies;
		}

		// The object of the nearest Rigidbody above the collider (it hears its colliders' messages too), else its own.
		static GameObject Attached(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parentValue)
				if (t.go.GetComponent<Rigidbody>() != null)
					return t.go;
			return c.go;
		}

		static bool Listens(GameObject go)
		{
			foreach (Component c in go.components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null)
					continue;
				bool listens;
				Type type = mb.GetType();
				if (!listeners.TryGetValue(type, out listens))
					listeners[type] = listens = EngineHost.Declares(type, "OnTriggerEnter") || EngineHost.Declares(type, "OnTriggerExit")
						|| EngineHost.Declares(type, "OnCollisionEnter");
				if (listens)
					return true;
			}
			return false;
		}

		static bool Overlap(Body a, Body b)
		{
			if (a.sphere && b.sphere)
			{
				float r = a.half.x + b.half.x;
				return (a.centre - b.centre).sqrMagnitude < r * r;
			}
			if (!a.sphere && !b.sphere)
				return Mathf.Abs(a.centre.x - b.centre.x) < a.half.x + b.half.x && Mathf.Abs(a.centre.y - b.centre.y) < a.half.y + b.half.y
					&& Mathf.Abs(a.centre.z - b.centre.z) < a.half.z + b.half.z;
			Body s = a.sphere ? a : b, box = a.sphere ? b : a;
			Vector3 d = s.centre - box.centre;
			Vector3 outside = new Vector3(Mathf.Max(Mathf.Abs(d.x) - box.half.x, 0f), Mathf.Max(Mathf.Abs(d.y) - box.half.y, 0f), Mathf.Max(Mathf.Abs(d.z) - box.half.z, 0f));
			return outside.sqrMagnitude < s.half.x * s.half.x;
		}

		// One physics step: OnTriggerEnter/Exit when a pair with a trigger starts/stops overlapping, OnCollisionEnter when
		// two solid colliders start touching. A pair whose collider goes away is forgotten without a message.
		internal static void Step()
		{
			// Unlike Unity, these messages need no Rigidbody on either collider, and
			// OnTriggerStay, OnCollisionStay and OnCollisionExit are never sent.
			List<Body> bodies = Bodies(true);
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			List<Collider[]> entered = new List<Collider[]>();
			// Only pairs in which some script listens: each listener against every other body, each pair once.
			for (int i = 0; i < bodies.Count; i++)
			{
				Body a = bodies[i];
				if (!a.listens)
					continue;
				for (int j = 0; j < bodies.Count; j++)
				{
					Body b = bodies[j];
					if (j == i || (b.listens && j < i) || ReferenceEquals(a.owner, b.owner) || ignored[a.collider.go.layer, b.collider.go.layer] || !Overlap(a, b))
						continue;
					long key = a.collider.id < b.collider.id ? ((long)a.collider.id << 32) | (uint)b.collider.id : ((long)b.collider.id << 32) | (uint)a.collider.id;
					Collider[] pair = { a.collider, b.collider };
					now[key] = pair;
					if (!touching.ContainsKey(key))
						entered.Add(pair);
				}
			}
			List<Collider[]> left = new List<Collider[]>();
			foreach (KeyValuePair<long, Collider[]> pair in touching)
				if (!now.ContainsKey(pair.Key) && Present(pair.Value[0]) && Present(pair.Value[1]))
					left.Add(pair.Value);
			touching.Clear();
			foreach (KeyValuePair<long, Collider[]> pair in now)
				touching[pair.Key] = pair.Value;
			foreach (Collider[] pair in entered)
			{
				if (pair[0].isTrigger || pair[1].isTrigger)
				{
					Tell(pair[0], "OnTriggerEnter", pair[1]);
					Tell(pair[1], "OnTriggerEnter", pair[0]);
				}
				else
				{
					Tell(pair[0], "OnCollisionEnter", new Collision());
					Tell(pair[1], "OnCollisionEnter", new Collision());
				}
			}
			foreach (Collider[] pair in left)
				if (pair[0].isTrigger || pair[1].isTrigger)
				{
					Tell(pair[0], "OnTriggerExit", pair[1]);
					Tell(pair[1], "OnTriggerExit", pair[0]);
				}
		}

		static bool Present(Collider c) { return !c.destroyed && c.enabled && c.go.Live; }

		// To every script on the collider's object (disabled ones too, as Unity) and on its Rigidbody's object.
		static void Tell(Collider c, string message, object value)
		{
			if (c.destroyed)
				return;
			GameObject owner = Attached(c);
			foreach (GameObject go in owner == c.go ? new[] { c.go } : new[] { c.go, owner })
				foreach (Component component in go.components.ToArray())
					if (component is MonoBehaviour && !component.destroyed)
						EngineHost.Call(component, message, value, true, true);
		}

		internal static void Reset() { touching.Clear(); }

		// The nearest collider on a layer in the mask that the ray enters within maxDistance (not those it starts inside).
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Vector3 dir = direction.normalized;
			float best = maxDistance;
			bool hit = false;
			foreach (Body b in Bodies(false))
			{
				if ((layerMask & (1 << b.collider.go.layer)) == 0)
					continue;
				float distance;
				Vector3 normal;
				if (!(b.sphere ? RaySphere(origin, dir, b, out distance, out normal) : RayBox(origin, dir, b, out distance, out normal)) || distance > best)
					continue;
				best = distance;
				hit = true;
				hitInfo.collider = b.collider;
				hitInfo.point = origin + dir * distance;
				hitInfo.normal = normal;
			}
			return hit;
		}

		static bool RaySphere(Vector3 origin, Vector3 dir, Body b, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 m = origin - b.centre;
			float r = b.half.x, c = m.sqrMagnitude - r * r, p = Vector3.Dot(m, dir);
			if (c <= 0f || p > 0f || p * p - c < 0f)
				return false;
			distance = -p - Mathf.Sqrt(p * p - c);
			normal = (origin + dir * distance - b.centre).normalized;
			return true;
		}

		static bool RayBox(Vector3 origin, Vector3 dir, Body b, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = -1;
			float[] o = { origin.x - b.centre.x, origin.y - b.centre.y, origin.z - b.centre.z }, d = { dir.x, dir.y, dir.z }, h = { b.half.x, b.half.y, b.half.z };
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (Mathf.Abs(o[i]) > h[i])
						return false;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > near) { near = t1; axis = i; }
				far = Mathf.Min(far, t2);
			}
			if (axis < 0 || near <= 0f || near > far)
				return false;
			distance = near;
			float[] n = new float[3];
			n[axis] = d[axis] > 0f ? -1f : 1f;
			normal = new Vector3(n[0], n[1], n[2]);
			return true;
		}
	}
}
