/*
 * Provides a camera target that follows one named bone of the player, adding positionOffset to the
 * bone's position and rotationOffset, as Euler angles, to its rotation.
 */
using UnityEngine;

[AddComponentMenu("")]
[Descriptor(Name = "Player Bone Target")]
public class CameraPlayerBoneTarget : CameraTarget
{
	[Inspect]
	public string bone;
	[Inspect]
	public Vector3 positionOffset;
	[Inspect]
	public Vector3 rotationOffset;

	/// <summary>
	/// The bone is looked up only while this is null, so changing bone after the first lookup has
	/// no effect until this is cleared.
	/// </summary>
	private Transform target;

	protected override void Reset()
	{
		base.Reset();
	}

	public override Vector3 GetPosition()
	{
		if (Player.Instance == null)
		{
			UDebug.LogError("Missing Player");
			return Vector3.zero;
		}
		else if (target == null)
		{
			target = Player.Instance.FindBone(bone);
		}

		return positionOffset + target.position;
	}

	public override Quaternion GetOrientation()
	{
		if (Player.Instance == null)
		{
			UDebug.LogError("Missing Player");
			return Quaternion.identity;
		}
		else if (target == null)
		{
			target = Player.Instance.FindBone(bone);
		}

		return target.rotation * Quaternion.Euler(rotationOffset);
	}
}
