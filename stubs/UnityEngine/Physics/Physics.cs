// Stands in for Unity's Physics: ray/sphere casts and overlaps against collider world boxes, and the fixed step
// (rigidbodies, push-out from static colliders, trigger and collision enter/stay/exit) for 3D and 2D colliders.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point { get; }
		public Vector3 normal { get; }
		internal ContactPoint(Vector3 p, Vector3 n) { point = p; normal = n; }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		const float Skin = 0.01f;
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		sealed class Shape
		{
			internal Component c, body;
			internal bool trig, dyn;
			internal Vector3 mn, mx;
			internal GameObject Go => body != null ? body.gameObject : c.gameObject;
		}

		sealed class PairEq : IEqualityComparer<(Component, Component)>
		{
			public bool Equals((Component, Component) x, (Component, Component) y) => ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
			public int GetHashCode((Component, Component) x) => RuntimeHelpers.GetHashCode(x.Item1) * 31 ^ RuntimeHelpers.GetHashCode(x.Item2);
		}

		static Dictionary<(Component, Component), (Shape, Shape)> New() => new Dictionary<(Component, Component), (Shape, Shape)>(new PairEq());
		static Dictionary<(Component, Component), (Shape, Shape)> prev3 = New(), prev2 = New();

		internal static void ResetState()
		{
			gravity = new Vector3(0, -9.81f, 0);
			prev3 = New();
			prev2 = New();
		}

		internal static List<T> All<T>() where T : Component
		{
			List<T> l = new List<T>();
			foreach (GameObject go in GameObject.AllLive())
				if (go.activeInHierarchy) l.AddRange(go.GetComponents<T>());
			return l;
		}

		internal static T InParents<T>(Transform t) where T : Component
		{
			for (; t != null; t = t.parent)
			{
				T r = t.GetComponent<T>();
				if (r != null) return r;
			}
			return null;
		}

		static List<Collider> Colliders() => All<Collider>().FindAll(c => c.enabled);

		public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray, 0, out RaycastHit hit, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray, 0, out hitInfo, distance, layerMask);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray, radius, out hitInfo, distance, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			List<Collider> l = new List<Collider>();
			foreach (Collider c in Colliders())
			{
				c.Box(out Vector3 mn, out Vector3 mx);
				if ((layerMask & 1 << c.gameObject.layer) != 0 && (Max(mn, Min(position, mx)) - position).sqrMagnitude <= radius * radius)
					l.Add(c);
			}
			return l.ToArray();
		}

		// A ray from inside a box does not hit it, as in Unity.
		static bool Cast(Ray ray, float r, out RaycastHit hit, float dist, int mask)
		{
			hit = default;
			bool any = false;
			Vector3 o = ray.origin, d = ray.direction.normalized, e = Vector3.one * r;
			foreach (Collider c in Colliders())
			{
				if ((mask & 1 << c.gameObject.layer) == 0) continue;
				c.Box(out Vector3 mn, out Vector3 mx);
				// SphereCast grows each box by the radius on every side, so it sweeps a cube
				// rather than a sphere and the normal is always a box axis; Unity sweeps a true
				// sphere.
				if (!Slab(o, d, mn - e, mx + e, 3, out float t, out int k) || t < 0 || t > dist || any && t >= hit.distance) continue;
				Vector3 n = Axis(k, At(d, k) > 0 ? -1 : 1);
				hit = new RaycastHit { point = o + d * t - n * r, normal = n, distance = t, collider = c };
				any = true;
			}
			return any;
		}

		// Distance at which the ray enters the box (negative when it starts inside) and the axis it enters through.
		internal static bool Slab(Vector3 o, Vector3 d, Vector3 mn, Vector3 mx, int dims, out float tn, out int k)
		{
			float tf = float.PositiveInfinity;
			tn = float.NegativeInfinity;
			k = 0;
			for (int i = 0; i < dims; i++)
			{
				float di = At(d, i), oi = At(o, i);
				if (di == 0)
				{
					if (oi < At(mn, i) || oi > At(mx, i)) return false;
					continue;
				}
				float a = (At(mn, i) - oi) / di, b = (At(mx, i) - oi) / di;
				if (a > b) { float x = a; a = b; b = x; }
				if (a > tn) { tn = a; k = i; }
				if (b < tf) tf = b;
			}
			return tn <= tf && tf >= 0;
		}

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody r in All<Rigidbody>()) r.Step(dt);
			foreach (Rigidbody2D r in All<Rigidbody2D>()) r.Step(dt);
			List<Shape> s3 = new List<Shape>(), s2 = new List<Shape>();
			foreach (Collider c in Colliders())
			{
				Rigidbody b = c.Body;
				Shape s = new Shape { c = c, body = b, trig = c.isTrigger, dyn = b != null && !b.isKinematic };
				c.Box(out s.mn, out s.mx);
				s3.Add(s);
			}
			foreach (Collider2D c in All<Collider2D>())
			{
				if (!c.enabled) continue;
				Rigidbody2D b = InParents<Rigidbody2D>(c.transform);
				Shape s = new Shape { c = c, body = b, trig = c.isTrigger, dyn = b != null && !b.isKinematic };
				c.Box(out s.mn, out s.mx);
				s2.Add(s);
			}
			List<(GameObject, string, object)> sends = new List<(GameObject, string, object)>();
			prev3 = Pairs(s3, prev3, false, sends);
			prev2 = Pairs(s2, prev2, true, sends);
			foreach ((GameObject go, string m, object a) in sends) Messages.Send(go, m, a);
		}

		static Dictionary<(Component, Component), (Shape, Shape)> Pairs(List<Shape> s, Dictionary<(Component, Component), (Shape, Shape)> prev, bool d2, List<(GameObject, string, object)> sends)
		{
			Dictionary<(Component, Component), (Shape, Shape)> now = New();
			HashSet<Component> live = new HashSet<Component>(ReferenceEqualityComparer.Instance);
			string t = d2 ? "2D" : "";
			for (int i = 0; i < s.Count; i++)
			{
				Shape a = s[i];
				live.Add(a.c);
				for (int j = i + 1; j < s.Count; j++)
				{
					Shape b = s[j];
					bool trig = a.trig || b.trig;
					if (ReferenceEquals(a.body, b.body) || !trig && !a.dyn && !b.dyn || !Touch(a, b, d2 ? 2 : 3, out Vector3 n, out float depth, out Vector3 p))
						continue;
					string ph = prev.ContainsKey((a.c, b.c)) || prev.ContainsKey((b.c, a.c)) ? "Stay" : "Enter";
					now[(a.c, b.c)] = (a, b);
					if (trig)
					{
						Send(sends, a, "OnTrigger" + ph + t, b.c);
						Send(sends, b, "OnTrigger" + ph + t, a.c);
						continue;
					}
					Send(sends, a, "OnCollision" + ph + t, Hit(b, d2, new[] { new ContactPoint(p, n) }));
					Send(sends, b, "OnCollision" + ph + t, Hit(a, d2, new[] { new ContactPoint(p, -n) }));
					// Only a dynamic body against a static or kinematic one is pushed apart, and
					// only in 3D; two dynamic bodies, and any 2D pair, overlap freely, where Unity
					// would separate them.
					if (!d2 && a.dyn != b.dyn) Push(s, a.dyn ? a : b, a.dyn ? n : -n, depth);
				}
			}
			foreach (KeyValuePair<(Component, Component), (Shape, Shape)> kv in prev)
			{
				(Shape a, Shape b) = kv.Value;
				if (now.ContainsKey(kv.Key) || now.ContainsKey((b.c, a.c)) || !live.Contains(a.c) || !live.Contains(b.c)) continue;
				bool trig = a.trig || b.trig;
				Send(sends, a, (trig ? "OnTriggerExit" : "OnCollisionExit") + t, trig ? b.c : Hit(b, d2, new ContactPoint[0]));
				Send(sends, b, (trig ? "OnTriggerExit" : "OnCollisionExit") + t, trig ? a.c : Hit(a, d2, new ContactPoint[0]));
			}
			return now;
		}

		static object Hit(Shape other, bool d2, ContactPoint[] contacts)
		{
			return d2 ? new Collision2D { gameObject = other.Go } : (object)new Collision { gameObject = other.Go, contacts = contacts };
		}

		static void Send(List<(GameObject, string, object)> sends, Shape s, string method, object arg)
		{
			GameObject go = s.c.gameObject;
			sends.Add((go, method, arg));
			if (s.body != null && s.body.gameObject != go) sends.Add((s.body.gameObject, method, arg));
		}

		// Boxes touch when they overlap or are less than Skin apart; n points from b to a along the least-penetration axis.
		static bool Touch(Shape a, Shape b, int dims, out Vector3 n, out float depth, out Vector3 p)
		{
			n = p = Vector3.zero;
			depth = float.MaxValue;
			for (int k = 0; k < dims; k++)
			{
				float o = Math.Min(At(a.mx, k), At(b.mx, k)) - Math.Max(At(a.mn, k), At(b.mn, k));
				if (o <= -Skin) return false;
				if (o < depth)
				{
					depth = o;
					n = Axis(k, At(a.mn + a.mx, k) > At(b.mn + b.mx, k) ? 1 : -1);
				}
			}
			p = (Max(a.mn, b.mn) + Min(a.mx, b.mx)) * 0.5f;
			return true;
		}

		internal static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
		internal static Vector3 Axis(int i, float s) => new Vector3(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0);
		static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));

		static void Push(List<Shape> s, Shape d, Vector3 n, float depth)
		{
			Rigidbody r = (Rigidbody)d.body;
			Vector3 m = n * Mathf.Max(depth, 0);
			r.transform.position += m;
			foreach (Shape x in s)
				if (ReferenceEquals(x.body, r)) { x.mn += m; x.mx += m; }
			float v = Vector3.Dot(r.velocity, n);
			if (v < 0) r.velocity -= n * v;
		}
	}
}
