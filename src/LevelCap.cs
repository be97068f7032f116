/*
 * A serialized level threshold holding an experience value, an ability and a Reward; GiveRewards
 * awards only the Reward.
 */
using System;
using UnityEngine;

[Serializable]
[Expandable]
public class LevelCap
{
	[Inspect]
	public int experienceUnlock;

	[Inspect]
	public PlayerAbility unlockAbility;

	[Inspect]
	public Reward reward = new Reward();

	public void GiveRewards()
	{
        reward.Award();
	}
}
