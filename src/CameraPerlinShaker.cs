/*
 * Adds a smooth, time-driven wobble to the camera position. Perlin noise is sampled along three
 * different lines so each axis moves on its own, and the offset is applied in the camera's local
 * space.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(Name = "Perlin Shaker")]
public class CameraPerlinShaker : CameraShaker
{
	[SerializeField]
	private float frequency = 0.5f;
	[SerializeField]
	private float intensity = 0.5f;
	[SerializeField]
	private Vector3 axes = Vector3.one;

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

	[Inspect]
	public Vector3 AxesIntensity
	{
		get { return this.axes; }
		set
		{
			this.axes = value;
		}
	}

	public override CameraTransform Process(CameraTransform transform)
	{
		// A higher frequency walks through the noise faster, giving quicker shaking.
		float t = Time.time * frequency;
		// PerlinNoise returns roughly 0 to 1, so subtracting 0.5 centres each axis on zero; with
		// intensity 0.5 and axes of one, each component stays within about ±0.25.
		Vector3 offset = new Vector3(
			(Mathf.PerlinNoise(0.0f, t) - 0.5f) * axes.x,
			(Mathf.PerlinNoise(t, 0.0f) - 0.5f) * axes.y,
			(Mathf.PerlinNoise(t, t) - 0.5f) * axes.z) * intensity;
		transform.Position += transform.Orientation * offset;
		return transform;
	}
}
