// Stands in for Unity's colliders: every shape is an axis-aligned world box from the transform (rotation folded into the extents).
namespace UnityEngine
{
	/// <summary>
	/// (no overview: this file's first line of code has no number)
	/// </summary>
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		internal virtual Vector3 Center => Vector3.zero;
		internal virtual Vector3 Size => Vector3.one;

		internal void Box(out Vector3 mn, out Vector3 mx) { WorldBox(transform, Center, Size, out mn, out mx); }

		internal static void WorldBox(Transform t, Vector3 center, Vector3 size, out Vector3 mn, out Vector3 mx)
		{
			Vector3 e = Vector3.Scale(t.lossyScale, size) * 0.5f;
			Quaternion r = t.rotation;
			Vector3 a = r * new Vector3(e.x, 0, 0), b = r * new Vector3(0, e.y, 0), c = r * new Vector3(0, 0, e.z);
			Vector3 w = new Vector3(Mathf.Abs(a.x) + Mathf.Abs(b.x) + Mathf.Abs(c.x), Mathf.Abs(a.y) + Mathf.Abs(b.y) + Mathf.Abs(c.y), Mathf.Abs(a.z) + Mathf.Abs(b.z) + Mathf.Abs(c.z));
			Vector3 p = t.TransformPoint(center);
			mn = p - w;
			mx = p + w;
		}

		internal Rigidbody Body => Physics.InParents<Rigidbody>(transform);
		public Rigidbody attachedRigidbody => Body;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 Center => center;
		internal override Vector3 Size => size;
	}

	/// <summary>
	/// Unlike Unity's SphereCollider there is no center or radius: it collides as the unit box of
	/// its transform.
	/// </summary>
	public class SphereCollider : Collider
	{
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		internal override Vector3 Center => center;
		// Height 2 along y.
		internal override Vector3 Size => new Vector3(2 * radius, Mathf.Max(2, 2 * radius), 2 * radius);
	}

	/// <summary>
	/// Likewise no mesh: it collides as the unit box of its transform.
	/// </summary>
	public class MeshCollider : Collider
	{
	}
}
