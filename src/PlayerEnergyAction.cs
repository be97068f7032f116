/*
 * Either uses a battery through EnergyManager or sets energy to a percentage of maxEnergy, and
 * then reports success.
 */
using UnityEngine;
using EvveRen.Logic;

[Descriptor(Name = "Player Energy")]
[AdvancedInspector]
[AddComponentMenu("")]
public class PlayerEnergyAction : LogicAction 
{
	[Inspect]
	[RangeValue(0f,100f)]
	public float percentage;

	[Inspect]
	public bool useBattery = false;
	
	public override bool Play() 
	{
		// For example, 40 percent of a maxEnergy of 200 sets energy to 80.
		if(useBattery)
			Manager<EnergyManager>.Instance.BatteryUsed();
		else
			Manager<EnergyManager>.Instance.Energy = percentage * Manager<EnergyManager>.Instance.maxEnergy * .01f;
		return true;
	}
}
