/*
 * Declares an achievement holding one serialized, inspector-editable float level value.
 */
using UnityEngine;

[AdvancedInspector]
public class LevelAchievement : AchievementBase
{
    [Inspect]
    [SerializeField]
    private float level;
    

    public override void Update()
    {
    }
}
