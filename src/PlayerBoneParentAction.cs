/*
 * Parents the target object to the player's named bone and snaps it to the bone's origin with no
 * local rotation. It returns false without changing anything when no player exists.
 */
using UnityEngine;
using EvveRen.Logic;

[Descriptor(Name = "Player Bone Parent")]
[AddComponentMenu("")]
[AdvancedInspector]
public class PlayerBoneParentAction : LogicAction 
{
	[AllowSceneObject]
	[Inspect]
	public GameObject target;

	[Inspect]
	public string bone;

	public override bool Play() 
	{
		if (Player.Instance == null)
			return false;

		target.transform.parent = Player.Instance.FindBone (bone);
		target.transform.localPosition = Vector3.zero;
		target.transform.localRotation = Quaternion.identity;
		return true;
	}
}
