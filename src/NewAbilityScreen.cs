/*
 * Prompt announcing a newly unlocked ability or booster. GetTrad takes the name, remembers it and
 * sends the matching localized title, subtitle, description and confirm label to the movie.
 * OkButtonClicked then continues the level-up sequence on the score screen, unless the name was
 * "Shoot", and closes. Instance is set in the constructor and cleared on Dispose; RewardScreen
 * checks it for null to hold its timer while this prompt is open.
 */
using UnityEngine;

public class NewAbilityScreen : BSFScreen
{
	//--------------------------------------------------
	// Attributes
	//--------------------------------------------------
	
	// singleton instance
	static NewAbilityScreen instance;
	/// <summary>
	/// Name from the last GetTrad call; OkButtonClicked branches on it.
	/// </summary>
	private string ability = string.Empty;
	
	//--------------------------------------------------
	// Constructor / destructor
	//--------------------------------------------------
	
	public NewAbilityScreen()
	{
		// Set in the constructor, so Instance is available before OnInit runs.
		instance = this;
	}
	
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
	
	public static NewAbilityScreen Instance
	{
		get
		{
			return instance;
		}
	}
	
	public override void Dispose()
	{
		instance = null;
		base.Dispose();
	}

	public void GetTrad(string _name)
	{
		string title = string.Empty;
		string subTitle = string.Empty;
		string text = string.Empty;
		string validateText = string.Empty;
		ability = _name;

		// A name not listed here leaves title, subtitle and text as empty strings, while the
		// confirm label is still looked up and sent.
		switch (_name)
		{
		case "Dash" :
			title = LocalizationManager.GetText("UI_NewAbility", "new_ability");
			subTitle = LocalizationManager.GetText("UI_NewAbility", "dash");
			text = LocalizationManager.GetText("UI_NewAbility", "dash_description");
			break;
		case "Hop" :
			title = LocalizationManager.GetText("UI_NewAbility", "new_ability");
			subTitle = LocalizationManager.GetText("UI_NewAbility", "double_jump");
			text = LocalizationManager.GetText("UI_NewAbility", "double_jump_description");
			break;
		case "Slam" :
			title = LocalizationManager.GetText("UI_NewAbility", "new_ability");
			subTitle = LocalizationManager.GetText("UI_NewAbility", "ground_slam");
			text = LocalizationManager.GetText("UI_NewAbility", "ground_slam_description");
			break;
		case "HeadStart" :
			// HeadStart and Revive use the "new_booster" title; the other cases use "new_ability".
			title = LocalizationManager.GetText("UI_NewAbility", "new_booster");
			subTitle = LocalizationManager.GetText("UI_NewAbility", "head_start");
			text = LocalizationManager.GetText("UI_NewAbility", "head_start_description");
			break;
		case "Revive" :
			title = LocalizationManager.GetText("UI_NewAbility", "new_booster");
			subTitle = LocalizationManager.GetText("UI_NewAbility", "revive");
			text = LocalizationManager.GetText("UI_NewAbility", "revive_description");
			break;
		case "Shoot" :
			title = LocalizationManager.GetText("UI_NewAbility", "new_ability");
			subTitle = LocalizationManager.GetText("UI_NewAbility", "shoot");
			text = LocalizationManager.GetText("UI_NewAbility", "shoot_description");
			break;
		}

		validateText = LocalizationManager.GetText("UI_NewAbility", "tloc_levelup");
		movie.Invoke("localize", new object[]{ title, subTitle, text, validateText});
	}

	public void OkButtonClicked()
	{
		// "Shoot" skips the rest of the level-up sequence and the sound, and only closes.
		if (ability != "Shoot")
		{
			// Reads PlayerLevelUpScreen.Instance, so that screen must still exist; pending band
			// levels take priority over the max-level and experience steps.
			if (PlayerLevelUpScreen.Instance.addedBandLevel > 0)
			{
				UIScreenDefinition.BAND_LEVELUP.ShowPrompt();
			}
			else if (Manager<PlayerLevelManager>.Instance.PlayerLevel == 25)
			{
				// At level 25 the score screen button is shown instead of the experience
				// animation, matching PlayerLevelUpScreen.
				ScoreScreen.Instance.ShowButton();
			}
			else
			{
				ScoreManager.AddExperienceAnimation();
			}

			AudioManager.Play("MenuForward");
		}

		Close();
	}
}
