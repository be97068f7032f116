/*
 * A tutorial step that shows a popup and blocks until a button completes it. Enable disables this
 * object's collider and hides the tutorial screen; Play shows the popup again on each run and
 * returns true, closing the screen, only once complete is set. The button handlers also complete
 * the dispatcher when one is set, which is how a TutorialChoiceAction learns its chosen branch
 * finished.
 */
using UnityEngine;
using EvveRen.Logic;

[AddComponentMenu("")]
[AdvancedInspector]
[Descriptor(Name = "Tutorial Scan")]
public class TutorialScanAction : LogicAction
{
    public enum TutorialScanSteps
    {
        START, NERF_PRODUCT, ENERGY_CELL, ENERGY_TRANSFER, END
    }

	public TutorialScanAction dispatcher;
	public bool complete = false;

	[Inspect]
    public bool wait = false;

	[Inspect]
	public TutorialScanSteps step;

	[Inspect]
    public string imageLabel;

	[Inspect]
    public TextID label;

    [Inspect]
    public bool showCancelButton = false;

    [Inspect]
    public bool highlightBattery = true;

    [Inspect]
    public bool completeOnClick = true;

    public override void Enable()
    {
        gameObject.collider.enabled = false;
        UIScreenDefinition.TUTORIAL.ShowPrompt();
        TutorialScreen.Instance.Hide(true);
    }

    public override bool Play()
    {
        TutorialScreen.Instance.ShowPopup(this, label, showCancelButton, imageLabel,string.Empty);
        if (!wait)
            TutorialScreen.Instance.Hide(false);

		if (complete)
		{
			TutorialScreen.Instance.Close();
			return true;
        }

        return false;
    }

	public virtual void YesButtonClicked(bool forced = false)
    {
        if(highlightBattery && !forced)
            IngameHudScreen.Instance.HighlightBattery();

		if (dispatcher != null)
			dispatcher.complete = true;

        // With completeOnClick off, an unforced Yes only hides the screen and leaves the step
        // open; a forced Yes completes it and skips the battery highlight.
        if(completeOnClick || forced)
            complete = true;
        else if(!completeOnClick)
            TutorialScreen.Instance.Hide(true);
    }

    public virtual void NoButtonClicked()
    {
		if (dispatcher != null)
			dispatcher.complete = true;

        if (completeOnClick)
            complete = true;
    }

	public void ChangeLabel(TextID _text)
	{
		highlightBattery = true;
		label = _text;
	}
	
	public void ChangeHighlight(bool value)
	{
		highlightBattery = value;
	}
}
