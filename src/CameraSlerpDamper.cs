/*
 * Damper like the lerp one, with fraction strength × deltaTime, but spherical. Positions are
 * treated as vectors from the origin, so direction and length are interpolated separately.
 */
using UnityEngine;

[Descriptor(Name = "Slerp Damper")]
[AddComponentMenu("")]
public class CameraSlerpDamper : CameraDamper
{
	[SerializeField] private float strength = 5.0f;
	
	[Inspect]
	public float Strength
	{
		get { return strength; }
		set { strength = value; }
	}
	
	public override Vector3 Process (Vector3 from, Vector3 to)
	{
		return Vector3.Slerp(from, to, strength * Time.deltaTime);
	}
	
	public override Quaternion Process (Quaternion from, Quaternion to)
	{
		return Quaternion.Slerp(from, to, strength * Time.deltaTime);
	}
}
