/*
 * Declares an achievement holding one serialized, inspector-editable float distance value.
 */
using UnityEngine;

[AdvancedInspector]
public class RunTotalDistanceAchievement : AchievementBase
{
    [Inspect]
    [SerializeField]
    private float distance;

    public override void Update()
    {
    }
}
