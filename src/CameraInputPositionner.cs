/*
 * Orbits the camera around a target using the mouse. Init seeds a stored rotation from the default
 * Euler angles. Each Process call multiplies that frame's mouse movement into the stored rotation,
 * then places the camera at the given distance along it, in the target's rotated frame, from the
 * target's position. Init must run before Process, or the orbit starts from the identity rotation.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(
	Name = "Input Positionner",
	Description = "A camera controlled by inputs.")]
public class CameraInputPositionner : CameraPositionner
{
	[SerializeField]
	private CameraTarget target;
	[SerializeField]
	private float xAxisSpeed = 5.0f;
	[SerializeField]
	private float yAxisSpeed = 5.0f;
	[SerializeField]
	private float minimumAngle = -75.0f;
	[SerializeField]
	private float maximumAngle = 75.0f;
	[SerializeField]
	private float distance = 4.0f;
	[SerializeField]
	private Vector3 defaultOrientation = new Vector3(180.0f, 60.0f, 0.0f);

	private Quaternion orientation = Quaternion.identity;

	[CreateDerived, Inspect]
	public CameraTarget Target
	{
		set { target = value; }
		get { return target; }
	}

	[Inspect]
	public float XAxisSpeed
	{
		get { return this.xAxisSpeed; }
		set
		{
			this.xAxisSpeed = Mathf.Clamp(value, 0.0f, float.MaxValue);
		}
	}

	[Inspect]
	public float YAxisSpeed
	{
		get { return this.yAxisSpeed; }
		set
		{
			this.yAxisSpeed = Mathf.Clamp(value, 0.0f, float.MaxValue);
		}
	}

	[Inspect]
	public float MinimumAngle
	{
		get { return this.minimumAngle; }
		set
		{
			// The bound is the other angle's current value, so the order of setter calls matters:
			// with maximum 75, setting the minimum to 80 stores 75.
			this.minimumAngle = Mathf.Clamp(value, -90.0f, this.maximumAngle);
		}
	}

	[Inspect]
	public float MaximumAngle
	{
		get { return this.maximumAngle; }
		set
		{
			this.maximumAngle = Mathf.Clamp(value, this.minimumAngle, 90.0f);
		}
	}

	[Inspect]
	public float Distance
	{
		get { return distance; }
		set
		{
			this.distance = Mathf.Clamp(value, 0.0f, float.MaxValue);
		}
	}

	[Inspect]
	public Vector3 DefaultOrientation
	{
		get { return defaultOrientation; }
		set { this.defaultOrientation = value; }
	}

	public override void Init()
	{
		this.orientation = Quaternion.Euler(this.defaultOrientation);
	}

	// How far the pitch of a rotation lies outside the angle limits.
	private float Excess(Quaternion rotation)
	{
		float pitch = Mathf.DeltaAngle(0.0f, rotation.eulerAngles.x);
		return Mathf.Abs(pitch - Mathf.Clamp(pitch, this.minimumAngle, this.maximumAngle));
	}

	public override CameraTransform Process(CameraTransform transform)
	{
		// Mouse Y drives pitch and Mouse X drives yaw; multiplying on the right turns about the
		// already accumulated local axes.
		Quaternion turned = this.orientation * Quaternion.Euler(Input.GetAxis("Mouse Y") * this.yAxisSpeed, Input.GetAxis("Mouse X") * this.xAxisSpeed, 0);
		// A turn that would carry the pitch further outside the angle limits keeps only its yaw, or is refused.
		if (Excess(turned) > Excess(this.orientation))
			turned = this.orientation * Quaternion.Euler(0, Input.GetAxis("Mouse X") * this.xAxisSpeed, 0);
		if (Excess(turned) <= Excess(this.orientation))
			this.orientation = turned;
		// Rotating (0,0,distance) by the target and orbit rotations gives the offset from the
		// target; a target must be set before this runs.
		transform.Position = (this.target.GetOrientation() * orientation * (Vector3.forward * this.distance)) + this.target.GetPosition();
		return transform;
	}
}
