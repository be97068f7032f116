/*
 * Base for stages that set the camera's orientation.
 */
using UnityEngine;

public abstract class CameraOrienter : CameraModifier
{
	public override abstract CameraTransform Process(CameraTransform transform);
}
