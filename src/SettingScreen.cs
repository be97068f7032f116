/*
 * Options screen. Each toggle sets a volume on the OptionManager to 1 or 0 and plays a click
 * sound. OnClose raises onClose before closing itself, so subscribers run while the screen is
 * still open.
 */
using UnityEngine;
using Scaleform;
using Com.Torrotor.Achievement;
using P31RestKit;

public class SettingScreen : BSFScreen 
{

	public delegate void OnCloseDelegate();
	public event OnCloseDelegate onClose;

	public SettingScreen()
	{
		LocalyticsManager.SendScreen("Options");
	}

	#region event
	
	#endregion
	#region enum
	
	#endregion
	#region delegation
	
	#endregion
	
	#region not controllers
	
	#endregion
	
	#region properties
	
	#endregion
	
	#region abstract methods
	
	#endregion
	#region builtin methods
	#endregion builtin methods
	#region override methods
	
	#endregion
	
	#region public methods
	public virtual void OnClose()
	{
		// onClose is invoked directly, so it needs at least one subscriber before OnClose runs.
		this.onClose();
		this.Close();				
		AudioManager.Play("MenuBack");
	}
	public void OnToggleMusic(bool isOn)
	{
		if (isOn)
		{
			// Volumes are all-or-nothing here; no value between 0 and 1 is ever set.
			Manager<OptionManager>.Instance.MusicVolume = 1;
		}
		else
		{
			Manager<OptionManager>.Instance.MusicVolume = 0;
		}

		AudioManager.Play("MenuForward");
	}
	public void OnToggleSFX(bool isOn)
	{
		if (isOn)
		{
			Manager<OptionManager>.Instance.SFXVolume = 1;
		}
		else
		{
			Manager<OptionManager>.Instance.SFXVolume = 0;
		}
		
		AudioManager.Play("MenuForward");
	}

	#endregion
	
	#region private methods
	
	#endregion
	
	#region coroutine methods
	
	#endregion
	
}
