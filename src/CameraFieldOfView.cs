/*
 * Base for stages that set the transform's field of view.
 */
using UnityEngine;

public abstract class CameraFieldOfView : CameraModifier
{
	public abstract override CameraTransform Process (CameraTransform transform);
}
