/*
 * Main menu screen that leads into a run. Init resumes physics, re-enables the player camera,
 * hooks StartGame to the video-over event, and opens either the tutorial cue or the HUD with an
 * optional daily reward. It can open the equip view after a short delay and shows a sync-pulse
 * hint until the absorb button is first used. A run starts from the run button or when a video
 * ends; StartGame unhooks itself and closes this screen either way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scaleform;


public class HomeScreen : BSFScreen
{
    /// <summary>
    /// Set by the constructor and cleared in Dispose; the HUD uses it to hide this screen.
    /// </summary>
    private static HomeScreen instance;
    
    /// <summary>
    /// Cleared by DisposeSettingsScreen; Dispose detaches that handler from the prompt's onClose
    /// only if it is still set.
    /// </summary>
    private SettingScreen settingsPrompt = null;
    /// <summary>
    /// Makes showTap fire once per screen instance.
    /// </summary>
    private bool hasShownTap = false;
    
    public HomeScreen()
    {
        instance = this;
    }
    
    public static HomeScreen Instance
    {
        get{return instance;}
    }
    
    public override void Dispose()
    {
        instance = null;
        
        // Unhooking here stops a later video end from calling StartGame on a disposed screen.
        Manager<VideoManager>.Instance.OnVideoOver -= StartGame;
        
        base.Dispose();
        
        if(settingsPrompt!=null)
            settingsPrompt.onClose -= DisposeSettingsScreen;
    }
    
    public override void OnInit(Value _movie, int _instanceId)
    {
        
        base.OnInit(_movie, _instanceId);
        
        TimeManager.ResumePhysic();
        
        if(Player.Instance != null && Player.Instance.cameraBehaviour != null) {
        	Camera c = Player.Instance.cameraBehaviour.GetComponent<Camera>();
        	c.enabled = true;
        }

        // While subscribed, the end of a video starts the run just as the run button does.
        Manager<VideoManager>.Instance.OnVideoOver += StartGame;
        
        if(Manager<GameManager>.Instance.Tutorial) {
            movie.InvokeOneWay("TutorialReady");
        } else {
			UIScreenDefinition.HUD.ShowPrompt();
			if(Manager<RewardManager>.Instance.ShowDailyReward)
                UIScreenDefinition.DAILY_REWARDS.ShowPrompt();
        }
        
        // The flag is read once and then reset to false either way, so the locker opens on this
        // load only.
        if(Manager<GameManager>.Instance.ShowLockerOnLoad) {
            Universe.Instance.StartCoroutine(ShowEquipView());
        }
        Manager<GameManager>.Instance.ShowLockerOnLoad = false;
       
        // PlayerPrefs.GetInt returns 0 for a missing key, so the pulse shows until
        // AbsorbButtonClicked stores 1.
        if(PlayerPrefs.GetInt("ShowSyncPulse") == 0)
            movie.InvokeOneWay("showPulseSync");
            
        AllowOptions(true);
    }
    IEnumerator ShowEquipView() {
    	// The equip view opens through a coroutine after a short wait rather than directly inside
    	// OnInit.
    	yield return new WaitForSeconds(0.05F);
    	UIScreenDefinition.EQUIP.ShowView();
    }
    
    public void DisposeSettingsScreen()
    {
        settingsPrompt = null;
    }
    public void AbsorbButtonClicked()
    {
        UIScreenDefinition.BAND_SEARCH.ShowPrompt();
        AudioManager.Play("MenuForward");
        
        // The pause prompt is closed and play unpaused only when both the pause and HUD screens
        // exist.
        if(PauseScreen.Instance!=null && HudScreen.Instance!=null)
        {
            PauseScreen.Instance.Close();
            Manager<GameManager>.Instance.Pause = false;
        }
        
        if(PlayerPrefs.GetInt("ShowSyncPulse") == 0)
        {
            movie.InvokeOneWay("hidePulseSync");
            PlayerPrefs.SetInt("ShowSyncPulse", 1);
        }
    }
    
    public void MeButtonClicked()
    {        
        AudioManager.Play("MenuForward");
        UIScreenDefinition.ME.ShowView();
        
        AllowOptions(false);
        
        if(PauseScreen.Instance!=null && HudScreen.Instance!=null)
        {
            PauseScreen.Instance.Close();
            Manager<GameManager>.Instance.Pause = false;
        }
    }
    
    public void RunButtonClicked() {
    	
    	// A run can only start while the player is in the spawn state; otherwise the click is
    	// ignored.
    	if(!(Player.Instance.Machine.CurrentState is PlayerSpawnState))
    		return;
    		
    	AllowOptions(false);
        AudioManager.Play("MenuStart");
        BSFManager.Instance.CloseAllView();
    	
    	StartGame();
    	
    	// GameOver+1 == 1 holds only when GameOver is 0, so the first run reports
    	// GameplayTutorial: GameOver 0 gives 1, GameOver 3 gives 4 and reports Play.
    	if(Manager<StatsManager>.Instance.GameOver+1 == 1)
    	{
    		LocalyticsManager.SendScreen("GameplayTutorial");
    	}
    	else
    	{
    		LocalyticsManager.SendScreen("Play");
    	}
    	
    	
    	
    	// The "Play" event goes out with an empty dictionary; the same dictionary is then cleared
    	// and reused for the economy event.
    	Dictionary<string, string> eventArgs = new Dictionary<string, string>();
    	LocalyticsManager.SendEvent("Play", eventArgs);

		eventArgs.Clear();
		// Energy and game-over counts are bucketed by ParseRange before sending, with energy using
		// the configured energy unit and game-over counts using 10.
		eventArgs.Add("Economy-Energy", Manager<RunAnalyticsManager>.Instance.ParseRange((int)Manager<RunAnalyticsManager>.Instance.data.EnergyUnit, (int)Manager<EnergyManager>.Instance.Energy));
		eventArgs.Add("Economy-Gameover", Manager<RunAnalyticsManager>.Instance.ParseRange(10, Manager<StatsManager>.Instance.GameOver));
		LocalyticsManager.SendEvent("Game-Economy", eventArgs);
    }

    /// <summary>
    /// Reached from RunButtonClicked and from the video-over event; unhooking here means the event
    /// cannot start the run a second time.
    /// </summary>
    public void StartGame()
    {   
        if(Manager<GameManager>.Instance.Tutorial)
        {
            UIScreenDefinition.GESTURES.ShowPrompt();
            UIScreenDefinition.FEEDBACK.ShowPrompt();
        }
        MenuCamera.Instance.Run();
        Manager<VideoManager>.Instance.OnVideoOver -= StartGame;
        this.Close();
    }
    
    public void HideScreen()
    {
        movie.Invoke("animOut");
    }

    public void ShowScreen()
    {
        movie.Invoke("animIn");
    }

    public void ShowTapToStart()
    {
        // Only in the tutorial, and only once per screen instance.
        if(!hasShownTap && Manager<GameManager>.Instance.Tutorial)
        {
            hasShownTap = true;
            movie.Invoke("showTap");
        }
    }
    
    public void AllowOptions(bool toggle)
    {
        // Null-safe, because the HUD is not opened in tutorial mode.
        if(HudScreen.Instance != null)
            HudScreen.Instance.optionsAllowed = toggle;
    }
    
}
