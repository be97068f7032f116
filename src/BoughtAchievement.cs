/*
 * Declares an achievement with a static completed flag shared by every instance.
 */
using UnityEngine;

[AdvancedInspector]
public class BoughtAchievement : AchievementBase {
	public static bool completed = false;

	public override void Update()
	{
	}
}
