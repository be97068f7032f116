/*
 * Collider that casts a ray from the target toward the camera and, on a hit, moves the camera
 * along that ray to the hit distance minus offset.
 */
using UnityEngine;

[Descriptor(
	Name = "Zoom Collider",
	Description = "A collider that zoom towards a target when a collision is in between"
)]
[AddComponentMenu("")]
public class CameraZoomCollider : CameraCollider
{
	[SerializeField] private CameraTarget target;
	[SerializeField] private float offset;

	[Inspect]
	[CreateDerived]
	public CameraTarget Target
	{
		get { return target; }
		set { target = value; }
	}

	[Inspect]
	public float Offset
	{
		get { return offset; }
		set { offset = value; }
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
		
		// The ray reaches only as far as the camera, so obstacles behind the camera are ignored.
		if(Physics.Raycast(ray, out collision, Vector3.Distance(position, transform.Position)))	
		{
			// Example: target at the origin, camera at (0,0,10), a hit at distance 6 and offset
			// 0.5 give (0,0,5.5). An offset above the hit distance puts the camera past the
			// target.
			transform.Position = ((collision.distance - offset) * direction) + position;
		}

		return transform;
	}
}
