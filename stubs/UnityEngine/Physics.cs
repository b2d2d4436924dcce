// Stand-in for Unity's physics, written for this project's build: axis-aligned boxes with no rotation,
// friction or bounce. Character controllers and rigidbodies move axis by axis and stop at solid
// colliders; touching boxes send OnCollisionEnter / OnTriggerEnter / OnTriggerExit. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// CharacterController.Move runs Depenetrate and then Sweep, and turns the sweep's hits into
	/// collision flags and OnControllerColliderHit messages. Physics.Step sweeps each non-kinematic
	/// rigidbody and then calls DetectContacts, which compares this step's overlapping pairs with
	/// the last step's to send the enter and exit messages.
	/// </summary>
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedBelow = 4 }

	[Flags]
	public enum RigidbodyConstraints { FreezeRotation = 112, FreezeAll = 126 }

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public Vector3 ClosestPoint(Vector3 p)
		{
			return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center = Vector3.zero;

		protected virtual Vector3 LocalSize { get { return Vector3.one; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 size = Vector3.Scale(new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)), LocalSize);
				return new Bounds(transform.TransformPoint(center), size);
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		protected override Vector3 LocalSize { get { return size; } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public float stepOffset = 0.3f;
		public CollisionFlags collisionFlags;
		public Vector3 velocity;
		float fallSpeed;

		protected override Vector3 LocalSize { get { return new Vector3(radius * 2f, height, radius * 2f); } }

		public bool isGrounded { get { return (collisionFlags & CollisionFlags.Below) != 0; } }

		public CollisionFlags Move(Vector3 motion)
		{
			var hits = new List<(Collider, int, float)>();
			Vector3 before = transform.position;
			Physics.Depenetrate(this);
			Physics.Sweep(this, motion, hits);
			collisionFlags = CollisionFlags.None;
			foreach (var (other, axis, sign) in hits)
				collisionFlags |= axis != 1 ? CollisionFlags.Sides : sign < 0 ? CollisionFlags.Below : CollisionFlags.Above;
			velocity = Time.deltaTime > 0f ? (transform.position - before) / Time.deltaTime : Vector3.zero;
			foreach (var (other, axis, sign) in hits.ToList()) {
				if (!this || !other) continue;
				Vector3 normal = Vector3.zero;
				normal[axis] = -sign;
				var hit = new ControllerColliderHit {
					controller = this, collider = other, point = other.ClosestPointOnBounds(bounds.center),
					normal = normal, moveDirection = motion.normalized, moveLength = motion.magnitude
				};
				gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
			return collisionFlags;
		}

		public bool SimpleMove(Vector3 speed)
		{
			fallSpeed = isGrounded ? 0f : fallSpeed;
			fallSpeed += Physics.gravity.y * Time.deltaTime;
			Move(new Vector3(speed.x * Time.deltaTime, fallSpeed * Time.deltaTime, speed.z * Time.deltaTime));
			return isGrounded;
		}
	}

	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 point, normal, moveDirection;
		public float moveLength;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;
		public RigidbodyConstraints constraints;

		public Vector3 position { get { return transform.position; } }

		/// <summary>
		/// The force changes velocity at once, scaled by Time.deltaTime. Unity's AddForce in its
		/// default mode applies the force at the next physics step, scaled by the fixed timestep.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force * (Time.deltaTime / mass); }

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 closest = ClosestPointOnBounds(explosionPosition);
			float distance = Vector3.Distance(closest, explosionPosition);
			if (explosionRadius > 0f && distance > explosionRadius) return;
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 direction = (position - from).normalized;
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			AddForce(direction * (explosionForce * falloff));
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Collider c = collider;
			return c != null ? c.ClosestPointOnBounds(position) : transform.position;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		const float Eps = 1e-4f;
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			ignored.Clear();
			contacts.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (ReferenceEquals(collider1, null) || ReferenceEquals(collider2, null)) return;
			if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
			else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
		}

		static List<Collider> Colliders()
		{
			return Engine.objects.Where(o => o.Alive && o.active).SelectMany(o => o.components.OfType<Collider>())
				.Where(c => c.Alive && c.enabled).ToList();
		}

		/// <summary>The enabled solid colliders that self can run into: not triggers, not its own, not ignored for the pair.</summary>
		static List<Collider> Solids(Collider self)
		{
			return Colliders().Where(c => !c.isTrigger && c.gameObject != self.gameObject && !ignored.Contains((self, c))).ToList();
		}

		static bool Overlap(Bounds a, Bounds b, float slack, int skipAxis = -1)
		{
			for (int i = 0; i < 3; i++)
				if (i != skipAxis && Mathf.Abs(a.center[i] - b.center[i]) >= a.extents[i] + b.extents[i] + slack) return false;
			return true;
		}

		/// <summary>
		/// Pushes a controller that a script moved a little into solid colliders (no deeper than its
		/// stepOffset) back out along the shallowest axis, as Unity's controller does.
		/// </summary>
		internal static void Depenetrate(CharacterController self)
		{
			foreach (Collider c in Solids(self)) {
				Bounds me = self.bounds, b = c.bounds;
				if (!Overlap(me, b, -Eps)) continue;
				int axis = 0;
				float push = Mathf.Infinity;
				for (int i = 0; i < 3; i++) {
					float up = b.max[i] - me.min[i], down = me.max[i] - b.min[i];
					float d = up < down ? up : -down;
					if (Mathf.Abs(d) < Mathf.Abs(push)) { axis = i; push = d; }
				}
				if (Mathf.Abs(push) > self.stepOffset) continue;
				Vector3 step = Vector3.zero;
				step[axis] = push;
				self.transform.position += step;
			}
		}

		/// <summary>Moves self's object by motion, axis by axis (y first), stopping at solid colliders; adds each collider stopped at.</summary>
		internal static Vector3 Sweep(Collider self, Vector3 motion, List<(Collider, int, float)> hits)
		{
			List<Collider> solids = Solids(self);
			Vector3 moved = Vector3.zero;
			foreach (int axis in new[] { 1, 0, 2 }) {
				float d = motion[axis];
				if (d == 0f) continue;
				float sign = Mathf.Sign(d);
				Bounds me = self.bounds;
				float allowed = Mathf.Abs(d);
				var stoppers = new List<Collider>();
				foreach (Collider c in solids) {
					Bounds b = c.bounds;
					if (!Overlap(me, b, -Eps, axis)) continue;
					float gap = sign > 0 ? (b.center[axis] - b.extents[axis]) - (me.center[axis] + me.extents[axis])
						: (me.center[axis] - me.extents[axis]) - (b.center[axis] + b.extents[axis]);
					if (gap < -Eps || gap > allowed + Eps) continue;
					if (gap < allowed - Eps) stoppers.Clear();
					allowed = Mathf.Max(0f, Mathf.Min(allowed, gap));
					stoppers.Add(c);
				}
				Vector3 step = Vector3.zero;
				step[axis] = allowed * sign;
				self.transform.position += step;
				moved += step;
				foreach (Collider c in stoppers) hits.Add((c, axis, sign));
			}
			return moved;
		}

		internal static void Step(float deltaTime)
		{
			foreach (Rigidbody body in Engine.objects.Where(o => o.Alive && o.active).SelectMany(o => o.components.OfType<Rigidbody>()).ToList()) {
				if (!body || body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * deltaTime;
				Vector3 motion = body.velocity * deltaTime;
				for (int i = 0; i < 3; i++)
					if (((int)body.constraints & (2 << i)) != 0) { motion[i] = 0f; body.velocity = WithAxis(body.velocity, i, 0f); }
				Collider own = body.collider;
				if (own == null || !own.enabled) { body.transform.position += motion; continue; }
				var hits = new List<(Collider, int, float)>();
				Sweep(own, motion, hits);
				foreach (var (_, axis, _) in hits) body.velocity = WithAxis(body.velocity, axis, 0f);
			}
			DetectContacts();
		}

		static Vector3 WithAxis(Vector3 v, int axis, float value) { v[axis] = value; return v; }

		static void DetectContacts()
		{
			List<Collider> all = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in all) {
				if (!(a is CharacterController) && a.rigidbody == null) continue;
				foreach (Collider b in all) {
					if (b.gameObject == a.gameObject || ignored.Contains((a, b)) || now.Contains((b, a))) continue;
					if (Overlap(a.bounds, b.bounds, (a.isTrigger || b.isTrigger) ? 0f : Eps * 10f)) now.Add((a, b));
				}
			}
			HashSet<(Collider, Collider)> before = contacts;
			contacts = now;
			foreach (var (a, b) in now) {
				if (before.Contains((a, b)) || before.Contains((b, a))) continue;
				if (a.isTrigger || b.isTrigger) {
					Send(a, "OnTriggerEnter", b);
					Send(b, "OnTriggerEnter", a);
				} else {
					Send(a, "OnCollisionEnter", MakeCollision(b, a));
					Send(b, "OnCollisionEnter", MakeCollision(a, b));
				}
			}
			foreach (var (a, b) in before) {
				// Solid pairs that part send nothing here, and no pair is ever sent a Stay
				// message. Unity sends OnCollisionExit when a collision ends, and OnCollisionStay
				// or OnTriggerStay while contact lasts.
				if (now.Contains((a, b)) || now.Contains((b, a)) || !(a.isTrigger || b.isTrigger)) continue;
				Send(a, "OnTriggerExit", b);
				Send(b, "OnTriggerExit", a);
			}
		}

		static Collision MakeCollision(Collider other, Collider self)
		{
			Vector3 v1 = other.rigidbody != null ? other.rigidbody.velocity : other is CharacterController cc ? cc.velocity : Vector3.zero;
			Vector3 v2 = self.rigidbody != null ? self.rigidbody.velocity : self is CharacterController sc ? sc.velocity : Vector3.zero;
			return new Collision { gameObject = other.gameObject, collider = other, rigidbody = other.rigidbody, relativeVelocity = v1 - v2 };
		}

		static void Send(Collider to, string message, object value)
		{
			if (to && to.gameObject.Alive) to.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Colliders()) {
				Bounds b = c.bounds;
				float enter = 0f, exit = Mathf.Infinity;
				int enterAxis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++) {
					float lo = b.center[i] - b.extents[i], hi = b.center[i] + b.extents[i];
					if (Mathf.Abs(dir[i]) < 1e-8f) { miss = origin[i] <= lo || origin[i] >= hi; continue; }
					float t1 = (lo - origin[i]) / dir[i], t2 = (hi - origin[i]) / dir[i];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > enter) { enter = t1; enterAxis = i; }
					exit = Mathf.Min(exit, t2);
					miss = enter > exit;
				}
				if (miss || enterAxis < 0 || enter > best) continue;
				best = enter;
				found = true;
				Vector3 normal = Vector3.zero;
				normal[enterAxis] = -Mathf.Sign(dir[enterAxis]);
				hitInfo = new RaycastHit { point = origin + dir * enter, normal = normal, distance = enter, collider = c };
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().Where(c => Vector3.Distance(c.bounds.ClosestPoint(position), position) <= radius).ToArray();
		}
	}
}
