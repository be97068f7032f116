/*
 * Declares an achievement holding one serialized, inspector-editable total energy float.
 */
using UnityEngine;

[AdvancedInspector]
public class EnergyAchievement : AchievementBase
{
    [Inspect]
    [SerializeField]
    private float totalEnergy;

    public override void Update()
    {
    }
}
