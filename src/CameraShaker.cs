/*
 * Base for stages that add shake to the transform.
 */
using UnityEngine;

public abstract class CameraShaker : CameraModifier
{
	public override abstract CameraTransform Process(CameraTransform transform);
}
