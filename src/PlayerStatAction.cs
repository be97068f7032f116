/*
 * Changes the player's stat, either by index or with a full PlayerStat, depending on switchIndex.
 * IsIndex exposes switchIndex to the Inspect attributes on the two fields.
 */
using UnityEngine;
using EvveRen.Logic;

[AdvancedInspector]
[Descriptor(Name = "Player Stat Change")]
[AddComponentMenu("")]
public class PlayerStatAction : LogicAction 
{
	public PlayerStatAction()
	{
	}

	[Inspect("IsIndex")]
	public int statIndex;

	[Inspect]
	public bool switchIndex = true;
	
	[Inspect("IsIndex", false)]
	public PlayerStat stat = new PlayerStat();
	
	public bool IsIndex()
	{
		return switchIndex;
	}
	
	public override bool Play()
	{
		if(switchIndex)
		{
			Player.Instance.StatIndex = statIndex;
		}
		else
		{
			// Used when switchIndex is false, in which case statIndex is ignored.
			Player.Instance.SwitchStat(stat);
		}
		return true;
	}
}
