/*
 * Declares an achievement holding one serialized, inspector-editable float game over time.
 */
using UnityEngine;

[AdvancedInspector]
public class GameOverAchievement : AchievementBase
{
	[SerializeField]
	[Inspect]
    private float timeGameOver;
    
	public override void Update()
	{
	}
}
