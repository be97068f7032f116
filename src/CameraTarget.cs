/*
 * Supplies the position and orientation that stages aim at or follow.
 */
using UnityEngine;

[System.Serializable]
[AdvancedInspector]
[Expandable]
public abstract class CameraTarget : ComponentMonoBehaviour
{
	public abstract Vector3 GetPosition();

	public abstract Quaternion GetOrientation();
}
