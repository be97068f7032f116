/*
 * Declares an achievement holding one serialized, inspector-editable integer total time.
 */
using UnityEngine;

[AdvancedInspector]
public class AirTimeAchievement : AchievementBase
{
    [Inspect]
    [SerializeField]
    private int totalTime;

    public override void Update()
    {
    }
}
