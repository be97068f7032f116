/*
 * A logic action that shows a gesture hint: Enable turns the chosen gesture into its enum name and
 * looks up the label through LocalizationManager under Tutorial_Crate, and Play passes both with
 * the loop count to GesturesScreen.
 */
using UnityEngine;
using EvveRen.Logic;

[AdvancedInspector]
[AddComponentMenu("")]
[Descriptor(Name = "Tutorial HUD")]
public class TutorialHUDAction : LogicAction
{
	public enum TutorialAction
	{
		SwipeUp,
		SwipeDown,
		DoubleUp,
		SwipeSideways,
		MoveSideways,
		MoveSidewaysHalfPipe,
		Tap,
		DoubleTap,
		None
	}

	[Inspect]
	public TutorialAction action;

	private string actionString;

	[Inspect]
	public TextID label;

	private string labelString;

	[Inspect]
	public int loop;

	[Inspect]
	public bool hideLabel = false;

	[Inspect]
	public bool hideGesture = false;

	public override void Enable()
	{
		base.Enable();

		actionString = action.ToString();

		// A label with no id skips the lookup and leaves the text empty.
		labelString = label.id.ToString() != string.Empty ? LocalizationManager.GetText("Tutorial_Crate", label.id.ToString()) : string.Empty;
	}

	public override bool Play ()
	{
		// Both hide flags act once: Play clears each after use, so a replay only shows the
		// gesture.
		if(hideLabel)
		{
			GesturesScreen.Instance.HideLabel();
			hideLabel = false;
		}

		if(hideGesture)
		{
			GesturesScreen.Instance.HideGesture();
			hideGesture = false;
		}

		GesturesScreen.Instance.ShowGesture(actionString, labelString, loop);	

		return true;
	}
}
