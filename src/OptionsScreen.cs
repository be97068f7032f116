/*
 * Options screen that maps sliders and toggles to OptionManager's SFX volume, music volume and
 * control sensitivity. Stored values become 0–100 slider positions on init and slider callbacks
 * convert them back. How-to-play, privacy and user-agreement prompts each attach CloseHowTo to
 * OnCloseEvent. Dispose logs the chosen settings to Localytics, then shows again the first of the
 * equip, home or me screens that still exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionsScreen : BSFScreen
{
	//--------------------------------------------------
	// Constructor / destructor
	//--------------------------------------------------

	public OptionsScreen()
	{
		//Localytics
		LocalyticsManager.SendScreen("Options");
	}

	//--------------------------------------------------
	// Overrides
	//--------------------------------------------------

	public override void OnInit(Scaleform.Value _movie, int _instanceId)
	{
		base.OnInit(_movie, _instanceId);
		// Volumes scale 0–1 to 0–100; sensitivity maps 0.5 to 100 and 2 to 0, e.g. 1.25 gives
		// (0.75 / 1.5) * 100 = 50, then 100 - 50 = 50.
		movie.InvokeOneWay("setDefaultValues", new object[] {(int)(Manager<OptionManager>.Instance.SFXVolume * 100), (int)(Manager<OptionManager>.Instance.MusicVolume * 100), (100 - (int)(((Manager<OptionManager>.Instance.ControlSensitivity - 0.5f)/1.5f) * 100))});
	}

	public override void Dispose()
	{
		//Localytics
		float value = (100 - (((Manager<OptionManager>.Instance.ControlSensitivity - 0.5f)/1.5f) * 100));
		// The value is not truncated here, so 79.5 counts as "80-100"; 45 falls in "30-59".
		string Sensitivity = value > 79 ? "80-100" : value > 59 ? "60-79" : value > 29 ? "30-59" : "0-29";

		Dictionary<string, string> values = new Dictionary<string, string>();
		// Only an exact 0 reports "Off"; any other volume reports "On".
		values.Add("music", (Manager<OptionManager>.Instance.MusicVolume == 0 ? "Off" : "On"));
		values.Add("Effects", (Manager<OptionManager>.Instance.SFXVolume == 0 ? "Off" : "On"));
		values.Add("BandSound", (BandSearchScreen.mute ? "Off" : "On"));
		values.Add("Sensitivity", Sensitivity);
		LocalyticsManager.SendEvent("Options", values);

		// The screen is disposed before the underlying screen is shown again, checking equip, then
		// home, then me.
		base.Dispose();
		if ( EquipScreen.Instance != null)
		{
			EquipScreen.Instance.ShowScreen();	
		}
		else if (HomeScreen.Instance != null)
		{
			HomeScreen.Instance.ShowScreen();
		}
		else if (MeScreen.Instance != null)
		{
			MeScreen.Instance.ShowScreen();
		}
	}

	//--------------------------------------------------
	// Methods
	//--------------------------------------------------

	public void AllowOptions(bool toggle)
	{
		// Requires HudScreen.Instance to exist.
		HudScreen.Instance.optionsAllowed = toggle;
	}

	private void CloseHowTo()
	{
		// Removes itself first so each subscription replays the movie's playIn only once.
		OnCloseEvent -= CloseHowTo;
		movie.Invoke("playIn");
	}

	public void HowToPlay()
	{
		UIScreenDefinition.HOW_TO_PLAY.ShowPrompt();
		AudioManager.Play("MenuForward");
		OnCloseEvent += CloseHowTo;
	}
	
	/// <summary>
	/// Inverse of the init mapping: 50 gives (50 / 100) * 1.5 + 0.5 = 1.25.
	/// </summary>
	public void MouseSensitivityPercentTracking(int percent)
	{
		// 100 -> 0.5f
		// 0 -> 2f

		Manager<OptionManager>.Instance.ControlSensitivity = ((100 - percent) / 100f) * 1.5f + 0.5f;
	}

	public void MusicPercentTracking(int percent)
	{
		// Example: 40 becomes 0.4.
		Manager<OptionManager>.Instance.MusicVolume = percent / 100f;
	}

	public void OnToggleMusic(bool isOn)
	{
		
		// The toggle sets full or zero volume, discarding any slider position.
		if(isOn)
		{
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
		
		if(isOn)
		{
			Manager<OptionManager>.Instance.SFXVolume = 1;
		}
		else
		{
			Manager<OptionManager>.Instance.SFXVolume = 0;
		}
		AudioManager.Play("MenuForward");
		
	}

	public void Privacy()
	{
		UIScreenDefinition.SHORT_PRIVACY.ShowPrompt(LocalizationManager.GetText("UI_PrivacyScreen", "privacyTitle"), LocalizationManager.GetText("UI_PrivacyScreen", "privacyContent"));
		// Reuses CloseHowTo so the movie replays playIn the same way as after how-to-play.
		OnCloseEvent += CloseHowTo;
	}

	public void SFXPercentTracking(int percent)
	{
		Manager<OptionManager>.Instance.SFXVolume = percent / 100f;
	}

	public void UserAgreement()
	{
		UIScreenDefinition.PRIVACY.ShowPrompt(LocalizationManager.GetText("UI_PrivacyScreen", "userAgreementTitle"), LocalizationManager.GetText("UI_PrivacyScreen", "userAgreementContent"));
		UDebug.Log("UserAgreement");
		OnCloseEvent += CloseHowTo;
	}
}
