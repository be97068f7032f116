/*
 * Passes only when a player exists and its current StatIndex equals statIndex.
 */
using UnityEngine;
using EvveRen.Logic;

[AdvancedInspector]
[Descriptor(Name = "Player Stat Condition")]
[AddComponentMenu("")]
public class PlayerStatCondition : LogicCondition 
{	
	[Inspect]
	public int statIndex;
	
	public override bool Play()
	{
		if(Player.Instance == null)
			return false;
		
		return Player.Instance.StatIndex == statIndex;
	}
}
