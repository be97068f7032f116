/*
 * Camera damper that smooths each axis on its own with a separate reach time. Positions use
 * SmoothDamp, and rotations use SmoothDampAngle on Euler angles.
 */
using UnityEngine;

[Descriptor(Name="Axis Smooth Damper")]
[AddComponentMenu("")]
public class CameraAxisSmoothDamper: CameraDamper
{
	#region FIELDS
	
	[SerializeField]
	private float xReachTime = 0.25f;
	
	[SerializeField]
	private float yReachTime = 0.25f;
	
	[SerializeField]
	private float zReachTime = 0.25f;
	
	#endregion
	
	#region PROPERTIES
	
	[Descriptor(Name="X Axis Reach Time")]
	[Inspect]
	public float XReachTime
	{
		get { return this.xReachTime; }
		set { this.xReachTime = value; }
	}
	
	[Descriptor(Name="Y Axis Reach Time")]
	[Inspect]
	public float YReachTime
	{
		get { return this.yReachTime; }
		set { this.yReachTime = value; }
	}
	
	[Descriptor(Name="Z Axis Reach Time")]
	[Inspect]
	public float ZReachTime
	{
		get { return this.zReachTime; }
		set { this.zReachTime = value; }
	}
	
	#endregion
	#region MEMBERS

	/// <summary>
	/// Per-axis velocity carried from call to call; both Process overloads read and write the same
	/// three components.
	/// </summary>
	private Vector3 velocity;

	#endregion

	#region METHODS

	/// <summary>
	/// Each call moves partway toward the target; with a reach time of 0.25 the value gets close to
	/// the target in about a quarter second.
	/// </summary>
	public override Vector3 Process (Vector3 from, Vector3 to)
	{
		var x = Mathf.SmoothDamp(from.x, to.x, ref velocity.x, xReachTime);
		var y = Mathf.SmoothDamp(from.y, to.y, ref velocity.y, yReachTime);
		var z = Mathf.SmoothDamp(from.z, to.z, ref velocity.z, zReachTime);
		return new Vector3(x, y, z);
	}

	/// <summary>
	/// Euler angles wrap, so SmoothDampAngle takes the short way round; from 350 to 10 degrees it
	/// passes through 0.
	/// </summary>
	public override Quaternion Process (Quaternion from, Quaternion to)
	{
		var x = Mathf.SmoothDampAngle(from.eulerAngles.x, to.eulerAngles.x, ref velocity.x, xReachTime);
		var y = Mathf.SmoothDampAngle(from.eulerAngles.y, to.eulerAngles.y, ref velocity.y, yReachTime);
		var z = Mathf.SmoothDampAngle(from.eulerAngles.z, to.eulerAngles.z, ref velocity.z, zReachTime);
		return Quaternion.Euler(x, y, z);
	}

	#endregion
}
