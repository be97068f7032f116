/*
 * Camera target that projects another target onto the plane spanned by the path's tangent and
 * direction at its nearest path point. It then adds an offset expressed in that path frame.
 * Intermediate vectors are kept so that OnDrawGizmos can draw the last result: the source
 * position, the path point, its direction (red), tangent (green) and normal (blue), and the
 * projection.
 */
using UnityEngine;

[Descriptor(Name="Generated Path Planar Projection Target")]
[AddComponentMenu("")]
public class CameraGeneratedPathPlanarProjectionTarget : CameraTarget
{
	#region FIELDS
	
	[SerializeField]
	private CameraTarget projectionTarget;
	
	[SerializeField]
	protected Vector3 offset = Vector3.zero;

	#endregion

	#region PROPERTIES

	[Inspect]
	[CreateDerived]
	public CameraTarget ProjectionTarget
	{
		get { return this.projectionTarget; }
		set { this.projectionTarget = value; }
	}

	[Inspect]
	public Vector3 Offset
	{
		get { return offset; }
		set { offset = value; }
	}

	#endregion

	#region MEMBERS

	/// <summary>
	/// Values from the latest GetPosition call, read only by OnDrawGizmos.
	/// </summary>
	Vector3 position;
	Vector3 point;
	Vector3 direction;
	Vector3 tangeant;
	Vector3 normal;
	Vector3 projection;

	#endregion

	#region METHODS
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.black;
		Gizmos.DrawWireSphere(position, 0.4f);
		
		Gizmos.DrawSphere(point, 0.1f);
		
		Gizmos.color = Color.red;
		Gizmos.DrawLine(point, point + direction);
		
		Gizmos.color = Color.green;
		Gizmos.DrawLine(point, point + tangeant);
		
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(point, point + normal);

		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(projection, 0.25f);
	}
	
	public override Vector3 GetPosition()
	{
		if(Manager<LevelGeneratorManager>.Instance == null || projectionTarget == null)
		{
			// With missing data it logs an error and returns the world origin.
			Debug.LogError("Missing Data");
			return Vector3.zero;
		}
		
		Path path = Manager<LevelGeneratorManager>.Instance.GetCurrentPath();

		if(path == null)
		{
			Debug.LogError("Missing Path");
			return Vector3.zero;
		}
		
		position = projectionTarget.GetPosition();
		
		float f;
		path.Project(position, out f);
		point = path.GetPosition(f);
		direction = path.GetDirection(f);
		tangeant = path.GetTangeant(f);
		normal = Vector3.Normalize(Vector3.Cross(tangeant, direction));

		projection = Math3D.PointPlaneProjection(point, point + tangeant, point + direction, position);
		
		// The frame faces along the tangent with the path direction as up, so an offset of (0, 1,
		// 0) moves the point along the path direction.
		var orientation = Quaternion.LookRotation(tangeant, direction);
		
		return projection + orientation * offset;
	}

	public override Quaternion GetOrientation()
	{
		if(Manager<LevelGeneratorManager>.Instance == null || projectionTarget == null)
		{
			return Quaternion.identity;
		}

		Path path = Manager<LevelGeneratorManager>.Instance.GetCurrentPath();

		if(path == null)
		{
			return Quaternion.identity;
		}

		Vector3 target = projectionTarget.GetPosition();
		float f;
		Vector3 onPath = path.Project(target, out f);

		// Looks from the path point toward the target plus offset, with the path direction as up.
		return Quaternion.LookRotation(Vector3.Normalize((target - onPath) + offset), path.GetDirection(f));
	}

	#endregion
}
