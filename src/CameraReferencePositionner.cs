/*
 * Takes the target's position and rotates it by the reference's orientation, treating that
 * position as an offset in the reference's rotated space.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(
	Name = "Reference Positionner",
	Description = "Take a target and apply it to the local space of another.")]
public class CameraReferencePositionner : CameraPositionner
{
	[Inspect, CreateDerived]
	public CameraTarget target;

	[Inspect, CreateDerived]
	public CameraTarget reference;

	public override CameraTransform Process(CameraTransform transform)
	{
		if (target != null)
			transform.Position = target.GetPosition();
		// Only the rotation is applied, never the reference's position; with no target, the
		// incoming position is rotated instead.
		if (reference != null)
			transform.Position = reference.GetOrientation() * transform.Position;
		return transform;
	}
}
