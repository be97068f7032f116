/*
 * Camera orienter that aims at a target, using the current generated path's direction at the
 * target's projected point as the up vector. With no level generator, target or path, it returns
 * the transform unchanged.
 */
using UnityEngine;

[Descriptor(Name="Generated Path Fixed Orienter",Description="Simply look at a target.")]
[AddComponentMenu("")]
public class CameraGeneratedPathFixedOrienter : CameraOrienter
{
	#region FIELDS
	
	[SerializeField]
	private CameraTarget target;
	
	#endregion

	#region PROPERTIES

	[Inspect]
	[CreateDerived]
	public CameraTarget Target
	{
		get { return this.target; }
		set { this.target = value; }
	}

	#endregion

	#region METHODS
	
	public override CameraTransform Process(CameraTransform transform)
	{
		if(Manager<LevelGeneratorManager>.Instance == null || this.target == null)
			return transform;

		var path = Manager<LevelGeneratorManager>.Instance.GetCurrentPath();

		if(path == null)
			return transform;

		var targetPosition = this.target.GetPosition();

		float f;
		// Only the path parameter f is used; the projected point itself is discarded.
		path.Project(targetPosition, out f);

		if(target != null)
			transform.Orientation = Quaternion.LookRotation(targetPosition - transform.Position, path.GetDirection(f));
		
		return transform;
	}

	#endregion
}
