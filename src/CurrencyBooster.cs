/*
 * Spends one stored booster unit to pass its multiplier to the score manager, then saves inventory
 * states.
 */
using UnityEngine;
using UnitySQL;

[AdvancedInspector]
public class CurrencyBooster : Booster<CurrencyBooster> 
{
	[Inspect]
	public float multiplier = 1.5f;

	public override void Use()
	{
		if (!CanBeUsed) return;

		Manager<ScoreManager>.Instance.ApplyBooster(multiplier);
		Data.currentState.quantity--;
		Manager<InventoryManager>.Instance.SaveStates();
	}
}
