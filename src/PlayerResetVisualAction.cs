/*
 * Resets the player's visuals when a player exists, and reports success either way.
 */
using UnityEngine;
using EvveRen.Logic;

[Descriptor(Name = "Player Reset Visual")]
[AddComponentMenu("")]
[AdvancedInspector]
public class PlayerResetVisualAction : LogicAction 
{
	public override bool Play() 
	{
		if (!Player.Instance)
			return true;

		Player.Instance.ResetVisual ();		
		return true;
	}
}
