// Stand-in for Unity's physics: bodies move by velocity and gravity, colliders report overlaps and ray hits; no solver, no collision response.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity also has Acceleration and VelocityChange modes, which this stub lacks.
	/// </summary>
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1;
		public float drag;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		/// <summary>
		/// Velocity changes at once in this stub, while Unity gathers added forces and applies them
		/// in its next physics step, using the fixed time step for Force mode.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode) {
				case ForceMode.Force: velocity += force * (Time.deltaTime / mass); break;
				case ForceMode.Impulse: velocity += force / mass; break;
			}
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance > explosionRadius) return;
			AddForce(away.normalized * explosionForce * (1 - distance / explosionRadius));
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		public abstract Bounds bounds { get; }

		/// <summary>The point of this collider nearest to p (p itself when inside).</summary>
		internal abstract Vector3 ClosestPoint(Vector3 p);

		internal abstract bool Hit(Ray ray, out float distance);

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float distance;
			if (!Hit(ray, out distance) || distance > maxDistance) return false;
			hitInfo.point = ray.GetPoint(distance);
			hitInfo.distance = distance;
			// The normal points from the bounds centre to the hit point, which matches the surface
			// only for spheres, while Unity reports the true surface normal, so a box face hit
			// off-centre gets a tilted normal here.
			hitInfo.normal = (hitInfo.point - bounds.center).normalized;
			hitInfo.collider = this;
			return true;
		}

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && gameObject.inScene; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}

		public override Bounds bounds
		{
			get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2); }
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 d = p - c;
			return d.magnitude <= WorldRadius ? p : c + d.normalized * WorldRadius;
		}

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 oc = ray.origin - transform.TransformPoint(center);
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius;
			float disc = b * b - c;
			distance = 0;
			if (disc < 0) return false;
			float root = Mathf.Sqrt(disc);
			distance = -b - root >= 0 ? -b - root : -b + root;
			return distance >= 0;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get {
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 local = transform.InverseTransformPoint(p) - center;
			Vector3 half = size * 0.5f;
			local = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
			return transform.TransformPoint(local + center);
		}

		internal override bool Hit(Ray ray, out float distance)
		{
			// Slab test in the box's own space, then the hit is measured back in world space.
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++) {
				float half = size[i] * 0.5f;
				if (Mathf.Abs(d[i]) < 1e-8f) {
					if (o[i] < -half || o[i] > half) return false;
					continue;
				}
				float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			if (near > far || far < 0) return false;
			float t = near >= 0 ? near : far;
			distance = Vector3.Distance(ray.origin, transform.TransformPoint(o + d * t + center));
			return true;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { touching.Clear(); }

		static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Runtime.objects.ToArray())
				foreach (Component c in go.components)
					if (c is Collider && ((Collider)c).Live) all.Add((Collider)c);
			return all;
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (!a.bounds.Intersects(b.bounds)) return false;
			if (a is SphereCollider) return Touches((SphereCollider)a, b);
			if (b is SphereCollider) return Touches((SphereCollider)b, a);
			// Two boxes count as touching whenever their axis-aligned bounds meet, even when
			// rotation keeps them apart, while Unity tests the real shapes.
			return true;
		}

		static bool Touches(SphereCollider s, Collider other)
		{
			Vector3 c = s.transform.TransformPoint(s.center);
			return (other.ClosestPoint(c) - c).magnitude <= s.WorldRadius;
		}

		internal static void Step(float dt)
		{
			foreach (GameObject go in Runtime.objects.ToArray()) {
				Rigidbody rb = go.rigidbody;
				if (rb == null || rb.isKinematic || !go.activeInHierarchy) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				if (rb.drag > 0) rb.velocity *= Mathf.Clamp01(1 - rb.drag * dt);
				go.transform.position += rb.velocity * dt;
			}

			List<Collider> all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) entered.Add((a, b));
				}
			List<(Collider, Collider)> stayed = new List<(Collider, Collider)>(now);
			List<(Collider, Collider)> left = new List<(Collider, Collider)>();
			// As in Unity, a collider that was switched off or destroyed sends no exit.
			foreach (var pair in touching)
				if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live) left.Add(pair);
			touching = now;

			foreach (var pair in entered) {
				// Trigger messages go out even when neither collider has a rigidbody, while Unity
				// sends trigger events only when at least one of the two has one.
				if (pair.Item1.isTrigger || pair.Item2.isTrigger) Both(pair, "OnTriggerEnter");
				else if (Moving(pair.Item1) || Moving(pair.Item2)) {
					pair.Item1.gameObject.SendMessage("OnCollisionEnter", Contact(pair.Item1, pair.Item2), SendMessageOptions.DontRequireReceiver);
					pair.Item2.gameObject.SendMessage("OnCollisionEnter", Contact(pair.Item2, pair.Item1), SendMessageOptions.DontRequireReceiver);
				}
			}
			// Only triggers get stay and exit messages in this stub, while Unity also sends
			// OnCollisionStay and OnCollisionExit for solid contacts.
			foreach (var pair in stayed)
				if (!entered.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger)) Both(pair, "OnTriggerStay");
			foreach (var pair in left)
				if (pair.Item1.isTrigger || pair.Item2.isTrigger) Both(pair, "OnTriggerExit");
		}

		static void Both((Collider, Collider) pair, string message)
		{
			pair.Item1.gameObject.SendMessage(message, pair.Item2, SendMessageOptions.DontRequireReceiver);
			pair.Item2.gameObject.SendMessage(message, pair.Item1, SendMessageOptions.DontRequireReceiver);
		}

		static bool Moving(Collider c)
		{
			Rigidbody rb = c.attachedRigidbody;
			return rb != null && !rb.isKinematic;
		}

		/// <summary>The collision as the first collider's object sees it: the other collider, the normal pointing back at itself.</summary>
		static Collision Contact(Collider self, Collider other)
		{
			Vector3 c = self.bounds.center;
			Vector3 point = other.ClosestPoint(c);
			Vector3 normal = (c - point).sqrMagnitude > 0 ? (c - point).normalized : (c - other.bounds.center).normalized;
			return new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().FindAll(c => (c.ClosestPoint(position) - position).magnitude <= radius).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Colliders()) {
				RaycastHit hit;
				if (c.Raycast(ray, out hit, float.PositiveInfinity) && (!found || hit.distance < hitInfo.distance)) {
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}
	}
}
