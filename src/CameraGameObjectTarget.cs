/*
 * Supplies a scene GameObject's position and rotation, shifted by an offset, and falls back to the
 * origin and identity when no object is set.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(Name = "GameObject Target")]
public class CameraGameObjectTarget : CameraTarget
{
	[SerializeField]
	private GameObject target;
	[SerializeField]
	protected Vector3 offset = Vector3.zero;

	[Inspect, AllowSceneObject]
	public GameObject Target
	{
		get { return target; }
		set { this.target = value; }
	}

	[Inspect]
	public Vector3 Offset
	{
		get { return offset; }
		set { this.offset = value; }
	}

	public override Vector3 GetPosition()
	{
		// The offset is a local-space point, so it moves with the object's rotation and scale.
		return this.target == null ? Vector3.zero : this.target.transform.TransformPoint(this.offset);
	}

	public override Quaternion GetOrientation()
	{
		// The offset is positional only, so the orientation is the object's own rotation.
		return this.target == null? Quaternion.identity : this.target.transform.rotation;
	}
}
