/*
 * Returns fixed inspector values: the position as stored, and an orientation kept as Euler angles
 * in degrees.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(Name = "Value Target")]
public class CameraValueTarget : CameraTarget
{
	[SerializeField]
	private Vector3 position;
	[SerializeField]
	private Vector3 orientation;

	[Inspect]
	public Vector3 Position
	{
		get { return position; }
		set { this.position = value; }
	}

	[Inspect]
	public Vector3 Orientation
	{
		get { return orientation; }
		set { this.orientation = value; }
	}

	public override Vector3 GetPosition()
	{
		return this.position;
	}

	public override Quaternion GetOrientation()
	{
		// The angles are converted on every call, so the stored orientation stays editable as
		// three plain numbers.
		return Quaternion.Euler(this.orientation);
	}
}
