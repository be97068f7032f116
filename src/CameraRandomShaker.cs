/*
 * Jitters the camera by a random world-space offset that is held and replaced each time more than
 * frequency seconds have passed, so frequency acts as a period.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(Name = "Random Shaker")]
public class CameraRandomShaker : CameraShaker
{
	[SerializeField]
	private float frequency = 0.5f;
	[SerializeField]
	private float intensity = 0.5f;

	private float delay;
	private Vector3 offset;

	[Inspect]
	public float Frequency
	{
		get { return this.frequency; }
		set
		{
			this.frequency = Mathf.Clamp(value, 0.0f, float.MaxValue);
		}
	}

	[Inspect]
	public float Intensity
	{
		get { return this.intensity; }
		set
		{
			this.intensity = Mathf.Clamp(value, 0.0f, float.MaxValue);
		}
	}

	public override CameraTransform Process(CameraTransform transform)
	{
		delay += Time.deltaTime;
		// The delay resets to zero instead of subtracting the period, so leftover time is dropped;
		// with frequency 0, a new offset is picked every frame.
		if (delay > frequency)
		{
			delay = 0;
			// The new offset's length is up to intensity.
			offset = Random.insideUnitSphere * intensity;
		}
		transform.Position += offset;
		return transform;
	}
}
