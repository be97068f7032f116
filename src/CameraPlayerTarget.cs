/*
 * Places the camera at an offset from the player that moves between minOffset and maxOffset as the
 * player's speed rises from MinVelocity to MaxVelocity, with smoothing over time. GetPosition and
 * GetOrientation share current, velocity, previous and lastTime. Whichever getter runs first in a
 * frame advances that state, and the other reuses the result, so current serves as both a local
 * position offset and a set of Euler angles.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(Name = "Player Target")]
public class CameraPlayerTarget : CameraTarget
{
	[Inspect]
	public Vector3 MinOffset
	{
		get
		{
			return minOffset;
		}
		set
		{
			minOffset = value;
		}
	}

	[SerializeField]
	private Vector3 minOffset;

	[Inspect]
	public float MinVelocity
	{
		get
		{
			return minVelocity;
		}
		set
		{
			// The value is kept between zero and MaxVelocity, so the minimum never rises above the
			// maximum.
			minVelocity = Mathf.Clamp(value, 0.0f, MaxVelocity);
		}
	}

	[SerializeField]
	private float minVelocity;

	[Inspect]
	public Vector3 MaxOffset
	{
		get
		{
			return maxOffset;
		}
		set
		{
			maxOffset = value;
		}
	}
	
	[SerializeField]
	private Vector3 maxOffset;

	[Inspect]
	public float MaxVelocity
	{
		get
		{
			return maxVelocity;
		}
		set
		{
			maxVelocity = Mathf.Clamp(value, MinVelocity, float.MaxValue);
		}
	}
	
	[SerializeField]
	private float maxVelocity = 5.0f;

	[Inspect]
	public float Smooth
	{
		get
		{
			return smooth;
		}
		set
		{
			smooth = Mathf.Clamp(value, 0.0f, 2.0f);
		}
	}
	
	[SerializeField]
	private float smooth = 0.25f;

	public override Vector3 GetPosition()
	{
		if (Player.Instance == null)
		{
			Debug.LogError("Missing Player");
			return Vector3.zero;
		}

		var position = Player.Instance.transform.position;

		// A second call in the same frame, or a frame with zero delta time, skips the update and
		// reuses current. This also avoids dividing by a zero deltaTime below.
		if (Time.time == lastTime || Time.deltaTime <= 0.0f)
		{
			return Player.Instance.transform.TransformPoint(current);
		}
		lastTime = Time.time;

		// Speed is the distance moved since the last update divided by deltaTime, then mapped to
		// the range 0 to 1. For example, with a minimum of 0 and a maximum of 5, moving 0.1 in
		// 0.04 s gives 2.5 units per second and a mixture of 0.5.
		var mixture = Mathf.Clamp((Vector3.Magnitude(position - previous) / Time.deltaTime - MinVelocity) / (MaxVelocity - MinVelocity), 0.0f, 1.0f);
		previous = position;

		// SmoothDamp eases current toward the blended offset over roughly Smooth seconds and keeps
		// its rate of change in velocity between calls.
		current = Vector3.SmoothDamp(current, Vector3.Lerp(minOffset, maxOffset, mixture), ref velocity, Smooth);

		return Player.Instance.transform.TransformPoint(current);
	}
	
	public override Quaternion GetOrientation()
	{
		if (Player.Instance == null)
		{
			return Quaternion.identity;
		}

		if (Time.time == lastTime || Time.deltaTime <= 0.0f)
		{
			return Player.Instance.transform.rotation * Quaternion.Euler(current);
		}
		lastTime = Time.time;
		
		var position = Player.Instance.transform.position;
		
		var mixture = Mathf.Clamp((Vector3.Magnitude(position - previous) / Time.deltaTime - MinVelocity) / (MaxVelocity - MinVelocity), 0.0f, 1.0f);
		
		current = Vector3.SmoothDamp(current, Vector3.Lerp(minOffset, maxOffset, mixture), ref velocity, Smooth);

		previous = position;
		return Player.Instance.transform.rotation * Quaternion.Euler(current);
	}

	private Vector3 current;
	private Vector3 velocity;

	private Vector3 previous = Vector3.zero;
	private float lastTime = -1.0f;
}
