/*
 * Base for stages that set the camera's position.
 */
using UnityEngine;

public abstract class CameraPositionner : CameraModifier
{
	public abstract override CameraTransform Process(CameraTransform transform);
}
