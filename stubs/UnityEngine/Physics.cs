// Stand-in for Unity's engine (UnityEngine): physics. Colliders have real shapes for the queries: BoxCollider an
// oriented box, SphereCollider a sphere, CapsuleCollider and CharacterController capsules, MeshCollider the box of
// its mesh's bounds (a unit box without mesh). Physics ray, sphere, line and overlap tests run against the active,
// enabled colliders of the scene whose layer is in the mask (a ray starting inside a shape does not hit it).
// CharacterController.Move sweeps its capsule and stops at colliders (sides, then up/down), reporting
// collisionFlags, isGrounded and OnControllerColliderHit. Rigidbodies that are not kinematic fall with gravity
// and their velocity each fixed step, stopping at the first collider (OnCollisionEnter to both, then
// OnCollisionStay while they rest on it). Triggers send
// OnTriggerEnter/Stay/Exit when their bounds overlap another collider's bounds (one side with a Rigidbody or
// CharacterController). NavMesh answers straight paths and the position itself (no navigation mesh here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Vector3 m_Point, m_Normal;
		internal float m_Distance;
		internal Collider m_Collider;
		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
	}

	public class Collider : Component
	{
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds();
				Vector3 c = local.center, e = local.extents;
				Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}
		public Vector3 ClosestPointOnBounds(Vector3 position) { Bounds b = bounds; return Vector3.Max(b.min, Vector3.Min(b.max, position)); }
		internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.one); }
		internal bool Live { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
		// Distance along the (unit) world ray to the shape grown by radius; false when missed or starting inside.
		internal virtual bool Cast(Vector3 o, Vector3 d, float radius, out float t, out Vector3 n) { return BoxCast(LocalBounds(), o, d, radius, out t, out n); }
		internal virtual float Distance(Vector3 p) { return BoxDistance(LocalBounds(), p); }

		internal bool BoxCast(Bounds box, Vector3 o, Vector3 d, float radius, out float t, out Vector3 n)
		{
			Transform tr = transform;
			Vector3 s = tr.lossyScale, lo = tr.InverseTransformPoint(o), ld = tr.InverseTransformPoint(o + d) - lo;
			Vector3 grow = new Vector3(radius / Math.Max(Math.Abs(s.x), 1e-6f), radius / Math.Max(Math.Abs(s.y), 1e-6f), radius / Math.Max(Math.Abs(s.z), 1e-6f));
			Vector3 min = box.min - grow, max = box.max + grow;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1; float sign = 0;
			t = 0; n = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ld[i]) < 1e-9f) { if (lo[i] < min[i] || lo[i] > max[i]) return false; continue; }
				float t1 = (min[i] - lo[i]) / ld[i], t2 = (max[i] - lo[i]) / ld[i];
				float sg = -1;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; sg = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = sg; }
				tmax = Math.Min(tmax, t2);
			}
			if (axis < 0 || tmin < 0 || tmin > tmax) return false;
			Vector3 ln = Vector3.zero; ln[axis] = sign;
			t = tmin;
			n = tr.TransformDirection(ln).normalized;
			return true;
		}
		internal float BoxDistance(Bounds box, Vector3 p)
		{
			Vector3 lp = transform.InverseTransformPoint(p);
			Vector3 q = Vector3.Max(box.min, Vector3.Min(box.max, lp));
			return Vector3.Distance(transform.TransformPoint(q), p);
		}
		internal static float MaxScale(Transform t) { Vector3 s = t.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		internal static bool SphereCast(Vector3 c, float r, Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
			t = 0; n = Vector3.zero;
			if (cc < 0) return false;
			float disc = b * b - cc;
			if (disc < 0 || b > 0) return false;
			t = -b - (float)Math.Sqrt(disc);
			n = (o + d * t - c).normalized;
			return true;
		}
		internal static bool CapsuleCast(Vector3 a, Vector3 b, float r, Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			t = float.PositiveInfinity; n = Vector3.zero;
			if (SegmentDistance(a, b, o) < r) return false;
			float ta, tb; Vector3 na, nb;
			if (SphereCast(a, r, o, d, out ta, out na) && ta < t) { t = ta; n = na; }
			if (SphereCast(b, r, o, d, out tb, out nb) && tb < t) { t = tb; n = nb; }
			Vector3 ax = b - a; float len = ax.magnitude;
			if (len > 1e-6f)
			{
				ax /= len;
				Vector3 mo = o - a - ax * Vector3.Dot(o - a, ax), md = d - ax * Vector3.Dot(d, ax);
				float qa = Vector3.Dot(md, md), qb = Vector3.Dot(mo, md), qc = Vector3.Dot(mo, mo) - r * r, disc = qb * qb - qa * qc;
				if (qa > 1e-9f && disc >= 0)
				{
					float tc = (-qb - (float)Math.Sqrt(disc)) / qa;
					float along = Vector3.Dot(o + d * tc - a, ax);
					if (tc >= 0 && along >= 0 && along <= len && tc < t) { t = tc; n = (mo + md * tc).normalized; }
				}
			}
			return !float.IsInfinity(t);
		}
		internal static float SegmentDistance(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a; float l = ab.sqrMagnitude;
			float k = l < 1e-9f ? 0 : Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
			return Vector3.Distance(a + ab * k, p);
		}
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			float t; Vector3 n;
			hitInfo = new RaycastHit();
			if (!Live || !Cast(ray.origin, ray.direction, 0, out t, out n) || t > maxDistance) return false;
			hitInfo = new RaycastHit { m_Point = ray.GetPoint(t), m_Normal = n, m_Distance = t, m_Collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBounds() { return new Bounds(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Bounds LocalBounds() { return new Bounds(center, Vector3.one * radius * 2f); }
		internal override bool Cast(Vector3 o, Vector3 d, float r, out float t, out Vector3 n) { return SphereCast(transform.TransformPoint(center), radius * MaxScale(transform) + r, o, d, out t, out n); }
		internal override float Distance(Vector3 p) { return Math.Max(0, Vector3.Distance(transform.TransformPoint(center), p) - radius * MaxScale(transform)); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Bounds LocalBounds() { Vector3 s = Vector3.one * radius * 2f; s[direction] = Math.Max(height, radius * 2f); return new Bounds(center, s); }
		internal void Segment(out Vector3 a, out Vector3 b, out float r)
		{
			r = radius * MaxScale(transform);
			Vector3 ax = Vector3.zero; ax[direction] = Math.Max(0, height / 2f - radius);
			a = transform.TransformPoint(center - ax); b = transform.TransformPoint(center + ax);
		}
		internal override bool Cast(Vector3 o, Vector3 d, float rr, out float t, out Vector3 n) { Vector3 a, b; float r; Segment(out a, out b, out r); return CapsuleCast(a, b, r + rr, o, d, out t, out n); }
		internal override float Distance(Vector3 p) { Vector3 a, b; float r; Segment(out a, out b, out r); return Math.Max(0, SegmentDistance(a, b, p) - r); }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Queries use only the box of the mesh's bounds, not its triangles, unlike Unity, which
		/// tests the actual mesh surface; a collider without a mesh acts as a unit box.
		/// </summary>
		internal override Bounds LocalBounds() { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds(); }
	}

	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Collider
	{
		public Vector3 center;
		/// <summary>
		/// slopeLimit, stepOffset and detectCollisions are stored but never read in this stub; in
		/// Unity the controller climbs steps up to stepOffset and slopes up to slopeLimit, and
		/// turning detectCollisions off stops other bodies from colliding with it.
		/// </summary>
		public float radius = 0.5f, height = 2f, slopeLimit = 45f, stepOffset = 0.3f;
		public bool detectCollisions = true;
		CollisionFlags m_Flags;
		Vector3 m_Velocity;
		public CollisionFlags collisionFlags { get { return m_Flags; } }
		public bool isGrounded { get { return (m_Flags & CollisionFlags.Below) != 0; } }
		public Vector3 velocity { get { return m_Velocity; } }
		internal override Bounds LocalBounds() { return new Bounds(center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f)); }
		internal void Segment(out Vector3 a, out Vector3 b, out float r)
		{
			r = radius * MaxScale(transform);
			Vector3 ax = new Vector3(0, Math.Max(0, height / 2f - radius), 0);
			a = transform.TransformPoint(center - ax); b = transform.TransformPoint(center + ax);
		}
		internal override bool Cast(Vector3 o, Vector3 d, float rr, out float t, out Vector3 n) { Vector3 a, b; float r; Segment(out a, out b, out r); return CapsuleCast(a, b, r + rr, o, d, out t, out n); }
		internal override float Distance(Vector3 p) { Vector3 a, b; float r; Segment(out a, out b, out r); return Math.Max(0, SegmentDistance(a, b, p) - r); }

		/// <summary>
		/// Moves the horizontal part of motion first and then the vertical part, each stopping a
		/// skin width before the first collider in its path. Unity slides the capsule along
		/// whatever it touches; this stub drops the blocked remainder instead. Example: pushing 2
		/// units toward a wall the capsule would touch after 0.5 moves it about 0.49, sets Sides
		/// and sends one OnControllerColliderHit.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			const float skin = 0.01f;
			Vector3 start = transform.position;
			m_Flags = CollisionFlags.None;
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 horiz = new Vector3(motion.x, 0, motion.z), vert = new Vector3(0, motion.y, 0);
			foreach (Vector3 part in new[] { horiz, vert })
			{
				float len = part.magnitude;
				if (len < 1e-7f) continue;
				Vector3 dir = part / len, a, b; float r;
				Segment(out a, out b, out r);
				Vector3 from = dir.y < 0 ? a : dir.y > 0 ? b : (a + b) * 0.5f;
				RaycastHit hit;
				float go = len;
				if (Physics.Sweep(from, r, dir, len + skin, Physics.AllLayers, this, false, out hit))
				{
					go = Math.Max(0, hit.distance - skin);
					m_Flags |= dir.y < 0 ? CollisionFlags.Below : dir.y > 0 ? CollisionFlags.Above : CollisionFlags.Sides;
					hits.Add(hit);
				}
				transform.position += dir * go;
			}
			float dt = Time.deltaTime;
			m_Velocity = dt > 0 ? (transform.position - start) / dt : Vector3.zero;
			foreach (RaycastHit h in hits)
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { m_Collider = h.collider, m_Normal = h.normal, m_MoveDirection = motion.normalized }, SendMessageOptions.DontRequireReceiver);
			return m_Flags;
		}
	}

	public class ControllerColliderHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Normal, m_MoveDirection;
		public Collider collider { get { return m_Collider; } }
		public Vector3 normal { get { return m_Normal; } }
		public Vector3 moveDirection { get { return m_MoveDirection; } }
	}

	public class Collision
	{
		internal Collider m_Collider;
		public GameObject gameObject { get { return m_Collider.gameObject; } }
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true, isKinematic;
		[NonSerialized] Collider m_Touching;
		public RigidbodyConstraints constraints;
		/// <summary>
		/// Moves by velocity alone: mass, drag, forces and rotation play no part, unlike Unity's
		/// full simulation.
		/// </summary>
		internal void Step(float dt)
		{
			if (isKinematic || !gameObject.activeInHierarchy) return;
			if (useGravity) velocity += Physics.gravity * dt;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			Vector3 move = velocity * dt;
			float len = move.magnitude;
			if (len < 1e-7f) return;
			Collider own = GetComponent<Collider>();
			float r = 0;
			if (own != null) { Bounds b = own.bounds; r = Math.Min(b.extents.x, Math.Min(b.extents.y, b.extents.z)); }
			RaycastHit hit;
			Vector3 from = own != null ? own.bounds.center : transform.position;
			if (Physics.Sweep(from, r, move / len, len, Physics.DefaultRaycastLayers, own, false, out hit))
			{
				transform.position += move / len * Math.Max(0, hit.distance - 0.01f);
				// All velocity is dropped on contact, so the body stops where it touched instead
				// of sliding or bouncing as it would in Unity.
				velocity = Vector3.zero;
				string msg = hit.collider == m_Touching ? "OnCollisionStay" : "OnCollisionEnter";
				m_Touching = hit.collider;
				gameObject.SendMessage(msg, new Collision { m_Collider = hit.collider }, SendMessageOptions.DontRequireReceiver);
				if (own != null) hit.collider.gameObject.SendMessage(msg, new Collision { m_Collider = own }, SendMessageOptions.DontRequireReceiver);
			}
			else { transform.position += move; m_Touching = null; }
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static List<Collider> Colliders(int mask, Collider skip, bool triggers)
		{
			List<Collider> r = new List<Collider>();
			foreach (GameObject go in Engine.Objects())
			{
				if (!go.activeInHierarchy || (mask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.m_Components)
				{
					Collider col = c as Collider;
					if (col != null && col != skip && col.Live && (triggers || !col.isTrigger)) r.Add(col);
				}
			}
			return r;
		}
		static List<RaycastHit> Cast(Vector3 o, Vector3 d, float radius, float max, int mask, Collider skip, bool triggers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			d = d.normalized;
			if (d.sqrMagnitude < 0.5f) return hits;
			foreach (Collider c in Colliders(mask, skip, triggers))
			{
				float t; Vector3 n;
				if (c.Cast(o, d, radius, out t, out n) && t <= max)
					hits.Add(new RaycastHit { m_Point = o + d * t - n * radius, m_Normal = n, m_Distance = t, m_Collider = c });
			}
			hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
			return hits;
		}
		internal static bool Sweep(Vector3 o, float r, Vector3 d, float max, int mask, Collider skip, bool triggers, out RaycastHit hit)
		{
			List<RaycastHit> hits = Cast(o, d, r, max, mask, skip, triggers);
			hit = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}
		static bool First(List<RaycastHit> hits, out RaycastHit hit) { hit = hits.Count > 0 ? hits[0] : new RaycastHit(); return hits.Count > 0; }

		public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return Cast(origin, direction, 0, distance, layerMask, null, true).Count > 0; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return First(Cast(origin, direction, 0, distance, layerMask, null, true), out hitInfo); }
		public static bool Raycast(Ray ray) { return Raycast(ray.origin, ray.direction); }
		public static bool Raycast(Ray ray, float distance) { return Raycast(ray.origin, ray.direction, distance); }
		public static bool Raycast(Ray ray, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, distance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray.origin, ray.direction, distance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return RaycastAll(ray.origin, ray.direction, distance, layerMask); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask) { return Cast(origin, direction, 0, distance, layerMask, null, true).ToArray(); }
		public static bool Linecast(Vector3 start, Vector3 end) { return Linecast(start, end, DefaultRaycastLayers); }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return Raycast(start, end - start, (end - start).magnitude, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Linecast(start, end, out hitInfo, DefaultRaycastLayers); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo) { return SphereCast(origin, radius, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance) { return SphereCast(origin, radius, direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return First(Cast(origin, direction, radius, distance, layerMask, null, true), out hitInfo); }
		public static bool SphereCast(Ray ray, float radius) { return SphereCast(ray, radius, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool SphereCast(Ray ray, float radius, float distance) { return SphereCast(ray, radius, distance, DefaultRaycastLayers); }
		public static bool SphereCast(Ray ray, float radius, float distance, int layerMask) { return Cast(ray.origin, ray.direction, radius, distance, layerMask, null, true).Count > 0; }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo) { return SphereCast(ray.origin, radius, ray.direction, out hitInfo); }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance) { return SphereCast(ray.origin, radius, ray.direction, out hitInfo, distance); }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask) { return SphereCast(ray.origin, radius, ray.direction, out hitInfo, distance, layerMask); }
		public static RaycastHit[] SphereCastAll(Ray ray, float radius) { return SphereCastAll(ray, radius, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float distance) { return SphereCastAll(ray, radius, distance, DefaultRaycastLayers); }
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float distance, int layerMask) { return Cast(ray.origin, ray.direction, radius, distance, layerMask, null, true).ToArray(); }
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders(layerMask, null, true).FindAll(c => c.Distance(position) <= radius).ToArray();
		}

		// Fixed step: rigidbodies move, triggers report overlaps.
		static readonly HashSet<KeyValuePair<Collider, Collider>> s_Touching = new HashSet<KeyValuePair<Collider, Collider>>();
		/// <summary>
		/// Trigger contacts are found by overlapping world axis-aligned bounds, not the true shapes
		/// as in Unity, so a rotated box or a sphere can report an overlap near its corners.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Collider> all = Colliders(AllLayers, null, true);
			foreach (GameObject go in Engine.Objects())
			{
				Rigidbody rb = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
				if (rb != null) rb.Step(dt);
			}
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider trig in all)
			{
				if (!trig.isTrigger) continue;
				Bounds tb = trig.bounds;
				foreach (Collider other in all)
				{
					if (other == trig || other.isTrigger && !(other is CharacterController)) continue;
					bool body = trig.attachedRigidbody != null || other.attachedRigidbody != null || other is CharacterController;
					if (body && tb.Intersects(other.bounds)) now.Add(new KeyValuePair<Collider, Collider>(trig, other));
				}
			}
			foreach (KeyValuePair<Collider, Collider> p in now)
				Notify(p, s_Touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> p in s_Touching)
				if (!now.Contains(p) && p.Key && p.Value) Notify(p, "OnTriggerExit");
			s_Touching.Clear();
			s_Touching.UnionWith(now);
		}
		static void Notify(KeyValuePair<Collider, Collider> p, string msg)
		{
			if (p.Key && p.Value && p.Key.gameObject.activeInHierarchy) p.Key.gameObject.SendMessage(msg, p.Value, SendMessageOptions.DontRequireReceiver);
			if (p.Key && p.Value && p.Value.gameObject.activeInHierarchy) p.Value.gameObject.SendMessage(msg, p.Key, SendMessageOptions.DontRequireReceiver);
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position, normal;
		public float distance;
		public bool hit;
	}
	public sealed class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];
		public Vector3[] corners { get { return m_Corners; } }
	}
	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// Always succeeds and returns the source position itself, ignoring maxDistance and
			// areaMask. Unity snaps to the nearest navigation mesh point and returns false when
			// none lies within maxDistance.
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, hit = true };
			return true;
		}
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			// Always a straight two-corner path that succeeds, where Unity routes around obstacles
			// and returns false when no path exists.
			path.m_Corners = new[] { sourcePosition, targetPosition };
			return true;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, acceleration = 8f, angularSpeed = 120f, stoppingDistance, radius = 0.5f, height = 2f, baseOffset;
		public bool updatePosition = true, updateRotation = true, autoBraking = true;
		Vector3 m_Destination;
		bool m_HasPath, m_Stopped;
		Vector3 m_Velocity;
		public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
		public bool SetDestination(Vector3 target) { m_Destination = target; m_HasPath = true; m_Stopped = false; return true; }
		public bool hasPath { get { return m_HasPath; } }
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public void Stop() { m_Stopped = true; m_Velocity = Vector3.zero; }
		public void Resume() { m_Stopped = false; }
		public void ResetPath() { m_HasPath = false; m_Velocity = Vector3.zero; }
		/// <summary>
		/// Adds the offset as it is given, where Unity's agent keeps the move on the navigation
		/// mesh.
		/// </summary>
		public void Move(Vector3 offset) { transform.position += offset; }
		static readonly List<NavMeshAgent> s_All = new List<NavMeshAgent>();
		public NavMeshAgent() { s_All.Add(this); }
		/// <summary>
		/// Each agent heads straight for its destination at full speed with no acceleration, and
		/// its rotation snaps to face the target. Unity accelerates, turns at angularSpeed and
		/// follows the computed path; agent radius, height and obstacles play no part in this stub.
		/// </summary>
		internal static void Advance()
		{
			s_All.RemoveAll(a => a.m_Destroyed);
			foreach (NavMeshAgent a in s_All.ToArray())
			{
				if (!a.enabled || a.gameObject == null || !a.gameObject.activeInHierarchy || !a.m_HasPath || a.m_Stopped) continue;
				Vector3 pos = a.transform.position, to = a.m_Destination - pos;
				float dist = to.magnitude, step = a.speed * Time.deltaTime;
				if (dist <= Math.Max(a.stoppingDistance, 1e-4f)) { a.m_Velocity = Vector3.zero; continue; }
				Vector3 next = Vector3.MoveTowards(pos, a.m_Destination, Math.Min(step, dist - a.stoppingDistance));
				a.m_Velocity = Time.deltaTime > 0 ? (next - pos) / Time.deltaTime : Vector3.zero;
				if (a.updatePosition) a.transform.position = next;
				Vector3 flat = new Vector3(to.x, 0, to.z);
				if (a.updateRotation && flat.sqrMagnitude > 1e-6f) a.transform.rotation = Quaternion.LookRotation(flat);
			}
		}
	}

	public class NavMeshObstacle : Behaviour
	{
		public float radius = 0.5f, height = 2f;
		public Vector3 velocity;
	}
}
