// Stands in for Unity's physics (UnityEngine): box and sphere colliders, rigidbodies, swept moves, collision and trigger messages, queries; and NavMeshAgent.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Impulse }

	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform {
			get {
				if (collider == null) return null;
				Rigidbody rb = collider.attachedRigidbody;
				return rb != null ? rb.transform : collider.transform;
			}
		}
	}

	public class Collision {
		public Collider collider;
		public Vector3 relativeVelocity;

		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { Rigidbody rb = rigidbody; return rb != null ? rb.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Rigidbody : Component {
		internal bool _sleeping;

		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		/// <summary>
		/// Sleep state only changes through Sleep and WakeUp in this stub, and this threshold is
		/// never read; Unity puts a body to sleep by itself when its energy stays below
		/// sleepThreshold.
		/// </summary>
		public float sleepThreshold = 0.005f;

		public void Sleep() { _sleeping = true; }
		public void WakeUp() { _sleeping = false; }

		/// <summary>An impulse: the force over the mass goes into the velocity.</summary>
		public void AddForce(Vector3 force, ForceMode mode) {
			// The mode argument is ignored, and every call adds force divided by mass to the
			// velocity at once, which is what Unity does for ForceMode.Impulse.
			velocity += force / mass;
		}
	}

	public abstract class Collider : Component {
		bool _enabled = true;
		public bool isTrigger;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
		internal bool live { get { return _enabled && !_destroyed && gameObject.activeInHierarchy; } }

		public abstract Bounds bounds { get; }
		/// <summary>The nearest point of the collider to p (p itself when inside).</summary>
		internal abstract Vector3 ClosestPoint(Vector3 p);
		internal abstract bool Contains(Vector3 p);
		/// <summary>Entry distance of the ray (direction normalized), the collider grown by inflate; false when it starts inside.</summary>
		internal abstract bool RayEntry(Vector3 o, Vector3 d, float inflate, out float t, out Vector3 normal);

		internal bool OverlapsSphere(Vector3 c, float r) { return (ClosestPoint(c) - c).sqrMagnitude <= r * r; }

		internal bool Overlaps(Collider other) {
			if (!bounds.Intersects(other.bounds)) return false;
			SphereCollider s = this as SphereCollider, os = other as SphereCollider;
			if (s != null) return other.OverlapsSphere(s.worldCenter, s.worldRadius);
			if (os != null) return OverlapsSphere(os.worldCenter, os.worldRadius);
			return ((BoxCollider)this).OverlapsBox((BoxCollider)other);
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
		internal Vector3 Axis(int i) { return transform.rotation * (i == 0 ? Vector3.right : (i == 1 ? Vector3.up : Vector3.forward)); }
		internal Vector3 HalfExtents {
			get {
				Vector3 s = transform.lossyScale;
				return new Vector3(Math.Abs(s.x * size.x) * 0.5f, Math.Abs(s.y * size.y) * 0.5f, Math.Abs(s.z * size.z) * 0.5f);
			}
		}

		public override Bounds bounds {
			get {
				Vector3 e = HalfExtents, ext = Vector3.zero;
				for (int i = 0; i < 3; i++) {
					Vector3 a = Axis(i) * e[i];
					ext += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
				}
				return new Bounds(worldCenter, ext * 2f);
			}
		}

		internal override Vector3 ClosestPoint(Vector3 p) {
			Vector3 c = worldCenter, e = HalfExtents, d = p - c, q = c;
			for (int i = 0; i < 3; i++) {
				Vector3 a = Axis(i);
				q += a * Mathf.Clamp(Vector3.Dot(d, a), -e[i], e[i]);
			}
			return q;
		}

		internal override bool Contains(Vector3 p) {
			Vector3 c = worldCenter, e = HalfExtents, d = p - c;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(Vector3.Dot(d, Axis(i))) > e[i]) return false;
			}
			return true;
		}

		internal override bool RayEntry(Vector3 o, Vector3 d, float inflate, out float t, out Vector3 normal) {
			Vector3 c = worldCenter, e = HalfExtents;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			normal = Vector3.zero;
			t = 0f;
			for (int i = 0; i < 3; i++) {
				Vector3 a = Axis(i);
				float oi = Vector3.Dot(o - c, a), di = Vector3.Dot(d, a), ei = e[i] + inflate;
				if (Math.Abs(di) < 1e-9f) {
					if (Math.Abs(oi) > ei) return false;
					continue;
				}
				float t1 = (-ei - oi) / di, t2 = (ei - oi) / di;
				Vector3 n = -a * Math.Sign(di);
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > tmin) { tmin = t1; normal = n; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmin < 0f) return false;
			t = tmin;
			return true;
		}

		internal bool OverlapsBox(BoxCollider b) {
			Vector3 ca = worldCenter, cb = b.worldCenter, ea = HalfExtents, eb = b.HalfExtents, d = cb - ca;
			var axes = new List<Vector3>();
			for (int i = 0; i < 3; i++) { axes.Add(Axis(i)); axes.Add(b.Axis(i)); }
			for (int i = 0; i < 3; i++) {
				for (int j = 0; j < 3; j++) {
					Vector3 x = Vector3.Cross(Axis(i), b.Axis(j));
					if (x.sqrMagnitude > 1e-8f) axes.Add(x.normalized);
				}
			}
			foreach (Vector3 ax in axes) {
				float ra = 0f, rb = 0f;
				for (int i = 0; i < 3; i++) {
					ra += ea[i] * Math.Abs(Vector3.Dot(Axis(i), ax));
					rb += eb[i] * Math.Abs(Vector3.Dot(b.Axis(i), ax));
				}
				if (Math.Abs(Vector3.Dot(d, ax)) > ra + rb) return false;
			}
			return true;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
		internal float worldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public override Bounds bounds { get { float r = worldRadius; return new Bounds(worldCenter, new Vector3(r, r, r) * 2f); } }

		internal override Vector3 ClosestPoint(Vector3 p) {
			Vector3 c = worldCenter, d = p - c;
			float r = worldRadius;
			return d.sqrMagnitude <= r * r ? p : c + d.normalized * r;
		}

		internal override bool Contains(Vector3 p) { float r = worldRadius; return (p - worldCenter).sqrMagnitude <= r * r; }

		internal override bool RayEntry(Vector3 o, Vector3 d, float inflate, out float t, out Vector3 normal) {
			Vector3 c = worldCenter, m = o - c;
			float r = worldRadius + inflate;
			float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - r * r;
			t = 0f;
			normal = Vector3.zero;
			if (cc <= 0f) return false;
			float disc = b * b - cc;
			if (b > 0f || disc < 0f) return false;
			t = -b - (float)Math.Sqrt(disc);
			normal = (o + d * t - c).normalized;
			return true;
		}
	}

	public static class Physics {
		const int AllLayers = ~0;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static readonly HashSet<int> _ignored = new HashSet<int>();
		static HashSet<long> _contacts = new HashSet<long>();
		static Dictionary<long, Collider[]> _triggers = new Dictionary<long, Collider[]>();

		internal static void Reset() {
			gravity = new Vector3(0f, -9.81f, 0f);
			_ignored.Clear();
			_contacts.Clear();
			_triggers.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) {
			int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore) _ignored.Add(key); else _ignored.Remove(key);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) {
			return _ignored.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
		}

		static List<Collider> Live(int layerMask) {
			var list = new List<Collider>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (((1 << go.layer) & layerMask) == 0 || !go.activeInHierarchy) continue;
				foreach (Component c in go._components) {
					Collider col = c as Collider;
					if (col != null && col.enabled) list.Add(col);
				}
			}
			return list;
		}

		// Queries

		static bool Cast(Vector3 origin, Vector3 direction, float inflate, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude < 1e-12f) return false;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Live(layerMask)) {
				float t;
				Vector3 n;
				if (!c.RayEntry(origin, d, inflate, out t, out n) || t > best) continue;
				best = t;
				found = true;
				hit.collider = c;
				hit.distance = t;
				hit.normal = n;
				hit.point = origin + d * t - n * inflate;
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			return Cast(ray.origin, ray.direction, 0f, out hitInfo, maxDistance, layerMask);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			return Cast(ray.origin, ray.direction, radius, out hitInfo, maxDistance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) {
			return Cast(start, end - start, 0f, out hitInfo, (end - start).magnitude, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return Live(AllLayers).FindAll(c => c.OverlapsSphere(position, radius)).ToArray();
		}

		/// <summary>The capsule is tested as spheres along its axis.</summary>
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask) {
			List<Collider> live = Live(layerMask);
			float len = (end - start).magnitude;
			int n = Math.Max(1, (int)Math.Ceiling(len / Math.Max(radius * 0.5f, 0.01f)));
			for (int i = 0; i <= n; i++) {
				Vector3 p = Vector3.Lerp(start, end, (float)i / n);
				if (live.Exists(c => c.OverlapsSphere(p, radius))) return true;
			}
			return false;
		}

		// The step: moves, collisions, triggers

		static long Key(Collider a, Collider b) {
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) ^ (uint)y : (y << 32) ^ (uint)x;
		}

		static bool Ignored(Collider a, Collider b) {
			if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) return true;
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			return ra != null && ra == rb;
		}

		internal static void Simulate(float dt) {
			List<Collider> live = Live(AllLayers);
			var contacts = new HashSet<long>();
			if (dt > 0f) {
				foreach (Component c in Engine.SceneComponents<Rigidbody>()) {
					Rigidbody rb = (Rigidbody)c;
					if (rb.isKinematic || rb._sleeping || !rb.gameObject.activeInHierarchy) continue;
					Move(rb, dt, live, contacts);
				}
			}
			_contacts = contacts;
			Triggers(live);
		}

		static void Move(Rigidbody rb, float dt, List<Collider> live, HashSet<long> contacts) {
			if (rb.useGravity) rb.velocity += gravity * dt;
			Vector3 disp = rb.velocity * dt;
			float dist = disp.magnitude;
			if (dist < 1e-7f) return;
			List<Collider> body = live.FindAll(c => !c.isTrigger && c.attachedRigidbody == rb);
			if (body.Count == 0) { rb.transform.position += disp; return; }
			float size = float.MaxValue;
			foreach (Collider c in body) {
				Vector3 s = c.bounds.size;
				size = Math.Min(size, Math.Min(s.x, Math.Min(s.y, s.z)));
			}
			int n = Math.Min(400, Math.Max(1, (int)Math.Ceiling(dist / Math.Max(0.05f, size * 0.5f))));
			Bounds swept = body[0].bounds;
			foreach (Collider c in body) { swept.Encapsulate(c.bounds.min); swept.Encapsulate(c.bounds.max); }
			swept.Encapsulate(swept.min + disp);
			swept.Encapsulate(swept.max + disp);
			List<Collider> others = live.FindAll(c => !c.isTrigger && c.attachedRigidbody != rb && c.bounds.Intersects(swept));
			if (others.Count == 0) { rb.transform.position += disp; return; }
			Vector3 step = disp / n;
			for (int i = 0; i < n; i++) {
				rb.transform.position += step;
				foreach (Collider mine in body) {
					foreach (Collider other in others) {
						if (Ignored(mine, other) || !mine.Overlaps(other)) continue;
						rb.transform.position -= step;
						long key = Key(mine, other);
						contacts.Add(key);
						// Only OnCollisionEnter is sent, on the first step of a contact; this stub
						// never sends OnCollisionStay or OnCollisionExit, which Unity does.
						if (!_contacts.Contains(key)) Collide(rb, mine, other);
						// The body stops at its last free step with zero velocity, and the other
						// body is not pushed; Unity's solver resolves the contact with bounce,
						// friction and rotation instead.
						rb.velocity = Vector3.zero;
						return;
					}
				}
			}
		}

		static void Collide(Rigidbody rb, Collider mine, Collider other) {
			Rigidbody orb = other.attachedRigidbody;
			Vector3 rel = rb.velocity - (orb != null ? orb.velocity : Vector3.zero);
			var toMine = new Collision { collider = other, relativeVelocity = rel };
			var toOther = new Collision { collider = mine, relativeVelocity = rel };
			Send(mine, "OnCollisionEnter", toMine);
			Send(other, "OnCollisionEnter", toOther);
		}

		static void Send(Collider c, string message, object arg) {
			if (c._destroyed) return;
			GameObject go = c.gameObject;
			go.Deliver(message, arg);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != go) rb.gameObject.Deliver(message, arg);
		}

		static void Triggers(List<Collider> live) {
			var now = new Dictionary<long, Collider[]>();
			foreach (Collider t in live) {
				if (!t.isTrigger || !t.live) continue;
				foreach (Collider o in live) {
					if (o == t || !o.live || (o.isTrigger && now.ContainsKey(Key(t, o)))) continue;
					if (t.attachedRigidbody == null && o.attachedRigidbody == null) continue;
					if (Ignored(t, o) || !t.Overlaps(o)) continue;
					now[Key(t, o)] = new Collider[] { t, o };
				}
			}
			foreach (var pair in now) {
				Collider a = pair.Value[0], b = pair.Value[1];
				string message = _triggers.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter";
				if (!a.live || !b.live) continue;
				Send(a, message, b);
				if (b.live && a.live) Send(b, message, a);
			}
			foreach (var pair in _triggers) {
				Collider a = pair.Value[0], b = pair.Value[1];
				if (now.ContainsKey(pair.Key) || !a.live || !b.live) continue;
				Send(a, "OnTriggerExit", b);
				Send(b, "OnTriggerExit", a);
			}
			_triggers = now;
		}
	}

	/// <summary>Moves its object straight toward the destination at its speed, while enabled (there is no navmesh).</summary>
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		Vector3 _destination;
		bool _hasPath;

		public bool SetDestination(Vector3 target) {
			_destination = target;
			_hasPath = true;
			// Always reports success in this stub; Unity returns false when the destination cannot
			// be requested, such as when the agent is not on a navmesh.
			return true;
		}
		public bool Warp(Vector3 newPosition) {
			transform.position = newPosition;
			_hasPath = false;
			return true;
		}
		internal override void EngineUpdate() {
			if (!_hasPath) return;
			Vector3 pos = transform.position, to = _destination - pos;
			if (to.magnitude <= 1e-3f) { _hasPath = false; return; }
			transform.position = Vector3.MoveTowards(pos, _destination, speed * Time.deltaTime);
			Vector3 flat = new Vector3(to.x, 0f, to.z);
			// Faces the flat direction at once in this stub; Unity turns the agent toward its path
			// at its angularSpeed.
			if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}
