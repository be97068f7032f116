/*
 * Shows the home screen's tap-to-start prompt whenever one exists, and passes only while
 * MenuCamera reports the intro as running.
 */
using UnityEngine;
using EvveRen.Logic;

[AdvancedInspector]
[Descriptor(Name = "Game Start Condition")]
[AddComponentMenu("")]
public class GameStartCondition : LogicCondition 
{
	public override bool Play() 
	{
		if( HomeScreen.Instance != null )
			HomeScreen.Instance.ShowTapToStart();
		return MenuCamera.Intro;
	}
}
