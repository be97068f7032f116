/*
 * Declares an achievement holding one serialized, inspector-editable float time-in-zone value.
 */
using UnityEngine;

[AdvancedInspector]
public class ZoneAchievement : AchievementBase
{
    [SerializeField]
    [Inspect]
    private float timeInTheZone;
    

    public override void Update()
    {
 
    }
}
