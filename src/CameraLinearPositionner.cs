/*
 * Keeps the camera on the line through the line reference's position along its forward axis, at
 * the point of that line level with the target. If either reference is missing, the transform
 * passes through unchanged.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(
	Name = "Linear Positionner",
	Description = "The camera stick to a line, projection from the target.")]
public class CameraLinearPositionner : CameraPositionner
{
	[SerializeField]
	private CameraTarget target;
	[SerializeField]
	private CameraTarget lineReference;

	[Inspect, CreateDerived]
	public CameraTarget Target
	{
		set { this.target = value; }
		get { return this.target; }
	}

	[Inspect, CreateDerived]
	public CameraTarget LineReference
	{
		set { this.lineReference = value; }
		get { return this.lineReference; }
	}

	public override CameraTransform Process(CameraTransform transform)
	{
		if (target != null && LineReference != null)
		{
			Vector3 orientation = LineReference.GetOrientation() * Vector3.forward;
			Vector3 position = LineReference.GetPosition();
			// The target's offset from the line origin is projected onto the direction, then the
			// origin is added back; for example, origin (0,0,0), forward (0,0,1) and target
			// (3,2,5) give (0,0,5).
			transform.Position = Vector3.Project(target.GetPosition() - position, orientation) + position;
		}
		return transform;
	}
}
