/*
 * Copies the invincible setting into GameManager and always reports success.
 */
using UnityEngine;
using EvveRen.Logic;

[Descriptor(Name = "Player Invincible")]
[AdvancedInspector]
[AddComponentMenu("")]
public class PlayerInvincibleAction : LogicAction
{
	[SerializeField]
	[Inspect]
	private bool invincible;
	
	public override bool Play ()
	{
		Manager<GameManager>.Instance.invincible = invincible;
		return true;
	}
}
