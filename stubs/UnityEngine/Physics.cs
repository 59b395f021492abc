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
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale, c = transform.TransformPoint(Center), z = Size;
			Vector3 half = new Vector3(System.Math.Abs(z.x * s.x), System.Math.Abs(z.y * s.y), System.Math.Abs(z.z * s.z)) / 2;
			min = c - half; max = c + half;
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

		static IEnumerable<Collider> Live(int layerMask)
		{
			return Engine.objects.Where(g => (layerMask & 1 << g.layer) != 0).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();
		}

		static bool Slab(Ray ray, Vector3 min, Vector3 max, out float t)
		{
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			float near = 0, far = float.MaxValue;
			bool inside = true;
			for (int i = 0; i < 3; i++)
			{
				if (o[i] < lo[i] || o[i] > hi[i]) inside = false;
				if (System.Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) { t = 0; return false; } continue; }
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				if (a > b) { float s = a; a = b; b = s; }
				near = System.Math.Max(near, a); far = System.Math.Min(far, b);
				if (near > far) { t = 0; return false; }
			}
			t = near;
			return !inside;
		}

		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		// After each fixed step: each pair that starts to overlap, one a trigger, calls OnTriggerEnter on both sides.
		internal static void Triggers()
		{
			var all = Live(~0).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
					Vector3 amin, amax, bmin, bmax;
					a.Bounds(out amin, out amax); b.Bounds(out bmin, out bmax);
					if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z) continue;
					now.Add((a, b));
				}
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
