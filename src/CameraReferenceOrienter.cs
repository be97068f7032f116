/*
 * Orienter that copies a target's orientation outright, ignoring the camera's position. Without a
 * target, the incoming orientation is kept.
 */
using UnityEngine;

[Descriptor(
	Name = "Reference Orienter",
	Description = "Take the orientation of a target."
)]
[AddComponentMenu("")]
public class CameraReferenceOrienter : CameraOrienter
{
	[SerializeField] private CameraTarget target;

	[Inspect]
	[CreateDerived]
	public CameraTarget Target
	{
		get { return target; }
		set { target = value; }
	}

	public override CameraTransform Process (CameraTransform transform)
	{
		if(target != null)
		{
			transform.Orientation = target.GetOrientation();
		}

		return transform;
	}
}
