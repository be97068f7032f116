/*
 * Declares an achievement holding one serialized, inspector-editable float distance value.
 */
using UnityEngine;

[AdvancedInspector]
public class RunDistanceAchievement : AchievementBase 
{
    [SerializeField]
    [Inspect]
    private float distance;

    public override void Update()
    {
    }
}
