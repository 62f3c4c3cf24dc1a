// Part of the plain stand-in for the Unity engine: colliders as world-axis boxes, raycasts, overlap tests, trigger messages, layers, rigidbodies and the nav mesh agent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		internal virtual Vector3 localCenter => Vector3.zero;
		internal virtual Vector3 localExtents => Vector3.zero;

		// World-axis box around the collider's local box, after the transform's scale and rotation.
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, h = localExtents;
				Quaternion r = transform.rotation;
				Vector3 a = r * new Vector3(h.x * s.x, 0, 0), b = r * new Vector3(0, h.y * s.y, 0), c = r * new Vector3(0, 0, h.z * s.z);
				var e = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
				return new Bounds(transform.TransformPoint(localCenter), e * 2f);
			}
		}

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
				{
					var body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 localCenter => center;
		internal override Vector3 localExtents => size * 0.5f;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 localCenter => center;
		internal override Vector3 localExtents => new Vector3(radius, radius, radius);
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		internal override Vector3 localCenter => center;
		internal override Vector3 localExtents => new Vector3(radius, Math.Max(height * 0.5f, radius), radius);
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders(int layerMask) => Host.Live().Where(go => (layerMask & (1 << go.layer)) != 0)
			.SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled).ToList();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, float distance, int layerMask) => Raycast(ray, out _, distance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) =>
			Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);

		// Nearest hit; a collider that contains the ray's origin is not hit, as in Unity.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default;
			float best = distance;
			bool found = false;
			foreach (var c in Colliders(layerMask))
			{
				// Hits are tested against the collider's world-axis bounding box rather than its
				// shape, so spheres, capsules and rotated boxes are hit in places Unity's
				// colliders would not be.
				var b = c.bounds;
				if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > best) continue;
				best = d;
				found = true;
				hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d };
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => Colliders(layerMask).Where(c =>
		{
			Vector3 lo = c.bounds.min, hi = c.bounds.max;
			var p = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
			return (p - position).sqrMagnitude <= radius * radius;
		}).ToArray();

		// Pairs of overlapping colliders where one is a trigger (and they are not parts of one rigidbody) get Enter, Stay and Exit.
		// As in Unity, a pair that ends because a collider was disabled, deactivated or destroyed gets no Exit.
		internal static void Triggers()
		{
			var cs = Colliders(-1);
			var boxes = cs.Select(c => c.bounds).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Meet(a, b) || !Meet(b, a) || !boxes[i].Intersects(boxes[j])) continue;
					var body = a.attachedRigidbody;
					// Pairs are reported even when neither side has a Rigidbody, whereas Unity
					// sends trigger messages only when at least one of the two has one.
					if (body == null || body != b.attachedRigidbody) now.Add((a, b));
				}
			var ended = touching.Where(p => !now.Contains(p) && Alive(p.Item1) && Alive(p.Item2)).ToList();
			var old = touching;
			touching = now;
			foreach (var p in now) Tell(p, old.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in ended) Tell(p, "OnTriggerExit");
		}

		// The project's layer collision matrix: the geisha layer meets only enemies and bosses.
		static bool Meet(Collider a, Collider b) => a.gameObject.layer != LayerMask.NameToLayer("Geisha") || b.gameObject.layer == LayerMask.NameToLayer("Enemy") || b.gameObject.layer == LayerMask.NameToLayer("Boss");

		static bool Alive(Collider c) => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;

		static void Tell((Collider a, Collider b) p, string message)
		{
			foreach (var (self, other) in new[] { (p.a, p.b), (p.b, p.a) })
				foreach (var mb in self.gameObject.GetComponents<MonoBehaviour>())
					if (!mb.destroyed) Host.Call(mb, message, other, true);
		}
	}

	public struct LayerMask
	{
		static readonly string[] names =
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", null, null, null,
			"Player", "Enemy", "EnemyTouch", "Boss", "Geisha", "Ground", "Obstacle", "Button",
			"HUD", "HUDSlots", "Spawner", "T4MObj", "Walkable"
		};
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	/// <summary>
	/// Holds only constraints: nothing here applies gravity, forces or velocity, so bodies never
	/// move on their own as they would in Unity.
	/// </summary>
	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints { get; set; }
	}

	public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance }

	public struct NavMeshHit
	{
		public Vector3 position { get; internal set; }
	}

	public static class NavMesh
	{
		static readonly string[] layers = { "Default", "Not Walkable", "Jump", "BossSealOff" };
		public static int GetNavMeshLayerFromName(string layerName) => Array.IndexOf(layers, layerName);

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
		{
			// Always succeeds and returns the source position unchanged, ignoring maxDistance and
			// the mask; Unity returns false when no nav mesh lies within maxDistance.
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}

	// Walks straight over a flat nav mesh (keeping its height) toward the destination at its speed; arrival (within stoppingDistance) ends the path.
	public class NavMeshAgent : Behaviour
	{
		Vector3 target;
		bool stopped;

		public float speed { get; set; } = 3.5f;
		/// <summary>
		/// acceleration, angularSpeed, radius, height, walkableMask and obstacleAvoidanceType are
		/// stored but never read, so the agent reaches full speed and turns at once, unlike Unity.
		/// </summary>
		public float acceleration { get; set; } = 8f;
		public float angularSpeed { get; set; } = 120f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public int walkableMask { get; set; } = -1;
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
		public bool hasPath { get; private set; }
		public Vector3 velocity { get; private set; }

		public Vector3 destination
		{
			get => target;
			set => SetDestination(value);
		}

		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			hasPath = true;
			stopped = false;
			return true;
		}

		public void Stop() => Stop(false);
		/// <summary>
		/// stopUpdates is ignored.
		/// </summary>
		public void Stop(bool stopUpdates)
		{
			stopped = true;
			velocity = Vector3.zero;
		}
		public void Resume() => stopped = false;
		public void ResetPath()
		{
			hasPath = false;
			velocity = Vector3.zero;
		}

		internal override void Tick(float dt)
		{
			velocity = Vector3.zero;
			if (!enabled || !hasPath || stopped || dt <= 0f) return;
			var to = target - transform.position;
			to.y = 0f;
			float left = to.magnitude - stoppingDistance, step = speed * dt;
			var dir = to.normalized;
			// With updatePosition off the agent still steers (velocity) but leaves the transform alone.
			if (!updatePosition) { if (left > step) velocity = dir * speed; return; }
			if (left <= step) hasPath = false;
			else velocity = dir * speed;
			transform.position += dir * Math.Max(0f, Math.Min(left, step));
			if (updateRotation && hasPath && (dir.x != 0f || dir.z != 0f)) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z));
		}
	}
}
