// A stand-in for the Unity engine, not the engine: box and sphere colliders, raycasts, overlap
// tests, and rigidbodies that move by their velocity and sweep their path for collisions.
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { VelocityChange }

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;

		/// <summary>
		/// In this stub this is always the collider's own transform; Unity gives the transform of
		/// the hit collider's attached Rigidbody when there is one, and that can be a parent of the
		/// collider.
		/// </summary>
		public Transform transform {
			get { return collider == null ? null : collider.transform; }
		}
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public abstract class Collider : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		internal Vector3 WorldCenter(Vector3 center) {
			return transform.TransformPoint(center);
		}

		// Distance along the ray where it enters the shape grown by inflate; negative when the
		// origin is inside; false when it misses.
		internal abstract bool Cast(Vector3 origin, Vector3 direction, float inflate, out float t);

		internal abstract Vector3 ClosestPoint(Vector3 point);
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		Vector3 Half() {
			Vector3 s = Vector3.Scale(size, transform.lossyScale);
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f;
		}

		internal override bool Cast(Vector3 origin, Vector3 direction, float inflate, out float t) {
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3 o = inverse * (origin - WorldCenter(center));
			Vector3 d = inverse * direction;
			Vector3 h = Half() + Vector3.one * inflate;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
			t = 0;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(ds[i]) < 1e-9f) {
					if (Mathf.Abs(os[i]) > hs[i])
						return false;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			if (near > far || far < 0)
				return false;
			t = near;
			return true;
		}

		internal override Vector3 ClosestPoint(Vector3 point) {
			Quaternion r = transform.rotation;
			Vector3 c = WorldCenter(center);
			Vector3 o = Quaternion.Inverse(r) * (point - c);
			Vector3 h = Half();
			o = new Vector3(Mathf.Clamp(o.x, -h.x, h.x), Mathf.Clamp(o.y, -h.y, h.y), Mathf.Clamp(o.z, -h.z, h.z));
			return c + r * o;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;

		internal float WorldRadius() {
			Vector3 s = transform.lossyScale;
			return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}

		internal override bool Cast(Vector3 origin, Vector3 direction, float inflate, out float t) {
			Vector3 m = origin - WorldCenter(center);
			float r = WorldRadius() + inflate;
			float a = Vector3.Dot(direction, direction);
			float b = Vector3.Dot(m, direction);
			float c = Vector3.Dot(m, m) - r * r;
			float disc = b * b - a * c;
			t = 0;
			if (a == 0 || disc < 0)
				return c <= 0;
			float root = Mathf.Sqrt(disc);
			float far = (-b + root) / a;
			if (far < 0)
				return false;
			t = (-b - root) / a;
			return true;
		}

		internal override Vector3 ClosestPoint(Vector3 point) {
			Vector3 c = WorldCenter(center);
			Vector3 d = point - c;
			float r = WorldRadius();
			return d.magnitude <= r ? point : c + d.normalized * r;
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		HashSet<Collider> touching = new HashSet<Collider>();

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		// VelocityChange, the one mode the scripts use: added as it is.
		public void AddForce(Vector3 force, ForceMode mode) {
			velocity += force;
		}

		public void AddTorque(float x, float y, float z, ForceMode mode) {
			angularVelocity += new Vector3(x, y, z);
		}

		internal override void Cloned() {
			touching = new HashSet<Collider>();
		}

		// Moves by the velocity, stopping at the first collider of another hierarchy on the way;
		// a contact that begins sends OnCollisionEnter to both.
		internal void Step(float dt) {
			if (useGravity)
				velocity += Physics.gravity * dt;
			Collider own = collider;
			Vector3 start = own is SphereCollider s0 ? s0.WorldCenter(s0.center) : own is BoxCollider b0 ? b0.WorldCenter(b0.center) : position;
			float inflate = own is SphereCollider s ? s.WorldRadius() : 0;
			Vector3 move = velocity * dt;
			float length = move.magnitude;
			Vector3 direction = length > 0 ? move / length : Vector3.zero;
			Collider first = null;
			float firstT = length;
			HashSet<Collider> now = new HashSet<Collider>();
			Transform root = transform.root;
			foreach (Collider c in Engine.colliders.ToArray()) {
				if (!c.enabled || c.destroyed || !c.gameObject.live || ReferenceEquals(c.transform.root, root))
					continue;
				float t;
				if (!c.Cast(start, length > 0 ? direction : Vector3.up, inflate, out t))
					continue;
				if (t <= 0) {
					now.Add(c);
				} else if (length > 0 && t <= firstT) {
					first = c;
					firstT = t;
				}
			}
			if (first != null) {
				now.Add(first);
				move = direction * firstT;
				// On a hit the body stops dead at the contact distance and loses all linear and
				// angular speed; Unity's solver resolves contacts with bounce and friction
				// instead, so motion can continue there.
				velocity = Vector3.zero;
				angularVelocity = Vector3.zero;
			}
			transform.position += move;
			if (angularVelocity.sqrMagnitude > 0)
				transform.rotation = Quaternion.Euler(angularVelocity * dt * Mathf.Rad2Deg) * transform.rotation;
			foreach (Collider c in now)
				if (!touching.Contains(c))
					Physics.Contact(this, c, start + move);
			touching = now;
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		// The nearest hit from outside on a collider of an active object on a masked layer.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			bool found = false;
			foreach (Collider c in Engine.colliders) {
				float t;
				if (!c.enabled || c.destroyed || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.gameObject.live)
					continue;
				if (c.Cast(origin, direction, 0, out t) && t >= 0 && t <= distance && (!found || t < hitInfo.distance)) {
					found = true;
					hitInfo = new RaycastHit { point = origin + direction * t, distance = t, collider = c };
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in Engine.colliders)
				if (c.enabled && !c.destroyed && c.gameObject.live && (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
					hits.Add(c);
			return hits.ToArray();
		}

		internal static void Step(float dt) {
			foreach (Rigidbody body in Engine.Live<Rigidbody>())
				if (!body.isKinematic && !body.destroyed)
					body.Step(dt);
		}

		internal static void Contact(Rigidbody body, Collider other, Vector3 point) {
			// The single contact point is the body's own centre after the move (start plus move,
			// from Step), not a point on the touching surfaces as Unity reports.
			ContactPoint[] contacts = { new ContactPoint { point = point } };
			Collision toBody = new Collision { gameObject = other.gameObject, contacts = contacts };
			Collision toOther = new Collision { gameObject = body.gameObject, contacts = contacts };
			foreach (Component c in body.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					Engine.Invoke(c, "OnCollisionEnter", toBody);
			foreach (Component c in other.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					Engine.Invoke(c, "OnCollisionEnter", toOther);
		}
	}
}
