/*
 * Declares an achievement holding one serialized, inspector-editable combo value.
 */
using UnityEngine;

[AdvancedInspector]
public class AbsorbtionMaxComboAchievement : AchievementBase {
    [Inspect]
    [SerializeField]
    private float combo;

    public override void Update()
    {
    }
}
