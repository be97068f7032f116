/*
 * Damper that moves a fraction strength × deltaTime of the remaining gap each call. For example, 5
 * at 60 fps moves about 8%, and a product of 1 or more snaps to the target.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(Name = "Lerp Damper")]
public class CameraLerpDamper : CameraDamper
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
		return Vector3.Lerp(from, to, strength * Time.deltaTime);
	}
	
	public override Quaternion Process (Quaternion from, Quaternion to)
	{
		return Quaternion.Lerp(from, to, strength * Time.deltaTime);
	}
}
