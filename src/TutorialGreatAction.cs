/*
 * A logic action that plays the Menu_Great sound, shows the Great feedback with the label's text,
 * hides the HUD message and finishes at once.
 */
using UnityEngine; 
using EvveRen.Logic;

[AdvancedInspector]
[AddComponentMenu("")]
[Descriptor(Name = "Tutorial Great")]
public class TutorialGreatAction : LogicAction
{
	[Inspect]
	public TextID label;

	public override bool Play()
	{
		AudioManager.Play("Menu_Great");
		FeedbackScreen.Instance.ShowGreat(label.ToString());
		IngameHudScreen.Instance.HideMessage();
		return true;
	}
}
