/*
 * Declares an achievement holding one serialized, inspector-editable float upside-down count.
 */
using UnityEngine;

[AdvancedInspector]
public class UpsideDownAchievement : AchievementBase {

    [SerializeField]
    [Inspect]
	private float timesUpsideDown;
    
    
public override void Update()
    {
    }
}
