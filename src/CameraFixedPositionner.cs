/*
 * Positioner that places the camera exactly at a target's position, with no offset. With no
 * target, the transform is returned unchanged.
 */
using UnityEngine;

[Descriptor(
	Name = "Fixed Positionner",
	Description = "Simply follow a target."
)]
[AddComponentMenu("")]
public class CameraFixedPositionner : CameraPositionner
{
	[SerializeField] private CameraTarget target;
	
	[Inspect]
	[CreateDerived]
	public CameraTarget Target
	{
		get { return target; }
		set { target = value; }
	}

	public override CameraTransform Process(CameraTransform transform)
	{
		if(target != null)
		{
			transform.Position = target.GetPosition();
		}

		return transform;
	}
}
