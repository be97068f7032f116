/*
 * Declares an achievement holding one serialized, inspector-editable total energy scanned value.
 */
using UnityEngine;

[AdvancedInspector]
public class EnergyScannedAchievement : AchievementBase
{
    [SerializeField]
    [Inspect]
    private float totalEnergyScanned;
    

    public override void Update()
    {
    }
}
