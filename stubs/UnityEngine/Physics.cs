// Stand-in for the Unity engine: plain physics (Rigidbody, colliders, joints, contact messages, Physics.Raycast/Linecast, LayerMask).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		/// <summary>
		/// Only these members are declared, yet Step also reads bits 2, 4, 16 and 32 (2 and 16
		/// shifted by 0 to 2); Unity names those FreezePositionX, FreezePositionY, FreezeRotationX
		/// and FreezeRotationY, and also has FreezePosition and FreezeAll.
		/// </summary>
		None = 0, FreezePositionZ = 8, FreezeRotationZ = 64, FreezeRotation = 112
	}

	// ===== Rigidbody: forces, drag, constraints and moves, each fixed step; no gravity (the game is in space)
	public class Rigidbody : Component
	{
		const float MAXANGULAR = 7f;	// the engine's default maxAngularVelocity
		bool pKinematic;
		Vector3 pAccel, pDeltaV, pAngAccel, pDeltaW;
		Vector3? pMovePos;
		Quaternion? pMoveRot;

		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public bool isKinematic {
			get { return pKinematic; }
			set {
				if (value && !pKinematic) {
					velocity = angularVelocity = Vector3.zero;
					pAccel = pDeltaV = pAngAccel = pDeltaW = Vector3.zero;
				}
				pKinematic = value;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { Add(force, mode, ref pAccel, ref pDeltaV); }
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(rotation * force, mode); }
		// Inertia is taken as the mass: a plain approximation.
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { Add(rotation * torque, mode, ref pAngAccel, ref pDeltaW); }
		public void MovePosition(Vector3 thePosition) { pMovePos = thePosition; }
		public void MoveRotation(Quaternion theRotation) { pMoveRot = theRotation; }

		void Add(Vector3 f, ForceMode mode, ref Vector3 accel, ref Vector3 deltaV)
		{
			if (pKinematic) {
				return;
			}
			float m = Mathf.Max(mass, 1e-7f);
			switch (mode) {
			case ForceMode.Force: accel += f / m; break;
			case ForceMode.Acceleration: accel += f; break;
			case ForceMode.Impulse: deltaV += f / m; break;
			default: deltaV += f; break;
			}
		}

		internal void Step(float dt)
		{
			if (pMovePos.HasValue) {
				// A kinematic body driven by MovePosition moves at the speed that reaches its target.
				if (pKinematic) {
					velocity = (pMovePos.Value - transform.position) / dt;
				}
				transform.position = pMovePos.Value;
				pMovePos = null;
			}
			if (pMoveRot.HasValue) {
				transform.rotation = pMoveRot.Value;
				pMoveRot = null;
			}
			if (pKinematic) {
				return;
			}
			velocity += pAccel * dt + pDeltaV;
			angularVelocity += pAngAccel * dt + pDeltaW;
			pAccel = pDeltaV = pAngAccel = pDeltaW = Vector3.zero;
			velocity *= 1f / (1f + drag * dt);
			angularVelocity = Vector3.ClampMagnitude(angularVelocity, MAXANGULAR);
			for (int i = 0; i < 3; i++) {
				if (((int)constraints & (2 << i)) != 0) {
					velocity[i] = 0f;
				}
				if (((int)constraints & (16 << i)) != 0) {
					angularVelocity[i] = 0f;
				}
			}
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (0f < w) {
				transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
			}
		}

		// The nearest Rigidbody on the object or its parents, as the engine attaches colliders to bodies.
		internal static Rigidbody Of(Transform t)
		{
			for (; t != null; t = t.parent) {
				foreach (Component c in t.gameObject.components) {
					if (c is Rigidbody rb && !rb.destroyed) {
						return rb;
					}
				}
			}
			return null;
		}
	}

	// ===== colliders: each shape is a segment with a radius (world space, scaled by lossyScale)
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return Rigidbody.Of(transform); } }

		// A blank collider (what a prefab without one would leave) overlaps nothing.
		internal virtual bool Shape(out Vector3 a, out Vector3 b, out float r)
		{
			a = b = Vector3.zero;
			r = 0f;
			return false;
		}

		internal Vector3 AbsScale()
		{
			Vector3 s = transform.lossyScale;
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}

		// A segment along axis i through c, ending r short of the half length hh.
		internal bool Segment(Vector3 c, int axis, float hh, float radius, out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 unit = Vector3.zero;
			unit[axis] = 1f;
			Vector3 d = transform.rotation * unit * Mathf.Max(0f, hh - radius);
			a = c - d;
			b = c + d;
			r = radius;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override bool Shape(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = AbsScale();
			a = b = transform.TransformPoint(center);
			r = radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override bool Shape(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = AbsScale();
			int i = Mathf.Clamp(direction, 0, 2);
			float side = Mathf.Max(s[(i + 1) % 3], s[(i + 2) % 3]);
			return Segment(transform.TransformPoint(center), i, height * s[i] / 2f, radius * side, out a, out b, out r);
		}
	}

	// ===== joints
	public class Joint : Component
	{
		Rigidbody pConnected;
		internal Vector3 connectedAnchor;	// where the body was in the connected body's space when connected

		public Rigidbody connectedBody {
			get { return pConnected; }
			set {
				pConnected = value;
				if (value != null) {
					connectedAnchor = value.transform.InverseTransformPoint(transform.position);
				}
			}
		}

		internal override void OnCloned(Func<object, object> remap)
		{
			pConnected = (Rigidbody)remap(pConnected);
		}
	}

	/// <summary>
	/// Empty here: unlike Unity's hinge, it never holds its body to the connected one.
	/// </summary>
	public class HingeJoint : Joint { }

	// Pulls its body toward the point where it hung from the connected body when connected (a plain spring).
	public class SpringJoint : Joint
	{
		public float spring = 10f;
		public float damper = 0.2f;

		internal void Pull()
		{
			Rigidbody body = null, other = connectedBody;
			foreach (Component c in gameObject.components) {
				if (c is Rigidbody rb && !rb.destroyed) {
					body = rb;
					break;
				}
			}
			if (body == null || other == null) {
				return;
			}
			Vector3 target = other.transform.TransformPoint(connectedAnchor);
			// Only this body is pulled; in Unity a spring joint also acts on the connected body
			// with the opposite force.
			body.AddForce(spring * (target - body.position) - damper * (body.velocity - other.velocity));
		}
	}

	// ===== what the contact messages and queries hand over
	public class Collision
	{
		readonly Collider pCollider;
		readonly Rigidbody pBody;

		internal Collision(Collider other)
		{
			pCollider = other;
			pBody = other.attachedRigidbody;
		}

		/// <summary>
		/// Only gameObject is offered; Unity's Collision also carries contacts, relativeVelocity
		/// and the collider.
		/// </summary>
		public GameObject gameObject { get { return pBody != null ? pBody.gameObject : pCollider.gameObject; } }
	}

	public struct RaycastHit
	{
		internal Collider pCollider;
		internal Vector3 pPoint;

		public Collider collider { get { return pCollider; } }
		public Vector3 point { get { return pPoint; } }
		public Transform transform {
			get {
				if (pCollider == null) {
					return null;
				}
				Rigidbody rb = pCollider.attachedRigidbody;
				return rb != null ? rb.transform : pCollider.transform;
			}
		}
	}

	// Layer names are numbered as first asked, from 8 as user layers are; the engine's own names keep theirs.
	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		public static int NameToLayer(string layerName)
		{
			if (layerName == null) {
				return -1;
			}
			if (!layers.TryGetValue(layerName, out int layer)) {
				// Unity gives -1 for a name that no layer has; here each new name takes the next
				// free number, so the first two new names get 8 and 9, and after 24 names the next
				// one would get 32, which is over 31 and is refused with -1.
				layer = 8 + layers.Count(p => 8 <= p.Value);
				if (31 < layer) {
					return -1;
				}
				layers[layerName] = layer;
			}
			return layer;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames) {
				int layer = NameToLayer(n);
				if (0 <= layer) {
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}

	// ===== Physics: the step, the contact messages and the queries
	public static class Physics
	{
		readonly struct Pair : IEquatable<Pair>
		{
			public readonly Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o)
			{
				return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a);
			}
			public override bool Equals(object o) { return o is Pair p && Equals(p); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}

		struct Shape
		{
			public Collider c;
			public Rigidbody rb;
			public Vector3 a, b, mid;
			public float r, reach;
		}

		static readonly HashSet<Pair> ignored = new HashSet<Pair>();
		static readonly Dictionary<Pair, bool> touching = new Dictionary<Pair, bool>();	// value: a trigger pair

		internal static void Reset()
		{
			ignored.Clear();
			touching.Clear();
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (collider1 == null || collider2 == null) {
				return;
			}
			if (ignore) {
				ignored.Add(new Pair(collider1, collider2));
			} else {
				ignored.Remove(new Pair(collider1, collider2));
			}
		}

		internal static void Step(float dt)
		{
			var bodies = new List<Rigidbody>();
			var springs = new List<SpringJoint>();
			var colliders = new List<Collider>();
			foreach (GameObject go in EngineLoop.Live()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components) {
					if (c.destroyed) {
						continue;
					}
					if (c is Rigidbody rb) {
						bodies.Add(rb);
					} else if (c is SpringJoint sj) {
						springs.Add(sj);
					} else if (c is Collider col && col.enabled) {
						colliders.Add(col);
					}
				}
			}
			foreach (SpringJoint sj in springs) {
				sj.Pull();
			}
			foreach (Rigidbody rb in bodies) {
				rb.Step(dt);
			}
			Contacts(colliders);
		}

		static List<Shape> Shapes(IEnumerable<Collider> colliders)
		{
			var shapes = new List<Shape>();
			foreach (Collider c in colliders) {
				if (c.Shape(out Vector3 a, out Vector3 b, out float r)) {
					shapes.Add(new Shape { c = c, rb = c.attachedRigidbody, a = a, b = b, r = r, mid = (a + b) / 2f, reach = (b - a).magnitude / 2f + r });
				}
			}
			return shapes;
		}

		static bool Valid(Collider c)
		{
			return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
		}

		// Pairs that start to overlap get an Enter message once; pairs that part get OnTriggerExit.
		// A collider that is destroyed, disabled or inactive drops out without a message.
		static void Contacts(List<Collider> colliders)
		{
			ignored.RemoveWhere(p => p.a.destroyed || p.b.destroyed);
			List<Shape> shapes = Shapes(colliders).Where(s => s.rb == null || s.rb.detectCollisions).ToList();
			var valid = new HashSet<Collider>(shapes.Select(s => s.c), ReferenceEqualityComparer.Instance);
			var now = new List<Pair>();
			for (int i = 0; i < shapes.Count; i++) {
				for (int j = i + 1; j < shapes.Count; j++) {
					Shape x = shapes[i], y = shapes[j];
					// Kinematic bodies pair here with static colliders and with each other and get
					// OnCollisionEnter too, where Unity sends collision messages only when one of
					// the bodies is non-kinematic.
					if (x.rb == null && y.rb == null || ReferenceEquals(x.rb, y.rb)) {
						continue;
					}
					if (x.reach + y.reach < (x.mid - y.mid).magnitude) {
						continue;
					}
					var p = new Pair(x.c, y.c);
					if (!ignored.Contains(p) && ClosestSq(x.a, x.b, y.a, y.b, out _, out _) <= (x.r + y.r) * (x.r + y.r)) {
						now.Add(p);
					}
				}
			}
			var nowSet = new HashSet<Pair>(now);
			// No Stay messages and no OnCollisionExit are sent, unlike Unity.
			foreach (var pair in touching.ToList()) {
				if (nowSet.Contains(pair.Key)) {
					continue;
				}
				touching.Remove(pair.Key);
				Pair p = pair.Key;
				if (pair.Value && valid.Contains(p.a) && valid.Contains(p.b) && !ignored.Contains(p) && Valid(p.a) && Valid(p.b)) {
					Tell(p.a, p.b, "OnTriggerExit", false);
					Tell(p.b, p.a, "OnTriggerExit", false);
				}
			}
			foreach (Pair p in now) {
				if (touching.ContainsKey(p) || !Valid(p.a) || !Valid(p.b)) {
					continue;
				}
				// Overlap only brings messages: bodies are never pushed apart or stopped, as
				// Unity's solver would do for a non-trigger pair.
				bool trigger = p.a.isTrigger || p.b.isTrigger;
				touching[p] = trigger;
				string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
				Tell(p.a, p.b, message, !trigger);
				Tell(p.b, p.a, message, !trigger);
			}
		}

		// To the scripts of the collider's object and, if it is another, of its Rigidbody's object.
		static void Tell(Collider self, Collider other, string message, bool collision)
		{
			object arg = collision ? new Collision(other) : (object)other;
			Rigidbody rb = self.attachedRigidbody;
			EngineLoop.Send(self.gameObject, message, arg);
			if (rb != null && rb.gameObject != self.gameObject) {
				EngineLoop.Send(rb.gameObject, message, arg);
			}
		}

		// ===== queries: the nearest collider that the ray enters (triggers too, as the engine's default);
		// a collider the ray starts inside is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float len = direction.magnitude;
			if (len < 1e-7f) {
				return false;
			}
			Vector3 d = direction / len;
			var colliders = new List<Collider>();
			foreach (GameObject go in EngineLoop.Live()) {
				if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0) {
					colliders.AddRange(go.components.OfType<Collider>().Where(c => !c.destroyed && c.enabled));
				}
			}
			float best = float.PositiveInfinity;
			foreach (Shape s in Shapes(colliders)) {
				if (Enter(origin, d, maxDistance, s, out float t) && t < best) {
					best = t;
					hitInfo.pCollider = s.c;
					hitInfo.pPoint = origin + d * t;
				}
			}
			return hitInfo.pCollider != null;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}

		static bool Enter(Vector3 o, Vector3 d, float maxDistance, Shape s, out float t)
		{
			t = 0f;
			float rr = s.r * s.r;
			if ((PointOn(s.a, s.b, o) - o).sqrMagnitude <= rr) {
				return false;
			}
			// Rays are followed at most 1e6 units, so with an infinite maxDistance a collider
			// farther away is missed, which Unity would hit.
			float len = Mathf.Min(maxDistance, 1e6f);
			if (rr < ClosestSq(o, o + d * len, s.a, s.b, out float u, out _)) {
				return false;
			}
			// Back off from the closest approach to where the ray enters: each round takes the sphere
			// around the nearest point of the segment, which only moves the entry nearer.
			t = u * len;
			for (int k = 0; k < 6; k++) {
				Vector3 m = o - PointOn(s.a, s.b, o + d * t);
				float bq = Vector3.Dot(m, d);
				float disc = bq * bq - (m.sqrMagnitude - rr);
				if (disc < 0f) {
					break;
				}
				t = Mathf.Min(t, -bq - Mathf.Sqrt(disc));
			}
			return 0f <= t && t <= maxDistance;
		}

		static Vector3 PointOn(Vector3 a, Vector3 b, Vector3 q)
		{
			Vector3 ab = b - a;
			float l = ab.sqrMagnitude;
			return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(q - a, ab) / l);
		}

		// The squared distance between segments p1-q1 and p2-q2, and where on each it is closest.
		static float ClosestSq(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out float s, out float t)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
			const float EPS = 1e-10f;
			if (a <= EPS && e <= EPS) {
				s = t = 0f;
			} else if (a <= EPS) {
				s = 0f;
				t = Mathf.Clamp01(f / e);
			} else {
				float c = Vector3.Dot(d1, r);
				if (e <= EPS) {
					t = 0f;
					s = Mathf.Clamp01(-c / a);
				} else {
					float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
					s = 0f < denom ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
					t = (b * s + f) / e;
					if (t < 0f) {
						t = 0f;
						s = Mathf.Clamp01(-c / a);
					} else if (1f < t) {
						t = 1f;
						s = Mathf.Clamp01((b - c) / a);
					}
				}
			}
			return (p1 + d1 * s - (p2 + d2 * t)).sqrMagnitude;
		}
	}
}
