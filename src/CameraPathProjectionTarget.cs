/*
 * Places a target at the point Path.Project returns for a projection target's position, plus an
 * offset. It faces from that path point toward the projection target. Both references must be set,
 * or it returns the origin and identity.
 */
using UnityEngine;

[Descriptor(Name = "Path Projection Target")]
[AddComponentMenu("")]
public class CameraPathProjectionTarget : CameraTarget
{
	[SerializeField]
	public Path path;
	[SerializeField]
	private CameraTarget projectionTarget;
	[SerializeField]
	protected float pathOffset;
	[SerializeField]
	protected Vector3 projectionOffset = Vector3.zero;

	[Inspect, AllowSceneObject]
	public Path Path
	{
		get { return path; }
		set { this.path = value; }
	}

	[Inspect, CreateDerived]
	public CameraTarget ProjectionTarget
	{
		get { return projectionTarget; }
		set { this.projectionTarget = value; }
	}

	[Inspect]
	public Vector3 ProjectionOffset
	{
		get { return projectionOffset; }
		set { this.projectionOffset = value; }
	}

	[Inspect]
	public float PathOffset
	{
		get { return pathOffset; }
		set { this.pathOffset = value; }
	}

	public override Vector3 GetPosition()
	{
		if (projectionTarget == null || path == null)
			return Vector3.zero;
		float t;
		// The path parameter written to t is discarded.
		return path.Project (projectionTarget.GetPosition (), pathOffset, out t) + this.projectionOffset;
	}

	public override Quaternion GetOrientation()
	{
		if (projectionTarget == null || path == null)
			return Quaternion.identity;
		Vector3 projTarget = projectionTarget.GetPosition();
		float t;
		// This uses the Project overload without pathOffset, and the offset is added to the
		// direction vector instead of to the point; LookRotation then faces from the path toward
		// the projection target.
		return Quaternion.LookRotation(Vector3.Normalize(projTarget - path.Project(projTarget, out t) + this.projectionOffset));
	}
}
