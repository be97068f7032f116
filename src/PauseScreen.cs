/*
 * In-run pause menu. On init it plays a sound, stores itself as Instance, sends option values to
 * the movie as slider positions and sets GameManager.Pause. Option controls write OptionManager
 * the same way OptionsScreen does, and Dispose clears Instance and logs the same "Options"
 * Localytics event. Quit and Restart both open the QUIT_GAME prompt with a different title,
 * attaching OnQuit or OnRestart to the static QuitGameScreen.closeYes and CleanUp to OnCloseEvent.
 * Quit stops the run, resets the Preloader and goes home once it reports loaded; Restart resets it
 * with true and, once loaded, respawns the player and starts a new run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PauseScreen : BSFScreen
{
	//--------------------------------------------------
	// Attributes
	//--------------------------------------------------
	
	// singleton instance
	static PauseScreen instance;

	//--------------------------------------------------
	// Constructor / destructor
	//--------------------------------------------------
	
	public PauseScreen()
	{
	}

	//--------------------------------------------------
	// Overrides
	//--------------------------------------------------
	
	public override void OnInit(Scaleform.Value movie, int instanceId)
	{
		// The parameters share names with the fields, so the movie used below is the parameter,
		// the same value handed to base.OnInit.
		base.OnInit(movie, instanceId);
		AudioManager.Play("Menu_Info");

		instance = this;
		movie.InvokeOneWay("setDefaultValues", new object[] {(int)(Manager<OptionManager>.Instance.SFXVolume * 100), (int)(Manager<OptionManager>.Instance.MusicVolume * 100), (100 - (int)(((Manager<OptionManager>.Instance.ControlSensitivity - 0.5f)/1.5f) * 100))});
		// The game stays paused until OnClose or WaitForPlayer clears this flag.
		Manager<GameManager>.Instance.Pause = true;
	}

	public override void Dispose()
	{
		// Cleared first so Instance is null during the rest of disposal.
		instance = null;
		//Localytics
		float value = (100 - (((Manager<OptionManager>.Instance.ControlSensitivity - 0.5f)/1.5f) * 100));
		string Sensitivity = value > 79 ? "80-100" : value > 59 ? "60-79" : value > 29 ? "30-59" : "0-29";

		Dictionary<string, string> values = new Dictionary<string, string>();
		values.Add("music", (Manager<OptionManager>.Instance.MusicVolume == 0 ? "Off" : "On"));
		values.Add("Effects", (Manager<OptionManager>.Instance.SFXVolume == 0 ? "Off" : "On"));
		values.Add("BandSound", (BandSearchScreen.mute ? "Off" : "On"));
		values.Add("Sensitivity", Sensitivity);
		LocalyticsManager.SendEvent("Options", values);

		base.Dispose();
	}

	//--------------------------------------------------
	// Methods
	//--------------------------------------------------
	
	static public PauseScreen Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Unpauses before closing; Reseted also ends here after a quit.
	/// </summary>
	public void OnClose()
	{
		Manager<GameManager>.Instance.Pause = false;
		Close();
	}

	public void OnToggleMusic(bool isOn)
	{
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

	public void SFXPercentTracking(int percent)
	{
		Manager<OptionManager>.Instance.SFXVolume = percent / 100f;
	}

	public void MusicPercentTracking(int percent)
	{
		Manager<OptionManager>.Instance.MusicVolume = percent / 100f;
	}

	//Thanh trượt doit aller de 0 à 100 au pourcent
	//et doit renvoyer un nombre entre 0.5 et 2
	public void MouseSensitivityPercentTracking(int percent)
	{
		// 100 -> 0.5f
		// 0 -> 2f

		Manager<OptionManager>.Instance.ControlSensitivity = ((100 - percent) / 100f) * 1.5f + 0.5f;
	}

	public void QuitButtonClicked()
	{
		AudioManager.Play("MenuBack");
		string title = LocalizationManager.GetText("UI_QuitGameScreen", "quit");
		UIScreenDefinition.QUIT_GAME.ShowPrompt(title);
		OnCloseEvent += CleanUp;
		// closeYes is static, so the handler stays attached until CleanUp removes it.
		QuitGameScreen.closeYes += OnQuit;
	}

	public void OnQuit()
	{
		movie.Invoke("closePause");

		// The loading waiter stays up while the Preloader resets.
		UIScreenDefinition.LOADING.ShowWaiter();

		// Stop the run
		GameManager.StopRun();

		//Reset the preloader
		Preloader.OnLoaded += Reseted;
		// Reseted is attached before Reset so it is in place even if Reset raises OnLoaded at
		// once; Reset takes no argument here, unlike Reset(true) in OnRestart.
		Manager<Preloader>.Instance.Reset();

		//Reset the pause button on the ingameHud
		IngameHudScreen.Instance.Paused = false;
		// The in-game HUD is closed and the regular HUD prompt shown in its place.
		IngameHudScreen.Instance.Close();
		UIScreenDefinition.HUD.ShowPrompt();
	}
	
	public void ResumeButtonClicked()
	{
		// Resuming hands over to the in-game HUD's CountDown and closes this screen.
		IngameHudScreen.Instance.Paused = false;
		IngameHudScreen.Instance.CountDown();
		Close();
	}

	public void OptionsButtonClicked()
	{
		UIScreenDefinition.OPTIONS.ShowPrompt("fromPause");
		AudioManager.Play("MenuForward");
		// OnCloseOption replays this screen's in-animation and detaches itself.
		OnCloseEvent += OnCloseOption;
	}

	public void OnCloseOption()
	{
		// QuitGameScreen.CancelButtonClicked also calls this to replay the in-animation.
		OnCloseEvent -= OnCloseOption;
		movie.Invoke("startInAnimation");
	}

	public void CleanUp()
	{
		// Both closeYes handlers are removed whichever one was added; in C# removing a handler
		// that is not attached does nothing.
		QuitGameScreen.closeYes -= OnRestart;
		OnCloseEvent -= CleanUp;
		QuitGameScreen.closeYes -= OnQuit;
	}

	public void RestartButtonClicked()
	{
		string title = LocalizationManager.GetText("UI_QuitGameScreen", "restart");
		UIScreenDefinition.QUIT_GAME.ShowPrompt(title);
		OnCloseEvent += CleanUp;
		QuitGameScreen.closeYes += OnRestart;
		AudioManager.Play("MenuForward");
	}

	public void OnRestart()
	{
		movie.Invoke("closePause");
		GameManager.StopRun();
		Preloader.OnLoaded += Restarted;
		Manager<Preloader>.Instance.Reset(true);

		UIScreenDefinition.LOADING.ShowWaiter();
	}

	void Restarted()
	{
		// Detaches first so later loads do not restart the run again.
		Preloader.OnLoaded -= Restarted;

		BSFManager.Instance.CloseAllView();
		Universe.Instance.StartCoroutine(WaitForPlayer());
	}

	IEnumerator WaitForPlayer()
	{
		if (Player.Instance == null || Player.Instance.Machine == null)
		{
			yield return null;
		}

		// Respawns the player, unpauses, starts the run and shows the in-game HUD, plus the
		// gestures prompt during the tutorial.
		Player.Instance.Machine.SwitchState(new PlayerRespawnState(Player.Instance.Machine, Player.Instance));
		Manager<GameManager>.Instance.Pause = false;
		GameManager.StartRun();
		UIScreenDefinition.INGAME_HUD.ShowPrompt();
		if(Manager<GameManager>.Instance.Tutorial)
			UIScreenDefinition.GESTURES.ShowPrompt();
	}

	void Reseted()
	{
		// Shows HOME, detaches this handler, then OnClose unpauses and closes the pause screen.
		UIScreenDefinition.HOME.ShowView();

		Preloader.OnLoaded -= Reseted;
		OnClose();
	}
}
