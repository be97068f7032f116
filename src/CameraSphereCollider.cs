/*
 * Collider that casts a sphere from the target toward the camera and, on a hit, pulls the camera
 * to just in front of the obstacle. The radius gives the camera room.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(
	Name = "Sphere Collider",
	Description = "A collider that is a sphere projection to move towards the target."
)]
public class CameraSphereCollider : CameraCollider
{
	[SerializeField] private CameraTarget target;
	[SerializeField] private float radius = 0.5f;

	[Inspect]
	[CreateDerived]
	public CameraTarget Target
	{
		get { return target; }
		set { target = value; }
	}

	[Inspect]
	public float Radius
	{
		get { return radius; }
		set { radius = Mathf.Clamp(value, 0.0f, float.MaxValue); }
	}

	public override CameraTransform Process (CameraTransform transform)
	{
		if(target == null)
		{
			return transform;
		}

		Vector3 position = target.GetPosition();

		Vector3 direction = transform.Position - position;
		direction.Normalize();

		Ray ray = new Ray(position, direction);
		RaycastHit collision;

		// The cast reaches one radius past the camera, so an obstacle just behind the camera also
		// counts.
		if(Physics.SphereCast(ray, radius, out collision, Vector3.Distance(position, transform.Position) + radius))	
		{
			// The camera goes to the hit point, pushed out along the surface normal by the radius,
			// so the sphere sits against the surface.
			transform.Position = collision.point + (collision.normal * radius);
		}

		return transform;
	}
}
