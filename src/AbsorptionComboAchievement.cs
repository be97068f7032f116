/*
 * Declares an achievement holding one serialized, inspector-editable combo float value.
 */
using UnityEngine;

[AdvancedInspector]
public class AbsorptionComboAchievement : AchievementBase {

    [Inspect]
    [SerializeField]
    private float combo;

    public override void Update()
    {
    }
}
