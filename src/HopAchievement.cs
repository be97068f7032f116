/*
 * Declares an achievement holding a serialized, inspector-editable hop total plus the HopType it
 * concerns.
 */
using UnityEngine;

[AdvancedInspector]
public class HopAchievement : AchievementBase {

    [SerializeField]
    [Inspect]
    private float totalHop;

    [Inspect]
    [SerializeField]
    private HopType hopType;

    public override void Update()
    {
    }
}
