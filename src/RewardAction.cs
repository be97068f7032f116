/*
 * A logic action that awards its Reward on every Play and always finishes at once.
 */
using UnityEngine;
using EvveRen.Logic;

[Descriptor(Name = "Reward")]
[AddComponentMenu("")]
[AdvancedInspector]
public class RewardAction : LogicAction
{
	[Inspect]
	public Reward reward = new Reward();

	public override bool Play ()
	{
        reward.Award();
		return true;
	}
}
