/*
 * A two-branch tutorial popup: the first Yes or No picks an entry of actionChoice, later Play
 * calls show that entry's popup instead of its own, and the step finishes once complete is set.
 */
using UnityEngine;
using EvveRen.Logic;

[AddComponentMenu("")]
[AdvancedInspector]
[Descriptor(Name = "Tutorial Choice")]
public class TutorialChoiceAction : TutorialScanAction
{
	[CreateDerived]
	[Inspect]
	public TutorialScanAction[] actionChoice;

	private int choiceMade = -1;

	public override void Enable()
	{
		UIScreenDefinition.TUTORIAL.ShowPrompt();

		// Each choice reports back through dispatcher, setting this action's complete when its own
		// button is clicked; fewer than two entries throws here.
		actionChoice[0].dispatcher = this;
		actionChoice[1].dispatcher = this;
	}

	public override bool Play()
	{
		if (choiceMade == -1)
		{
			TutorialScreen.Instance.ShowPopup(this, label, showCancelButton, imageLabel,string.Empty);
			TutorialScreen.Instance.Hide(false);
		}
		else
		{
			TutorialScreen.Instance.ShowPopup(actionChoice[choiceMade], actionChoice[choiceMade].label,
				actionChoice[choiceMade].showCancelButton, actionChoice[choiceMade].imageLabel, string.Empty);
			TutorialScreen.Instance.Hide(false);
		}

		if (complete)
			return true;

		return false;
	}

	public override void YesButtonClicked(bool forced = false)
	{
		// Yes picks index 1 and No index 0.
		if (choiceMade == -1)
			choiceMade = 1;
		else
			complete = true;
	}

	public override void NoButtonClicked()
	{
		if(choiceMade == -1)
			choiceMade = 0;
		else
			complete = true;
	}
}
