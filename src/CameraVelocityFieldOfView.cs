/*
 * Field-of-view stage that widens the view as the camera moves faster. It measures speed from the
 * distance moved since the last call, maps it from the MinVelocity to MaxVelocity range onto the
 * MinFieldOfView to MaxFieldOfView range, and eases toward the result with SmoothDamp.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(Name = "Velocity Field of View")]
public class CameraVelocityFieldOfView : CameraFieldOfView
{
	[SerializeField] private float minFieldOfView = 60.0f;
	[SerializeField] private float minVelocity;
	[SerializeField] private float maxFieldOfView = 90.0f;
	[SerializeField] private float maxVelocity = 5.0f;
	[SerializeField] private float smooth = 0.25f;

	private float velocity;
	/// <summary>
	/// Position from the previous call; on the first call, the distance is measured from the world
	/// origin.
	/// </summary>
	private Vector3 previous = Vector3.zero;

	[Inspect]
	public float MinFieldOfView
	{
		get { return minFieldOfView; }
		set { minFieldOfView = Mathf.Clamp(value, 0.0f, 360.0f); }
	}
	
	[Inspect]
	public float MinVelocity
	{
		get { return minVelocity; }
		// MinVelocity is kept at or below MaxVelocity, and MaxVelocity at or above MinVelocity,
		// when set through the properties.
		set { minVelocity = Mathf.Clamp(value, 0.0f, MaxVelocity); }
	}
	
	[Inspect]
	public float MaxFieldOfView
	{
		get { return maxFieldOfView; }
		set { maxFieldOfView = Mathf.Clamp(value, 0.0f, 360.0f); }
	}
	
	[Inspect]
	public float MaxVelocity
	{
		get { return maxVelocity; }
		set { maxVelocity = Mathf.Clamp(value, MinVelocity, float.MaxValue); }
	}

	[Inspect]
	public float Smooth
	{
		get { return smooth; }
		set { smooth = Mathf.Clamp(value, 0.0f, 2.0f); }
	}

	public override CameraTransform Process (CameraTransform transform)
	{
		// Speed is normalized to the range 0 to 1; for example, min 0 and max 5 with 0.05 units
		// moved in 0.02 s gives 2.5 units/s and 0.5.
		float speed = Mathf.Clamp(((Vector3.Magnitude(transform.Position - previous) / Time.deltaTime) - MinVelocity) / (MaxVelocity - MinVelocity), 0.0f, 1.0f);
		// At 0.5 the target is Lerp(60, 90, 0.5) = 75, and the field of view eases toward it with
		// smoothTime Smooth.
		transform.FieldOfView = Mathf.SmoothDamp(transform.FieldOfView, Mathf.Lerp(minFieldOfView, maxFieldOfView, speed), ref velocity, Smooth); 
		previous = transform.Position;

		// Equal min and max velocities or a zero deltaTime can divide zero by zero; the NaN then
		// passes through Clamp and Lerp, and this check catches it.
		if(float.IsNaN(transform.FieldOfView))
		{
			transform.FieldOfView = MinFieldOfView;
		}

		return transform;
	}
}
