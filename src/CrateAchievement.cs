/*
 * Declares an achievement holding one serialized, inspector-editable float crates value.
 */
using UnityEngine;

[AdvancedInspector]
public class CrateAchievement : AchievementBase {

    [SerializeField]
    [Inspect]
    private float crates;

	public override void Update()
	{
	}
}
