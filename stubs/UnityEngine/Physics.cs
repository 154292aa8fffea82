// Stand-in for the Unity engine: plain physics. Sphere colliders and 2D circles, bodies that move by their
// velocity and drag (no gravity, no collision response), trigger and collision messages, and the queries.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool isTrigger;
		public bool enabled = true;

		internal virtual float worldRadius { get { return 0; } }

		internal bool live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		/// <summary>
		/// The Rigidbody on this object or the nearest parent.
		/// </summary>
		internal Rigidbody body {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		internal override float worldRadius { get { return radius; } }
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		public float mass = 1;
		public float drag;

		/// <summary>
		/// An impulse away from the point, falling off to nothing at the radius; the point is lowered by the
		/// upwards modifier for the direction, so the body is lifted.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) {
			float distance = Vector3.Distance(transform.position, explosionPosition);
			if (distance > explosionRadius) return;
			Vector3 direction = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			velocity += direction * (explosionForce * (1 - distance / explosionRadius) / mass);
		}
	}

	public class Collision {
		public Collider collider;
	}

	public struct RaycastHit {
		public Collider collider;
		internal float distance;
	}

	public static class Physics {
		internal static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		private static List<Collider> LiveColliders(int layerMask) {
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Engine.objects) {
				if ((layerMask & 1 << go.layer) == 0) continue;
				foreach (Component c in go.components) if (c is Collider && ((Collider)c).live) found.Add((Collider)c);
			}
			return found;
		}

		/// <summary>
		/// Moves the bodies, then sends Enter, Stay and Exit for the pairs that begin, go on or stop touching.
		/// A collider that is disabled or inactive forgets its contacts.
		/// </summary>
		internal static void Step(float deltaTime) {
			foreach (GameObject go in Engine.objects.ToArray()) {
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb == null || rb.isKinematic || !go.activeInHierarchy) continue;
				go.transform.position += rb.velocity * deltaTime;
				rb.velocity *= Mathf.Max(0, 1 - rb.drag * deltaTime);
			}
			List<Collider> colliders = LiveColliders(~0);
			HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i];
					Collider b = colliders[j];
					Rigidbody body = a.body;
					if (body != null && body == b.body) continue;
					if (Vector3.Distance(a.transform.position, b.transform.position) < a.worldRadius + b.worldRadius) touching.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			}
			foreach (KeyValuePair<Collider, Collider> pair in contacts) {
				if (!touching.Contains(pair) && pair.Key.live && pair.Value.live) Notify(pair, "Exit");
			}
			foreach (KeyValuePair<Collider, Collider> pair in touching) Notify(pair, contacts.Contains(pair) ? "Stay" : "Enter");
			contacts = touching;
		}

		private static void Notify(KeyValuePair<Collider, Collider> pair, string phase) {
			if (pair.Key.isTrigger || pair.Value.isTrigger) {
				Engine.SendToObject(pair.Key.gameObject, "OnTrigger" + phase, pair.Value);
				Engine.SendToObject(pair.Value.gameObject, "OnTrigger" + phase, pair.Key);
			} else if (phase == "Enter") {
				Engine.SendToObject(pair.Key.gameObject, "OnCollisionEnter", new Collision { collider = pair.Value });
				Engine.SendToObject(pair.Value.gameObject, "OnCollisionEnter", new Collision { collider = pair.Key });
			}
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0) {
			return LiveColliders(layerMask).FindAll(c => Vector3.Distance(c.transform.position, position) < radius + c.worldRadius).ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			return SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>
		/// The nearest collider that the swept sphere meets; a collider holding the origin is not hit.
		/// </summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			foreach (Collider c in LiveColliders(layerMask)) {
				float distance = Cast(origin - c.transform.position, d, c.worldRadius + radius);
				if (distance < 0 || distance > maxDistance || hitInfo.collider != null && distance >= hitInfo.distance) continue;
				hitInfo.collider = c;
				hitInfo.distance = distance;
			}
			return hitInfo.collider != null;
		}

		/// <summary>
		/// Distance along a unit direction to a sphere at the origin, or -1 when it misses or holds the start.
		/// </summary>
		internal static float Cast(Vector3 start, Vector3 direction, float radius) {
			float b = Vector3.Dot(start, direction);
			float c = start.sqrMagnitude - radius * radius;
			if (c <= 0 || b > 0) return -1;
			float discriminant = b * b - c;
			return discriminant < 0 ? -1 : -b - (float)Math.Sqrt(discriminant);
		}
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		internal float distance;
	}

	public static class Physics2D {
		/// <summary>
		/// Fills results with the circles that the ray meets, nearest first, and returns how many.
		/// </summary>
		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask) {
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			Vector2 d = direction.normalized;
			foreach (GameObject go in Engine.objects) {
				CircleCollider2D circle = go.GetComponent<CircleCollider2D>();
				if (circle == null || !circle.enabled || !go.activeInHierarchy || (layerMask & 1 << go.layer) == 0) continue;
				Vector2 start = origin - (Vector2)go.transform.position;
				float along = start.magnitude <= circle.radius ? 0 : Physics.Cast(start, d, circle.radius);
				if (along < 0 || along > distance) continue;
				hits.Add(new RaycastHit2D { collider = circle, distance = along });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			int count = Math.Min(hits.Count, results.Length);
			for (int i = 0; i < count; i++) results[i] = hits[i];
			return count;
		}
	}
}
