/*
 * Kills the player with the configured death type and always reports success.
 */
using UnityEngine;
using EvveRen.Logic;

[Descriptor(Name = "Player Kill")]
[AdvancedInspector]
[AddComponentMenu("")]
public class PlayerKillAction : LogicAction 
{
	[Inspect]
	public DeathType deathType;

	public override bool Play ()
	{
		Player.Instance.Die(deathType);
		return true;
	}
}
