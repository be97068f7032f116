/*
 * Orienter that turns the camera from its current position toward a target's position. Its up
 * vector comes from a second target's orientation, or world up if none is set. With no target, the
 * transform passes through unchanged.
 */
using UnityEngine;

[Descriptor(
	Name = "Fixed Orienter",
	Description = "Simply look at a target."
)]
[AddComponentMenu("")]
public class CameraFixedOrienter : CameraOrienter
{
	[SerializeField] private CameraTarget target;
	[SerializeField] private CameraTarget up;

	[CreateDerived]
	[Inspect]
	public CameraTarget Target
	{
		get { return target; }
		set { target = value; }
	}

	[CreateDerived]
	[Inspect]
	public CameraTarget Up
	{
		get { return up; }
		set { up = value; }
	}

	public override CameraTransform Process (CameraTransform transform)
	{
		if(target != null)
		{
			Vector3 upVector = up != null ? up.GetOrientation() * Vector3.up : Vector3.up;
			// The look direction runs from the camera to the target, so the position stages must
			// already have run.
			transform.Orientation = Quaternion.LookRotation(target.GetPosition() - transform.Position, upVector);
		}

		return transform;
	}
}
