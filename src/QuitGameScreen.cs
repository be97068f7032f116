/*
 * Confirmation prompt. OK plays a sound, calls whatever is attached to the static closeYes
 * (PauseScreen attaches OnQuit or OnRestart) and closes. Cancel replays the pause screen's
 * in-animation through PauseScreen.OnCloseOption and closes.
 */
using Scaleform;
using System;
using UnityEngine;

public class QuitGameScreen : BSFScreen
{
	//--------------------------------------------------
	// Attributes
	//--------------------------------------------------

	public static Action closeYes;

	//--------------------------------------------------
	// Overrides
	//--------------------------------------------------
	
	public override void OnInit(Scaleform.Value _movie, int _instanceId)
	{
		base.OnInit(_movie, _instanceId);
	}

	//--------------------------------------------------
	// Methods
	//--------------------------------------------------
	
	public void OkButtonClicked()
	{
		AudioManager.Play("MenuForward");

		if(closeYes != null)
		{
			closeYes();
		}

		Close();
	}

	public void CancelButtonClicked()
	{
		// Requires PauseScreen.Instance to exist.
		PauseScreen.Instance.OnCloseOption();
		Close();
	}
}
