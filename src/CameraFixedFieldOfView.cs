/*
 * Stage that overwrites the field of view with a constant, whatever value arrives, clamped through
 * its property to the range −360 to 360.
 */
using UnityEngine;

[Descriptor(Name = "Fixed Field of View")]
[AddComponentMenu("")]
public class CameraFixedFieldOfView : CameraFieldOfView
{
	[SerializeField] private float fieldOfView = 60.0f;

	[Inspect]
	public float FieldOfView
	{
		get { return fieldOfView; }
		set { fieldOfView = Mathf.Clamp(value, -360.0f, 360.0f); }
	}

	public override CameraTransform Process (CameraTransform transform)
	{
		transform.FieldOfView = fieldOfView; 
		return transform;
	}
}
