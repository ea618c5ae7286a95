// Stand-in for the Unity engine (not Unity's code): colliders as world boxes around their object's
// position, trigger and collision messages, raycasts and rigidbodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		public bool isTrigger;
		internal virtual Vector3 half { get { return new Vector3(0.5f, 0.5f, 0.5f); } }
		internal Vector3 min { get { return transform.position - half; } }
		internal Vector3 max { get { return transform.position + half; } }
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 half { get { return size / 2; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		internal override Vector3 half { get { return new Vector3(radius, height / 2, radius); } }
	}

	public class MeshCollider : Collider
	{
		public bool convex;
	}

	public class Rigidbody : Component
	{
		internal float mass = 1;
		internal Vector3 velocity;
		public bool useGravity = true, isKinematic;
		public void AddForce(Vector3 force) { velocity += force / mass * 0.02f; }
		/// <summary>
		/// Moves by velocity and gravity only and passes through other colliders; in Unity a
		/// Rigidbody is stopped by them.
		/// </summary>
		internal override void Tick()
		{
			if (isKinematic) return;
			if (useGravity) velocity.y -= 9.81f * Time.deltaTime;
			transform.position += velocity * Time.deltaTime;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

		internal static void Clear() { touching.Clear(); }

		static List<Collider> Live()
		{
			var all = new List<Collider>();
			foreach (var c in Engine.components)
				if (c is Collider k && k.enabled && k.live) all.Add(k);
			return all;
		}

		internal static void Simulate()
		{
			var all = Live();
			var now = new Dictionary<(Collider, Collider), bool>();
			// Overlapping colliders get messages here with or without a Rigidbody, and
			// OnCollisionStay and OnCollisionExit are never sent; Unity needs a Rigidbody and
			// sends both.
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					var ra = a.attachedRigidbody;
					if (a.gameObject == b.gameObject || (ra != null && ra == b.attachedRigidbody)) continue;
					Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
					if (amax.x < bmin.x || bmax.x < amin.x || amax.y < bmin.y || bmax.y < amin.y || amax.z < bmin.z || bmax.z < amin.z) continue;
					var trigger = a.isTrigger || b.isTrigger;
					var key = (a, b);
					var entered = !touching.ContainsKey(key);
					now[key] = trigger;
					if (trigger)
					{
						Tell(a, b, entered ? "OnTriggerEnter" : "OnTriggerStay");
					}
					else if (entered)
					{
						var point = (Max(amin, bmin) + Min(amax, bmax)) / 2;
						Deliver(a, new Collision { collider = b, contacts = new[] { new ContactPoint { point = point } } }, "OnCollisionEnter");
						Deliver(b, new Collision { collider = a, contacts = new[] { new ContactPoint { point = point } } }, "OnCollisionEnter");
					}
				}
			foreach (var pair in touching)
				if (pair.Value && !now.ContainsKey(pair.Key) && pair.Key.Item1.live && pair.Key.Item2.live)
					Tell(pair.Key.Item1, pair.Key.Item2, "OnTriggerExit");
			touching = now;
		}

		static void Tell(Collider a, Collider b, string message)
		{
			Deliver(a, b, message);
			Deliver(b, a, message);
		}

		/// <summary>Messages go to the collider's object and to its Rigidbody's object when that is a parent.</summary>
		static void Deliver(Collider self, object argument, string message)
		{
			if (!self.live) return;
			var body = self.attachedRigidbody;
			foreach (var go in new[] { self.gameObject, body != null && body.gameObject != self.gameObject ? body.gameObject : null })
				if (go != null && Engine.Has(go, message, true)) go.SendMessage(message, argument);
		}

		static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
		static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance); }

		/// <summary>
		/// The nearest collider box that the ray enters within maxDistance; triggers and a box holding
		/// the origin are passed over.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			var d = direction.normalized;
			float best = maxDistance;
			foreach (var c in Live())
			{
				// Triggers are always passed over here; Unity's raycasts hit them by default.
				if (c.isTrigger) continue;
				Vector3 lo = c.min, hi = c.max;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
					float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
					float l = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z;
					float h = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
					if (Math.Abs(v) < 1e-9f) { miss = o < l || o > h; continue; }
					float t1 = (l - o) / v, t2 = (h - o) / v;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (miss || near > far || near < 0 || near > best) continue;
				best = near;
				hitInfo = new RaycastHit { collider = c, point = origin + d * near };
			}
			return hitInfo.collider != null;
		}
	}
}
