/*
 * While batteries remain in game and the HUD hasn't shown the head start offer, Update asks the
 * HUD to show it each frame. Use spends a battery and forces the player into a head-start state
 * covering distance.
 */
using UnityEngine;
using UnitySQL;

[AdvancedInspector]
public class HeadStartSkill : Booster<HeadStartSkill> 
{
	public static bool headStartUsed = false;
	[Inspect]
	public float distance = 500.0f;

	void Update () 
	{
		if (Manager<UserManager>.Instance.BatteriesInGame > 0 && IngameHudScreen.Instance != null && IngameHudScreen.Instance.headUpHasBeShown == false)
		{
			IngameHudScreen.Instance.showHeadStart(this);
		}
	}

	public override void Use()
	{
		Manager<UserManager>.Instance.BatteriesInGame--;
		Player.Instance.Machine.ForceSwitchState(new PlayerHeadStartState(Player.Instance.Machine, Player.Instance, distance));
		headStartUsed = true;
	}
}
