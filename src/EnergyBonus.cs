/*
 * Bonus that sets EnergyManager's multiplier to energyMultiplier inside its time window and back
 * to 1 outside it.
 */
using UnityEngine;

[AdvancedInspector]
public class EnergyBonus : BonusData {
    [Inspect]
    public float energyMultiplier = 2;

    protected override void Valid()
    {
        Manager<EnergyManager>.Instance.multiplier = energyMultiplier;
    }

    protected override void Invalid()
    {
        Manager<EnergyManager>.Instance.multiplier = 1;
    }
}
