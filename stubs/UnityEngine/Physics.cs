// Stand-in for Unity's colliders and physics queries: axis-aligned bounds from the transform, geometric
// rays, sphere casts and overlaps against enabled colliders, and the pointer rule for rays from the screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool on = true;
		public bool isTrigger;
		public bool enabled { get { return on; } set { on = value; } }
		internal bool Live { get { return on && !destroyed && gameObject.activeInHierarchy; } }
		internal virtual Vector3 Size { get { return Vector3.one; } }
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		int boundsStamp = -1;
		Vector3 boundsSize, boundsCenter, boundsMin, boundsMax;
		// Kept until the transform, one above it, or the collider's own size or centre changes.
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			int stamp = transform.Stamp;
			Vector3 z = Size, center = Center;
			if (stamp != boundsStamp || z != boundsSize || center != boundsCenter)
			{
				Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
				Vector3 half = new Vector3(System.Math.Abs(z.x * s.x), System.Math.Abs(z.y * s.y), System.Math.Abs(z.z * s.z)) / 2;
				boundsMin = c - half; boundsMax = c + half;
				boundsStamp = stamp; boundsSize = z; boundsCenter = center;
			}
			min = boundsMin; max = boundsMax;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 Size { get { return size; } }
		internal override Vector3 Center { get { return center; } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float height = 2, radius = 0.5f;
		internal override Vector3 Size { get { return new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2); } }
		internal override Vector3 Center { get { return center; } }
	}
	public class Collision { public Collider collider { get; internal set; } }

	public static class Physics
	{
		internal const float PointerZ = -100000f;
		public const int DefaultRaycastLayers = ~4;

		public static bool Raycast(Ray ray, out RaycastHit hit) { return SphereCast(ray, 0, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return SphereCast(ray, 0, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { return SphereCast(ray, 0, out hit, distance, layerMask); }

		// Nearest hit first; a collider that holds the ray's origin is not hit.
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			if (ray.origin.z == PointerZ)
			{
				GameObject target = Input.pointerTarget;
				Collider c = target ? target.GetComponent<Collider>() : null;
				if (c == null || !c.Live || (layerMask & 1 << target.layer) == 0) return false;
				hit = new RaycastHit { collider = c, point = target.transform.position };
				return true;
			}
			float best = distance;
			foreach (Collider c in Live(layerMask))
			{
				Vector3 min, max;
				c.Bounds(out min, out max);
				Vector3 r = Vector3.one * radius;
				float t;
				if (Slab(ray, min - r, max + r, out t) && t <= best) { best = t; hit = new RaycastHit { collider = c, point = ray.GetPoint(t), distance = t }; }
			}
			return hit.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, DefaultRaycastLayers); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Live(layerMask).Where(c =>
			{
				Vector3 min, max;
				c.Bounds(out min, out max);
				Vector3 p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				return (p - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		internal static readonly List<Collider> all = new List<Collider>();
		static List<Collider> Live(int layerMask)
		{
			var live = new List<Collider>();
			foreach (Collider c in all) if ((layerMask & 1 << c.gameObject.layer) != 0 && c.Live) live.Add(c);
			return live;
		}

		static bool Slab(Ray ray, Vector3 min, Vector3 max, out float t)
		{
			Vector3 o = ray.origin, d = ray.direction;
			float near = 0, far = float.MaxValue;
			bool inside = o.x >= min.x && o.x <= max.x && o.y >= min.y && o.y <= max.y && o.z >= min.z && o.z <= max.z;
			bool hit = !inside && Axis(o.x, d.x, min.x, max.x, ref near, ref far) && Axis(o.y, d.y, min.y, max.y, ref near, ref far) &&
				Axis(o.z, d.z, min.z, max.z, ref near, ref far);
			t = hit ? near : 0;
			return hit;
		}
		static bool Axis(float o, float d, float lo, float hi, ref float near, ref float far)
		{
			if (System.Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
			float a = (lo - o) / d, b = (hi - o) / d;
			if (a > b) { float s = a; a = b; b = s; }
			near = System.Math.Max(near, a); far = System.Math.Min(far, b);
			return near <= far;
		}

		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		// After each fixed step: each pair that starts to overlap, one a trigger, calls OnTriggerEnter on both sides.
		internal static void Triggers()
		{
			var live = Live(~0);
			var min = new Vector3[live.Count];
			var max = new Vector3[live.Count];
			for (int i = 0; i < live.Count; i++) live[i].Bounds(out min[i], out max[i]);
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = 0; live[i].isTrigger && j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					// Each pair once: a trigger with every non-trigger, and two triggers in list order.
					if (b.isTrigger && j <= i || a.gameObject == b.gameObject) continue;
					if (min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y || min[i].z > max[j].z || min[j].z > max[i].z) continue;
					now.Add((a, b));
				}
			// Only OnTriggerEnter is sent here, and no Rigidbody is needed; Unity also sends stay
			// and exit and needs a Rigidbody on one side.
			var started = now.Where(p => !touching.Contains(p)).ToList();
			touching.Clear();
			touching.UnionWith(now);
			foreach (var (a, b) in started)
			{
				if (a.Live && b.Live) Engine.SendAll(a.gameObject, "OnTriggerEnter", b);
				if (a.Live && b.Live) Engine.SendAll(b.gameObject, "OnTriggerEnter", a);
			}
		}
		internal static void Clear() { touching.Clear(); }
	}
}
