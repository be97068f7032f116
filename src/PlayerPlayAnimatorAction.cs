/*
 * Plays the named state on the player's Animator. It reports success even when no name is set or
 * no player exists.
 */
using UnityEngine;
using EvveRen.Logic;

[AddComponentMenu("")]
[Descriptor(Name = "Player Play Animator")]
[AdvancedInspector]
public class PlayerPlayAnimatorAction : LogicAction 
{
	[Inspect]
	public string animationName = string.Empty;

	public override bool Play() 
	{
		if (string.IsNullOrEmpty(animationName) || !Player.Instance)
			return true;

		Player.Instance.Animator.Play (animationName);
		return true;
	}
}
