// Stand-in for the Unity engine (not rebuilt): plain physics. Raycasts against enabled colliders (box, sphere,
// terrain as a flat box) with layer masks; rigidbodies integrate gravity, forces, drag and velocity each fixed
// step; overlaps send OnTriggerEnter or OnCollisionEnter/Stay and push the body out.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
		/// <summary>The world-space box the shape fills.</summary>
		public virtual Bounds bounds { get { return WorldBox(Vector3.zero, Vector3.one); } }
		internal Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}
		/// <summary>Distance along the ray to the shape, or false.</summary>
		internal virtual bool Cast(Ray ray, out float distance) { return LocalBox(ray, Vector3.zero, Vector3.one, out distance); }
		internal bool LocalBox(Ray ray, Vector3 center, Vector3 size, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Bounds box = new Bounds(center, size);
			float len = d.magnitude;
			distance = 0;
			// Like the engine, a ray that starts inside a collider does not hit it
			if (len < 1e-9f || box.Contains(o) || !box.IntersectRay(new Ray(o, d), out float t)) return false;
			distance = t / len;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return WorldBox(center, size); } }
		internal override bool Cast(Ray ray, out float distance) { return LocalBox(ray, center, size, out distance); }
	}

	/// <summary>
	/// The mesh is never read: rays and overlaps use the base unit box around the transform,
	/// whereas Unity tests against the mesh itself.
	/// </summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2); } }
		internal override bool Cast(Ray ray, out float distance)
		{
			Vector3 oc = ray.origin - transform.TransformPoint(center);
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius, disc = b * b - c;
			distance = 0;
			if (disc < 0 || c <= 0) return false;
			float s = Mathf.Sqrt(disc), t = -b - s;
			if (t < 0) t = -b + s;
			if (t < 0) return false;
			distance = t;
			return true;
		}
	}

	/// <summary>
	/// height is not used, so this collides and casts as a sphere of radius; a Unity capsule
	/// stretches along its height.
	/// </summary>
	public class CapsuleCollider : SphereCollider { public float height = 2f; }

	/// <summary>A flat terrain: the box from the transform's position across size.x by size.z, its top at the transform's height.</summary>
	public class TerrainCollider : Collider
	{
		public Vector3 size = new Vector3(2000f, 0f, 2000f);
		public override Bounds bounds
		{
			get
			{
				Vector3 p = transform.position;
				return new Bounds(p + new Vector3(size.x / 2, -5f, size.z / 2), new Vector3(size.x, 10f, size.z));
			}
		}
		internal override bool Cast(Ray ray, out float distance) { distance = 0; return !bounds.Contains(ray.origin) && bounds.IntersectRay(ray, out distance); }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public RigidbodyConstraints constraints;
		[System.NonSerialized] internal Vector3 force;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force) force += f / mass;
			else if (mode == ForceMode.Acceleration) force += f;
			else if (mode == ForceMode.Impulse) velocity += f / mass;
			else velocity += f;
		}
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(f), mode); }
		/// <summary>
		/// The position is ignored, so no torque results; in Unity a force applied off the centre
		/// of mass also turns the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 f, Vector3 at, ForceMode mode = ForceMode.Force) { AddForce(f, mode); }
		/// <summary>
		/// Torque is divided by mass, where Unity uses the inertia tensor, and it is dropped while
		/// freezeRotation is set.
		/// </summary>
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { if (!freezeRotation) angularVelocity += t / mass * (mode == ForceMode.Force ? Time.fixedDeltaTime : 1f); }
		/// <summary>
		/// Moves the transform at once; Unity carries out MovePosition in the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		/// <summary>
		/// Only the velocities are cleared, and gravity acts again on the next Simulate, whereas
		/// Unity keeps a sleeping body still until it wakes.
		/// </summary>
		public void Sleep() { velocity = angularVelocity = Vector3.zero; }
		public void WakeUp() { }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Colliders()
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.Cast(ray, out float d) && d <= distance)
				{
					Vector3 p = ray.GetPoint(d);
					// The normal is the nearest face of the world bounds, even for a sphere, where
					// Unity gives the true surface normal.
					hits.Add(new RaycastHit { collider = c, distance = d, point = p, normal = Normal(c.bounds, p, -ray.direction) });
				}
			}
			// Sorted nearest first; Unity does not promise any order for RaycastAll.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(new Ray(origin, direction), distance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hit = all.FirstOrDefault();
			return all.Length > 0;
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(ray, distance, layerMask).Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), distance, layerMask);
		}

		// The face of a box that a point lies on, as its outward normal.
		static Vector3 Normal(Bounds b, Vector3 p, Vector3 fallback)
		{
			Vector3 best = fallback;
			float min = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float lo = Mathf.Abs(p[i] - b.min[i]), hi = Mathf.Abs(b.max[i] - p[i]);
				Vector3 n = Vector3.zero;
				if (lo < min) { min = lo; n[i] = -1; best = n; }
				n = Vector3.zero;
				if (hi < min) { min = hi; n[i] = 1; best = n; }
			}
			return best;
		}

		internal static void Forget(Component c)
		{
			touching.RemoveWhere(p => p.Item1 == c || p.Item2 == c || p.Item1.gameObject == c || p.Item2.gameObject == c);
		}

		internal static void Simulate(float dt)
		{
			Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
			foreach (Rigidbody rb in bodies)
			{
				if (rb.isKinematic) { rb.force = Vector3.zero; continue; }
				rb.velocity += ((rb.useGravity ? gravity : Vector3.zero) + rb.force) * dt;
				rb.velocity *= Mathf.Clamp01(1f - rb.drag * dt);
				rb.force = Vector3.zero;
				rb.transform.position += rb.velocity * dt;
				if (!rb.freezeRotation && rb.angularVelocity.sqrMagnitude > 0)
				{
					rb.angularVelocity *= Mathf.Clamp01(1f - rb.angularDrag * dt);
					rb.transform.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.transform.rotation;
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			Collider[] all = Colliders().ToArray();
			foreach (Rigidbody rb in bodies)
			{
				foreach (Collider mine in rb.GetComponentsInChildren<Collider>().Where(c => c.enabled))
					foreach (Collider other in all)
					{
						if (other == mine || other.transform.IsChildOf(rb.transform) || mine.destroyed || other.destroyed) continue;
						Bounds a = mine.bounds, b = other.bounds;
						if (!a.Intersects(b)) continue;
						var pair = (mine, other);
						bool first = !touching.Contains(pair) && !touching.Contains((other, mine));
						now.Add(pair);
						if (mine.isTrigger || other.isTrigger)
						{
							if (first) { Send(mine, other, "OnTriggerEnter"); Send(other, mine, "OnTriggerEnter"); }
							continue;
						}
						Collide(rb, mine, other, a, b, first);
					}
			}
			// Pairs that no longer overlap are just dropped: no OnTriggerExit, OnCollisionExit or
			// OnTriggerStay is ever sent, as Unity would.
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Send(Collider to, Collider other, string message)
		{
			if (!to.destroyed) foreach (Component c in to.gameObject.components.ToList()) if (c is MonoBehaviour) Engine.Send(c, message, other);
		}

		static void Collide(Rigidbody rb, Collider mine, Collider other, Bounds a, Bounds b, bool first)
		{
			// The axis of least overlap: push the body out along it.
			Vector3 normal = Vector3.zero;
			float depth = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
				if (up < depth) { depth = up; normal = Vector3.zero; normal[i] = 1; }
				if (down < depth) { depth = down; normal = Vector3.zero; normal[i] = -1; }
			}
			Rigidbody otherBody = other.attachedRigidbody;
			Vector3 relative = rb.velocity - (otherBody == null ? Vector3.zero : otherBody.velocity);
			rb.transform.position += normal * depth;
			float into = Vector3.Dot(rb.velocity, normal);
			if (into < 0) rb.velocity -= normal * into;
			Vector3 point = a.center - Vector3.Scale(normal, a.extents);
			Collision toMine = new Collision { collider = other, relativeVelocity = relative, contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = mine, otherCollider = other } } };
			Collision toOther = new Collision { collider = mine, relativeVelocity = -relative, contacts = new[] { new ContactPoint { point = point, normal = -normal, thisCollider = other, otherCollider = mine } } };
			string message = first ? "OnCollisionEnter" : "OnCollisionStay";
			foreach (Component c in mine.gameObject.components.ToList()) if (c is MonoBehaviour) Engine.Send(c, message, toMine);
			foreach (Component c in other.gameObject.components.ToList()) if (c is MonoBehaviour) Engine.Send(c, message, toOther);
		}
	}
}
