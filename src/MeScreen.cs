/*
 * Profile screen. On init it logs the screen to Localytics, sends the user's sparks, best score
 * and a fixed 0 to the movie, records itself as the static Instance and allows options on the HUD.
 * Its buttons open character selection, the equip view, the stats prompt or return home, each with
 * a menu sound. HideScreen and ShowScreen play the movie's out and in animations; OptionsScreen
 * calls ShowScreen when it closes over this screen. Dispose clears Instance.
 */
using UnityEngine;

public class MeScreen : BSFScreen
{
	//--------------------------------------------------
	// Attributes
	//--------------------------------------------------
	
	// singleton instance
	static MeScreen instance;

	//--------------------------------------------------
	// Constructor / destructor
	//--------------------------------------------------

	public MeScreen()
	{
	}

	//--------------------------------------------------
	// Overrides
	//--------------------------------------------------
	
	public override void OnInit(Scaleform.Value _movie, int _instanceId)
	{
		//Localytics
		LocalyticsManager.SendScreen("Me");

		base.OnInit(_movie, _instanceId);
		movie.InvokeOneWay("setUserInfo", new object[]{ Manager<UserManager>.Instance.Sparks, Manager<StatsManager>.Instance.BestScore.ToString(), 0});
		// Instance is only set once the movie is initialized and values are sent, so callers of
		// ShowScreen get a screen with a movie.
		instance = this;

		AllowOptions(true);
	}

	public override void Dispose()
	{
		// Clearing the static reference lets other screens tell that this one is gone.
		instance = null;
		base.Dispose();
	}

	//--------------------------------------------------
	// Methods
	//--------------------------------------------------

	public static MeScreen Instance
	{
		get
		{
			return instance;
		}
	}
	
	public void HideScreen()
	{
		movie.Invoke("animOut");
	}
	
	public void ShowScreen()
	{
		movie.Invoke("animIn");
	}
	
	public void CharacterButtonClicked()
	{
		UIScreenDefinition.CHARACTER_SELECTION.ShowView();
		AudioManager.Play("MenuForward");
	}

	public void StoreButtonClicked()
	{
		UIScreenDefinition.EQUIP.ShowView();
		AudioManager.Play("MenuForward");
	}

	public void StatsButtonClicked()
	{
		// Stats opens as a prompt, with "HOME" passed along, rather than replacing this view.
		UIScreenDefinition.STATS.ShowPrompt("HOME");
		AudioManager.Play("MenuForward");
	}

	//Back button on me screen
	public void BackButtonClicked()
	{
		AudioManager.Play("MenuBack");
		UIScreenDefinition.HOME.ShowView();
		AudioManager.Play("BackForward");
	}
	
	public string ConvertInventoryToString(ItemData _prefabData)
	{
		return string.Empty;
	}

	public void AllowOptions(bool toggle)
	{
		// Requires HudScreen.Instance to exist when this runs.
		HudScreen.Instance.optionsAllowed = toggle;
	}
}
