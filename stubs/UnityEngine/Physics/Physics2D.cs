// Stands in for Unity's 2D physics as far as the cannon mini-game uses it: box colliders from the transform, a falling
// Rigidbody2D, Physics2D.Raycast; the 2D contacts are raised by Physics.Simulate.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		internal void Box(out Vector3 mn, out Vector3 mx) { Collider.WorldBox(transform, Vector3.zero, Vector3.one, out mn, out mx); }
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		Vector3 dv;

		public void AddForce(Vector2 force)
		{
			if (!isKinematic) dv += (Vector3)force * Time.fixedDeltaTime;
		}

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				Vector3 v = (Vector3)velocity + Physics2D.gravity * dt + dv;
				velocity = v;
				transform.position += v * dt;
			}
			dv = Vector3.zero;
		}
	}

	public static class Physics2D
	{
		internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

		// A ray starting inside a collider hits it at distance 0, as in Unity's 2D physics.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = default;
			float best = float.PositiveInfinity;
			Vector3 d = ((Vector3)direction).normalized;
			foreach (Collider2D c in Physics.All<Collider2D>())
			{
				if (!c.enabled) continue;
				c.Box(out Vector3 mn, out Vector3 mx);
				if (!Physics.Slab(origin, d, mn, mx, 2, out float t, out int k) || Mathf.Max(t, 0) >= best) continue;
				best = Mathf.Max(t, 0);
				hit.collider = c;
			}
			return hit;
		}
	}
}
