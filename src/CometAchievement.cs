/*
 * Declares an achievement holding one serialized, inspector-editable integer total comet count.
 */
using UnityEngine;

[AdvancedInspector]
public class CometAchievement : AchievementBase
{
    [Inspect]
    [SerializeField]
    private int totalComet;
    

    public override void Update()
    {
    }
}
