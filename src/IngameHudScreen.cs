/*
 * In-run HUD for energy, sparks, batteries, distance, power mode, revive and head-start offers,
 * and the sport scoreboard. OnInit resets the start flag, subscribes to manager events and
 * UpdateManager, and pushes starting values; Close removes those subscriptions, while Dispose only
 * clears the instance. Update counts down the start timer and both offers, hiding an offer when
 * its time runs out, and drives the scoreboard through show, update and hide. Offers keep the
 * behaviour passed in so that accepting one can call its Use method.
 */
using UnityEngine;
using Scaleform;

public class IngameHudScreen : BSFScreen, IUpdatable
{
    /// <summary>
    /// Set by the constructor and cleared in Dispose.
    /// </summary>
    private static IngameHudScreen instance = null;
    public static IngameHudScreen Instance
    {
    	get { return instance; }
    }
    
    /// <summary>
    /// Names of ActionScript functions in the HUD movie.
    /// </summary>
    private const string SPARKS = "setSparks";
    private const string ENERGY = "setEnergy";
    private const string BATTERY = "setBatteries";
    private const string DISTANCE = "setDistance";
    private const string USERINFO = "setUserInfo";
    private const string SET_LIFE = "setNumberExtraLife";
    private const string HIGHLIGHT_BATTERY = "highlightBattery";
    private const string SHOW_REVIVE = "showRevive";
    private const string HIDE_REVIVE = "hideRevive";
    private const string UPDATE_REVIVE = "updateReviveTimer";
    private const string UPDATE_SCORE = "UpdateCurrentScoreboard";
    private const string SHOW_SCORE = "ShowScoreboard";
    private const string HIDE_SCORE = "HideScoreboard";

    public IngameHudScreen()
    {
    	instance = this;
    }

    /// <summary>
    /// Static, reset in OnInit, and set to true by Update when the start countdown ends.
    /// </summary>
    public static bool isStart = false;
    private float timer = 3.9f;
    private int currentTime = 3;
    /// <summary>
    /// Last sport score seen, so the goal sound plays only when the score changes.
    /// </summary>
    private int currentScoreTime = 0;
    /// <summary>
    /// The pause prompt returned by ShowPrompt, closed by the second pause click.
    /// </summary>
    private BSFScreen pauseScreen = null;

    /// <summary>
    /// Flipped by each accepted pause click; the Paused setter lets other code overwrite it.
    /// </summary>
    private bool paused = false;
    /// <summary>
    /// Reset to false on each OnInit.
    /// </summary>
    public bool hasRevivedOnce = false;
    private bool reviveShown = false;

    private bool headUpShown = false;
    /// <summary>
    /// Becomes true whenever showHeadStart runs with a movie, whether or not the offer is actually
    /// displayed.
    /// </summary>
    public bool headUpHasBeShown = false;

    /// <summary>
    /// Both timers are decremented every frame, but they only matter while their offer is shown.
    /// </summary>
    private float reviveTimer = 0f;
    private float headUpTimer = 0f;

    private bool scoreboardShown = false;

    /// <summary>
    /// Stored when an offer is shown and used then cleared by UseRevive or UseHeadStart.
    /// </summary>
    private ExtraLifeBooster extraLifeBehaviour = null;
    private HeadStartSkill headStartBehaviour = null;

    /// <summary>
    /// Static count of successful battery power-ups; nothing in this class resets it.
    /// </summary>
    public static int powerModeUsed = 0;

    public bool Paused
    {
    	set
    	{
    		this.paused = value;
    	}
    }

    public override void OnInit(Value movie, int instanceId)
    {   
        base.OnInit(movie, instanceId);
        IngameHudScreen.isStart = false;
        
        Manager<EnergyManager>.Instance.OnChanged += OnEnergyChanged;
        Manager<UserManager>.Instance.OnSparksChanged += OnSparksChanged;
        Manager<UserManager>.Instance.OnBatteriesStateChanged += OnBatteriesStateChanged;
        Manager<UpdateManager>.Instance.Register(this);
        
        // Sparks come from ScoreManager rather than UserManager, distance starts at 0, and the
        // tutorial flag is passed to the movie.
        movie.InvokeOneWay(USERINFO,  Manager<ScoreManager>.Instance.Sparks, 0, Manager<UserManager>.Instance.BatteriesInGame, Manager<GameManager>.Instance.Tutorial);
        UIScreenDefinition.LOADING.HideWaiter();

        // Bypass is true so the power countdown hides even while the power-up timer runs, unless
        // the player is Powered.
        HideCountDownPower(true);

        hasRevivedOnce = false;
    }
    
    public override void Dispose() {
        base.Dispose();
        instance = null;
    }

    /// <summary>
    /// Unsubscribing here rather than in Dispose means the event and update callbacks stop as soon
    /// as the HUD closes.
    /// </summary>
    public override void Close()
    {
        Manager<EnergyManager>.Instance.OnChanged -= OnEnergyChanged;
        Manager<UserManager>.Instance.OnSparksChanged -= OnSparksChanged;
        Manager<UserManager>.Instance.OnBatteriesStateChanged -= OnBatteriesStateChanged;
        Manager<UpdateManager>.Instance.Unregister(this);

        base.Close();
    }

    void OnSparksChanged(object sender, int value)
    {
    	if (movie != null) {
			// Shows the run's sparks from ScoreManager, not the user's total.
			movie.InvokeOneWay(SPARKS,  Manager<ScoreManager>.Instance.Sparks);
		}
    }
    
    void OnEnergyChanged(object sender, float delta)
    {
        if (movie != null) {
			movie.InvokeOneWay(ENERGY,  Manager<EnergyManager>.Instance.Energy);
		}
    }
    void OnBatteriesStateChanged()
    {
        if (movie != null) {
		    UDebug.Log("UserManager.Instance.BatteriesInGame 1 : "+Manager<UserManager>.Instance.BatteriesInGame);
			movie.InvokeOneWay(BATTERY, Manager<UserManager>.Instance.BatteriesInGame);
		}
    }
    
    public void PauseButtonClicked()
    {
        // Ignored while the player is dead. The first click opens the in-game pause prompt and
        // stops the movie countdown, the next unpauses and closes that prompt; paused flips after
        // either branch.
        if(!Player.Instance.Machine.IsInState(typeof(PlayerDeadState)))
        {
            if(!paused)
            {
                pauseScreen = UIScreenDefinition.PAUSE_MENU.ShowPrompt("ingame");
                movie.Invoke("stopCountDown");
            }
            else
            {
                Manager<GameManager>.Instance.Pause = false;
                pauseScreen.Close();
            }
            paused = !paused;
            AudioManager.Play("MenuPause");
        }
    }
    
    public void CountDown()
    {
        movie.Invoke("playCountDown");   
    }
    
    public void ResumeGame()
    {
        Manager<GameManager>.Instance.Pause = false;
    }
    
    public void BatteryButtonClicked()
    {
   		// Ignored while a power-up is running; powerModeUsed counts only when PowerUp succeeds.
   		if (Player.Instance.powerUpTimer > 0f) return;
		if (Player.Instance.PowerUp()) {
			AudioManager.Play("MenuForward");
			powerModeUsed++;
			movie.Invoke("showMessage",  LocalizationManager.GetText("UI_IngameHudScreen", "tloc_power"),  1);
			movie.Invoke("useBattery");	
			// With no batteries left, the head-start flag is cleared and the shared offer panel is
			// hidden, since neither offer can be paid for.
			if(Manager<UserManager>.Instance.BatteriesInGame <= 0) {
				headUpShown = false;
				movie.InvokeOneWay(HIDE_REVIVE);
			}
		}
    }
    
    public void ShowMessage(string _message, int _timer = 1)
    {
        movie.Invoke("showMessage", _message, _timer);
    }
    
    public void HideMessage()
    {
        movie.Invoke("hideMessage");
    }
    
    public void Update()
    {
    	if(!IngameHudScreen.isStart) {
    		if (movie != null) {
		        movie.InvokeOneWay(DISTANCE,  0);
		    }
    		timer -= Time.deltaTime;
    		
    		// The countdown ends, and isStart turns true, on the first frame where the timer is
    		// negative or its whole-second part equals currentTime.
    		if (timer >= 0 && currentTime != (int)(timer)) {
    			currentTime = (int)(timer);
    		} else {
    			IngameHudScreen.isStart = true;
    		}
    	}
    	
    	reviveTimer -= Time.deltaTime;
    	// Once the timer passes below zero the offer is hidden, and its remaining time is sent
    	// every frame while it is shown.
    	if(reviveShown) {
    	    if(reviveTimer < 0) {
    	        reviveShown = false;
    	        movie.InvokeOneWay(HIDE_REVIVE);
    	    }
    	    movie.InvokeOneWay(UPDATE_REVIVE, reviveTimer);
    	}
    	
    	headUpTimer -= Time.deltaTime;
    	if(headUpShown) {
    	    if(headUpTimer < 0) {
    	        headUpShown = false;
    	        // The head-start offer is hidden with the same HIDE_REVIVE call as the revive
    	        // offer.
    	        movie.InvokeOneWay(HIDE_REVIVE);
    	    }

    	    movie.InvokeOneWay("updateHeadStartTimer", headUpTimer);
    	}
    	
    	// The scoreboard shows once when a sport sequence starts; later frames update it and hide
    	// it when the sequence stops, sending 1 for success and 0 for failure, then reset
    	// scoreboardShown so the next sequence shows it again.
    	if(!scoreboardShown && Manager<SportManager>.Instance.Running)
    	{
    	    movie.InvokeOneWay(SHOW_SCORE, Manager<SportManager>.Instance.goal);
            movie.InvokeOneWay("showMessage", LocalizationManager.GetText("UI_IngameHudScreen", "sport_sequence"), 1);
    	    
    	    scoreboardShown = true;
    	}
    	else if(scoreboardShown)
    	{   
    	    // The goal sound plays on any change to a nonzero score: 0 to 1 plays it, a reset to 0
    	    // does not.
    	    if(currentScoreTime != Manager<SportManager>.Instance.GetCurrentScore() && Manager<SportManager>.Instance.GetCurrentScore() != 0)
    	        AudioManager.Play("Sport_goal");
    	    
    	    currentScoreTime = Manager<SportManager>.Instance.GetCurrentScore();
    	    
    	    movie.InvokeOneWay(UPDATE_SCORE, Manager<SportManager>.Instance.GetCurrentScore());
    	        
    	    if(Manager<SportManager>.Instance.Running == false)
    	    {   
    	        movie.InvokeOneWay(HIDE_SCORE, Manager<SportManager>.Instance.IsSuccessful() ? 1:0);
    	        scoreboardShown = false;
    	    }
    	}
    }
    
    public void EndTutorial()
    {
        movie.InvokeOneWay("EndTutorial");
    }
    
    public void UpdateDistance(float distance)
    {
        if (movie != null) {
			movie.InvokeOneWay(DISTANCE,  (int)distance);
		}
    }

    public void UpdatePowerTime(float percent)
    {
        if (movie != null) {
			movie.InvokeOneWay("UpdatePowerTime", percent);
		}
    }
    
    public void showRevive(ExtraLifeBooster _behavior)
    {
        // The revive offer appears only outside the tutorial and only with the Revive ability; it
        // lasts extraLifeTimer plus 3 seconds, so an extraLifeTimer of 5 gives 8 seconds.
        if(movie!=null && !Manager<GameManager>.Instance.Tutorial && Manager<PlayerLevelManager>.Instance.abilities.Has(PlayerAbility.Revive))
        {
            AudioManager.Play("Char_BoostPopup");
            reviveShown = true;
            reviveTimer = Player.Instance.extraLifeTimer + 3f;
            movie.InvokeOneWay(SET_LIFE, Manager<UserManager>.Instance.BatteriesInGame);
            movie.InvokeOneWay(SHOW_REVIVE, reviveTimer);
            
            extraLifeBehaviour = _behavior;
        }
    }

    public void showHeadStart(HeadStartSkill _behavior)
    {
        if(movie != null)
        {
            // Outside the tutorial and with the HeadStart ability, the offer appears for 4
            // seconds; otherwise only headUpHasBeShown is set.
            if(!Manager<GameManager>.Instance.Tutorial && Manager<PlayerLevelManager>.Instance.abilities.Has(PlayerAbility.HeadStart))
            {
                AudioManager.Play("Char_BoostPopup");
                headUpShown = true;
                headUpHasBeShown = true;
                headUpTimer = 4f;

                movie.InvokeOneWay("showHeadStart", headUpTimer);

                headStartBehaviour = _behavior;
            }
            else
            {
                headUpHasBeShown = true;
            }
        }
    }

    public void UseRevive()
    {
        // The stored behaviour is used only when a battery is available; the offer is hidden and
        // reviveShown cleared in either case.
        if(Manager<UserManager>.Instance.BatteriesInGame > 0)
        {
            extraLifeBehaviour.Use();
            extraLifeBehaviour = null;
            
            AudioManager.Play("Char_ExtraLife");
            
            // Zeroing extraLifeTimer ends the revive window after it is used.
            Player.Instance.extraLifeTimer = 0;
        	Manager<StatsManager>.Instance.ExtraLifeUsed();
        }
        HideCountDownPower();
        movie.InvokeOneWay(HIDE_REVIVE);
        reviveShown = false;
    }

    public void UseHeadStart()
    {
        // Returns before anything is hidden, so the offer stays up while a power-up runs.
        if(Player.Instance.powerUpTimer > 0){ return; }
        if(Manager<UserManager>.Instance.BatteriesInGame > 0)
        {
            headStartBehaviour.Use();
            headStartBehaviour = null;
           	Manager<StatsManager>.Instance.HeadStartUsed();
        }
        
        HideCountDownPower();

        headUpShown = false;

        movie.InvokeOneWay(HIDE_REVIVE);
    }

    public void HighlightBattery()
    {
        // The tutorial sets the band battery count to 1 and grants one in-game battery, then shows
        // the power message with a timer of 0.
        Manager<UserManager>.Instance.BatteriesInBand = 1;
        Manager<UserManager>.Instance.BatteriesInGame++;
        HideCountDownPower(true);
        ShowMessage(LocalizationManager.GetText("Tutorial_Crate", "Tuto4_PowerGo"), 0);
        movie.InvokeOneWay(HIGHLIGHT_BATTERY);
    }

    public void TutorialBatteryClicked()
    {
        // Takes back the battery granted in HighlightBattery and pushes the count straight to the
        // movie before moving the tutorial on.
        Manager<UserManager>.Instance.BatteriesInGame--;
        movie.InvokeOneWay(BATTERY, Manager<UserManager>.Instance.BatteriesInGame);
        HideMessage();
        AudioManager.Play("PowerUp", Player.Instance.transform.position);
        TutorialScreen.Instance.Skip();
        TutorialScreen.Instance.Hide(false);
        
    }
    public void ShowCountDownPower()
    {
		if (movie != null) {
			movie.InvokeOneWay("ShowCountDownPower");
		}

    }

    public void HideCountDownPower(bool bypassVerification = false)
    {
        // Never hides while the player is Powered; while the power-up timer runs it hides only
        // with bypass. Example: timer 2 and bypass false returns early, bypass true hides it.
        if(Player.Instance.Powered || (Player.Instance.powerUpTimer > 0f && !bypassVerification))
        {
            return;
        }
        if (movie != null) {
            movie.InvokeOneWay("HideCountDownPower", Manager<UserManager>.Instance.BatteriesInGame);
        }
    }

    public void HideDisplay()
    {
        movie.Invoke("hideDisplay");
    }
    
    public void ShowDisplay()
    {
        movie.Invoke("showDisplay");
    }
    
    public void Countdown(int value) {
		AudioItem ai = AudioManager.GetAudioItem("MenuPauseResume");

		ai.subItems[0].volume = 2f;
		// The pitch rises as value falls: 3 gives a shift of 2, 1 gives 4; the first sub item's
		// volume is set to 2 before playing.
		ai.subItems[0].pitchShift = (5 - value);
		AudioManager.Play(ai);

		UDebug.Log("Countdown: " + value);
	}

}
