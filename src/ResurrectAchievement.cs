/*
 * Declares an achievement holding one serialized, inspector-editable float resurrection time
 * value.
 */
using UnityEngine;

[AdvancedInspector]
public class ResurrectAchievement : AchievementBase {

    [SerializeField]
    [Inspect]
	private float timeResurrected;

	public override void Update ()
	{
	}
}
