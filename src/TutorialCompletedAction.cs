/*
 * A logic action that ends the tutorial: it clears GameManager's Tutorial flag, calls the HUD's
 * EndTutorial and finishes at once.
 */
using EvveRen.Logic;
using UnityEngine;

[Descriptor(Name = "Tutorial Completed")]
[AdvancedInspector]
[AddComponentMenu("")]
public class TutorialCompletedAction : LogicAction
{
	public override bool Play ()
	{
		Manager<GameManager>.Instance.Tutorial = false;
		IngameHudScreen.Instance.EndTutorial();
		return true;
	}
}
