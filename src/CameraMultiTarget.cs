/*
 * Combines several sub-targets. The position is their arithmetic mean, and the orientation is the
 * product of all their rotations in list order.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(
	Name = "Multi Target",
	Description = "Returns the average of all sub-targets")]
public class CameraMultiTarget : CameraTarget
{
	[SerializeField]
	private List<CameraTarget> targets = new List<CameraTarget>();

	[Inspect, CreateDerived]
	public List<CameraTarget> Targets
	{
		get { return targets; }
		set { this.targets = value; }
	}

	public override Quaternion GetOrientation()
	{
		Quaternion result = Quaternion.identity;
		foreach (CameraTarget t in targets)
			result *= t.GetOrientation();
		return result;
	}

	public override Vector3 GetPosition()
	{
		int n = 0;
		Vector3 result = Vector3.zero;
		foreach (CameraTarget t in targets)
		{
			result += t.GetPosition();
			n++;
		}
		// An empty list makes this 0/0, giving NaN components.
		result /= (float)n;
		return result;
	}
}
