/*
 * Damper that eases toward the target with Unity's SmoothDamp, which takes about reachTime
 * seconds. The velocities persist between calls, so each instance should drive only one stream of
 * values.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(Name = "Smooth Damper")]
public class CameraSmoothDamper : CameraDamper
{
	[SerializeField] private float reachTime = 5.0f;

	/// <summary>
	/// Carried between calls by SmoothDamp; position and rotation each keep their own velocity
	/// state.
	/// </summary>
	private Vector3 velocity;
	private Vector3 angularVelocity;

	[Inspect]
	public float ReachTime
	{
		get { return reachTime; }
		set { reachTime = value; }
	}

	public override Vector3 Process (Vector3 from, Vector3 to)
	{
		return Vector3.SmoothDamp(from, to, ref velocity, reachTime);
	}

	public override Quaternion Process (Quaternion from, Quaternion to)
	{
		// Each Euler axis is damped on its own; SmoothDampAngle takes the short way round, for
		// example from 350° toward 10° through 0°.
		float x = Mathf.SmoothDampAngle(from.eulerAngles.x, to.eulerAngles.x, ref angularVelocity.x, reachTime);
		float y = Mathf.SmoothDampAngle(from.eulerAngles.y, to.eulerAngles.y, ref angularVelocity.y, reachTime);
		float z = Mathf.SmoothDampAngle(from.eulerAngles.z, to.eulerAngles.z, ref angularVelocity.z, reachTime);

		return Quaternion.Euler(x, y, z);
	}
}
