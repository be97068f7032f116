/*
 * Puts the camera on a plane set by the plane reference's position, with its forward axis as the
 * normal. The target is slid along that normal until it meets the plane. If either reference is
 * missing, the transform passes through unchanged.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(
	Name = "Planar Positionner",
	Description = "The camera stick to a plane, projection from the target.")]
public class CameraPlanarPositionner : CameraPositionner
{
	[SerializeField]
	private CameraTarget target;
	[SerializeField]
	private CameraTarget planeReference;

	[Inspect, CreateDerived]
	public CameraTarget Target
	{
		set { this.target = value; }
		get { return this.target; }
	}

	[Inspect, CreateDerived]
	public CameraTarget PlaneReference
	{
		set { this.planeReference = value; }
		get { return this.planeReference; }
	}

	public override CameraTransform Process(CameraTransform transform)
	{
		if (this.target != null && this.planeReference != null)
		{
			Vector3 orientation = this.PlaneReference.GetOrientation() * Vector3.forward;
			Plane plane = new Plane(orientation, this.PlaneReference.GetPosition());
			Ray ray = new Ray(this.target.GetPosition(), orientation);
			// Plane.Raycast reports only hits ahead of the ray origin, so the reversed ray is
			// needed when the target lies on the normal's side of the plane; casting both ways
			// reaches the plane from either side.
			Ray invRay = new Ray(ray.origin, -ray.direction);
			float hit;
			if (plane.Raycast(ray, out hit))
				transform.Position = ray.origin + (ray.direction * hit);
			else if (plane.Raycast(invRay, out hit))
				transform.Position = invRay.origin + (invRay.direction * hit);
		}
		return transform;
	}
}
