/*
 * Declares an achievement holding one serialized, inspector-editable float sparks value.
 */
using UnityEngine;

[AdvancedInspector]
public class SparkSpentAchievement : AchievementBase {

	[Inspect]
	[SerializeField]
    private float sparks;

	public override void Update()
	{
	}
}
