// Part of the plain stand-in for the game engine (not the engine itself): see README.md.
// Colliders (spheres and boxes), ray casts and trigger entry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A collider that is not a box is a sphere: SphereCollider's radius, else half the largest scale.
	public class Collider : Component
	{
		public bool isTrigger;

		internal Vector3 WorldCenter { get { return transform.position; } }
		internal virtual float WorldRadius { get { return 0.5f * MaxScale(transform); } }

		internal static float MaxScale(Transform t)
		{
			Vector3 s = t.lossyScale;
			return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}

		// Distance along a normalized ray to where it enters this collider (not from inside).
		internal virtual bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 c = WorldCenter;
			float r = WorldRadius;
			Vector3 m = origin - c;
			float b = Vector3.Dot(m, dir);
			float cc = Vector3.Dot(m, m) - r * r;
			if (cc < 0f || b > 0f)
				return false;
			float disc = b * b - cc;
			if (disc < 0f)
				return false;
			distance = -b - (float)Math.Sqrt(disc);
			normal = (origin + dir * distance - c).normalized;
			return true;
		}
	}

	public sealed class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float WorldRadius { get { return radius * MaxScale(transform); } }
	}

	// A unit cube in the object's space (its bounds come from the transform).
	public sealed class BoxCollider : Collider
	{
		internal override bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Transform t = transform;
			Vector3 lo = t.InverseTransformPoint(origin);
			Vector3 ld = t.InverseTransformPoint(origin + dir) - lo;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = Get(lo, i), d = Get(ld, i);
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < -0.5f || o > 0.5f)
						return false;
					continue;
				}
				float t1 = (-0.5f - o) / d, t2 = (0.5f - o) / d;
				float s = -1f;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					s = 1f;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					axis = i;
					sign = s;
				}
				tmax = Math.Min(tmax, t2);
			}
			if (axis < 0 || tmin < 0f || tmax < tmin)
				return false;
			distance = tmin;
			Vector3 ln = Vector3.zero;
			if (axis == 0) ln.x = sign; else if (axis == 1) ln.y = sign; else ln.z = sign;
			normal = t.TransformDirection(ln).normalized;
			return true;
		}

		internal Vector3[] WorldCorners()
		{
			Vector3[] corners = new Vector3[8];
			for (int i = 0; i < 8; i++)
				corners[i] = transform.TransformPoint(new Vector3((i & 1) != 0 ? 0.5f : -0.5f, (i & 2) != 0 ? 0.5f : -0.5f, (i & 4) != 0 ? 0.5f : -0.5f));
			return corners;
		}

		// Closest point of the box to a world point.
		internal Vector3 ClosestPoint(Vector3 world)
		{
			Vector3 l = transform.InverseTransformPoint(world);
			l = new Vector3(Mathf.Clamp(l.x, -0.5f, 0.5f), Mathf.Clamp(l.y, -0.5f, 0.5f), Mathf.Clamp(l.z, -0.5f, 0.5f));
			return transform.TransformPoint(l);
		}

		static float Get(Vector3 v, int i)
		{
			return i == 0 ? v.x : i == 1 ? v.y : v.z;
		}
	}

	public struct RaycastHit
	{
		internal Vector3 m_Point;
		internal Vector3 m_Normal;
		internal float m_Distance;
		internal Collider m_Collider;

		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
		public float distance { get { return m_Distance; } }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider is null ? null : m_Collider.transform; } }
	}

	public static class Physics
	{
		// Every layer but Ignore Raycast (2).
		const int DefaultRaycastLayers = ~(1 << 2);

		internal static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		// The nearest collider hit within distance whose object's layer is in layerMask.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			List<RaycastHit> hits = Cast(origin, direction, distance, layerMask);
			if (hits.Count == 0)
				return false;
			hitInfo = hits[0];
			return true;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layermask)
		{
			return Cast(origin, direction, distance, layermask).ToArray();
		}

		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction.sqrMagnitude < 1e-12f)
				return hits;
			Vector3 dir = direction.normalized;
			foreach (Collider c in ActiveColliders())
			{
				if ((layerMask & (1 << c.go.layer)) == 0)
					continue;
				float d;
				Vector3 n;
				if (!c.Intersect(origin, dir, out d, out n) || d > maxDistance)
					continue;
				RaycastHit hit = new RaycastHit();
				hit.m_Point = origin + dir * d;
				hit.m_Normal = n;
				hit.m_Distance = d;
				hit.m_Collider = c;
				hits.Add(hit);
			}
			hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
			return hits;
		}

		static List<Collider> ActiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in World.objects)
				if (go.isActive && !go.destroyed)
					foreach (Component c in go.components)
						if (c is Collider && !c.destroyed)
							list.Add((Collider)c);
			return list;
		}

		// Each frame: a pair with a trigger that newly overlaps gets OnTriggerEnter on both objects.
		internal static void CheckTriggers()
		{
			// Only OnTriggerEnter is ever sent, never OnTriggerStay or OnTriggerExit. No Rigidbody
			// is needed here either, unlike Unity, which sends trigger messages only when one
			// object of the pair has one.
			List<Collider> all = ActiveColliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				Collider a = all[i];
				if (!a.isTrigger)
					continue;
				for (int j = 0; j < all.Count; j++)
				{
					Collider b = all[j];
					if (j == i || (b.isTrigger && j < i) || ReferenceEquals(a.go, b.go) || !Overlap(a, b))
						continue;
					now.Add((a, b));
					if (!overlaps.Contains((a, b)) && !overlaps.Contains((b, a)))
						entered.Add((a, b));
				}
			}
			overlaps.Clear();
			overlaps.UnionWith(now);
			foreach ((Collider a, Collider b) in entered)
			{
				if (!a.destroyed && a.go.isActive)
					World.Send(a.go, 0, "OnTriggerEnter", true, b, SendMessageOptions.DontRequireReceiver);
				if (!b.destroyed && b.go.isActive)
					World.Send(b.go, 0, "OnTriggerEnter", true, a, SendMessageOptions.DontRequireReceiver);
			}
		}

		static bool Overlap(Collider a, Collider b)
		{
			BoxCollider ba = a as BoxCollider, bb = b as BoxCollider;
			if (ba is null && bb is null)
				return (a.WorldCenter - b.WorldCenter).magnitude <= a.WorldRadius + b.WorldRadius;
			if (ba is null)
				return (bb.ClosestPoint(a.WorldCenter) - a.WorldCenter).magnitude <= a.WorldRadius;
			if (bb is null)
				return (ba.ClosestPoint(b.WorldCenter) - b.WorldCenter).magnitude <= b.WorldRadius;
			// Two boxes count as overlapping when their world-axis bounding boxes do. Rotated
			// boxes can therefore touch here where Unity's exact test finds a gap.
			Vector3[] ca = ba.WorldCorners(), cb = bb.WorldCorners();
			Vector3 amin = Min(ca), amax = Max(ca), bmin = Min(cb), bmax = Max(cb);
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		static Vector3 Min(Vector3[] v)
		{
			Vector3 m = v[0];
			foreach (Vector3 x in v)
				m = new Vector3(Math.Min(m.x, x.x), Math.Min(m.y, x.y), Math.Min(m.z, x.z));
			return m;
		}

		static Vector3 Max(Vector3[] v)
		{
			Vector3 m = v[0];
			foreach (Vector3 x in v)
				m = new Vector3(Math.Max(m.x, x.x), Math.Max(m.y, x.y), Math.Max(m.z, x.z));
			return m;
		}
	}
}
