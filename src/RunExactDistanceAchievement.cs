/*
 * Declares an achievement holding one serialized, inspector-editable integer distance value.
 */
using UnityEngine;

[AdvancedInspector]
public class RunExactDistanceAchievement : AchievementBase
{
    [Inspect]
    [SerializeField]
    private int distance;

    public override void Update()
    {
    }
}
