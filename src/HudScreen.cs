/*
 * Menu HUD that shows energy, best distance, sparks and batteries. OnInit subscribes to the
 * energy, sparks and battery events and to UpdateManager, then pushes the starting values; Dispose
 * removes all four. Each handler rereads the current value from its manager instead of using the
 * event argument. The options and battery buttons are gated by optionsAllowed, which the home and
 * equip screens toggle.
 */
using UnityEngine;
using Scaleform;

public class HudScreen : BSFScreen, IUpdatable
{
    /// <summary>
    /// Set by the constructor and cleared in Dispose; other screens check it for null before using
    /// the HUD.
    /// </summary>
    private static HudScreen instance = null;
    public static HudScreen Instance
    {
    	get { return instance; }
    }


    public HudScreen()
    {
    	instance = this;
    }

    /// <summary>
    /// Static and reset in OnInit; Update flips it to true once the start timer runs out.
    /// </summary>
    public static bool isStart = false;
    /// <summary>
    /// Seconds counted down by Update; at 60 frames per second, 3.9 seconds lasts about 234 frames.
    /// </summary>
    private float timer = 3.9f;
    private int currentTime = 3;
    
    /// <summary>
    /// Set through AllowOptions on the home and equip screens; when false, the options and battery
    /// buttons do nothing.
    /// </summary>
    public bool optionsAllowed = true;

    public override void OnInit(Value movie, int instanceId)
    {   
        base.OnInit(movie, instanceId);
        HudScreen.isStart = false;
        
        Manager<EnergyManager>.Instance.OnChanged += OnEnergyChanged;
        Manager<UserManager>.Instance.OnSparksChanged += OnSparksChanged;
        Manager<UserManager>.Instance.OnBatteriesStateChanged += OnBatteryChanged;
        Manager<UpdateManager>.Instance.Register(this);
        
        movie.InvokeOneWay("setUserInfo", Manager<EnergyManager>.Instance.Energy, Manager<StatsManager>.Instance.BestDistance.ToString(), Manager<UserManager>.Instance.Sparks, Manager<UserManager>.Instance.BatteriesInGame);
        
        // PlayerPrefs.GetInt returns 0 for a missing key, so the pulse shows until
        // BatteryButtonClicked stores 1.
        if(PlayerPrefs.GetInt("ShowBatteryPulse") == 0)
            movie.InvokeOneWay("showPulseBattery");
    }

    public override void Dispose()
    {
        base.Dispose();

        instance = null;

        Manager<EnergyManager>.Instance.OnChanged -= OnEnergyChanged;
        Manager<UserManager>.Instance.OnSparksChanged -= OnSparksChanged;
        Manager<UserManager>.Instance.OnBatteriesStateChanged -= OnBatteryChanged;
        Manager<UpdateManager>.Instance.Unregister(this);
    }

    /// <summary>
    /// The value argument is ignored; the movie gets the current Sparks total.
    /// </summary>
    void OnSparksChanged(object sender, int value)
    {
    	if (movie != null) {
			movie.InvokeOneWay("setSparks",  Manager<UserManager>.Instance.Sparks);
		}
    }
    
    void OnEnergyChanged(object sender, float delta)
    {
        if (movie != null) {
			movie.InvokeOneWay("updateEnergy",  Manager<EnergyManager>.Instance.Energy);
		}
    }
    void OnBatteryChanged()
    {
        if (movie != null) {
			movie.InvokeOneWay("setBattery", Manager<UserManager>.Instance.BatteriesInGame);
		}
    }
    
    public void OptionsButtonClicked()
    {
        if(optionsAllowed)
        {
            // Only the first existing screen in the order equip, home, me is hidden behind the
            // options prompt.
            UIScreenDefinition.OPTIONS.ShowPrompt();
            
            if(EquipScreen.Instance!=null)
                EquipScreen.Instance.HideScreen();
            else if(HomeScreen.Instance!=null)
                HomeScreen.Instance.HideScreen();
                else if(MeScreen.Instance!=null)
                    MeScreen.Instance.HideScreen();
                
            AudioManager.Play("MenuForward");
        }
    }
    
    public void BatteryButtonClicked()
    {
        UDebug.Log("Allowed?: "+optionsAllowed);
    
        if(optionsAllowed)
        {
            UIScreenDefinition.BUY_BATTERY.ShowPrompt();
            AudioManager.Play("MenuForward");
            
            // The first battery click ends the pulse for good by storing 1 in PlayerPrefs.
            if(PlayerPrefs.GetInt("ShowBatteryPulse") == 0)
            {
                movie.InvokeOneWay("hidePulseBattery");
                PlayerPrefs.SetInt("ShowBatteryPulse", 1);
            }
        }
    }
    
    public void ShowSetting()  {
		movie.Invoke("showSetting");
	}
    
    public void Update()
    {
    	// Until the timer runs out, distance is forced to 0 each frame; example: timer 3.9 becomes
    	// 2.9 after one second and currentTime 2, and once it drops below 0 isStart turns true and
    	// Update stops doing anything.
    	if(!HudScreen.isStart) {
    		if (movie != null) {
		        movie.InvokeOneWay("updateDistance",  0);
		    }
    		timer -= Time.deltaTime;
    		
    		if (timer >= 0) {
    			currentTime = (int)(timer);
    		} else {
    			HudScreen.isStart = true;
    		}
    	}
    }
    
    public void UpdateSparks()
    {
        if (movie != null) {
			movie.InvokeOneWay("setSparks",  Manager<UserManager>.Instance.Sparks);
		}
    }
    
    public void OnSparkClick()
    {

    }
    
    public void UpdateDistance(float distance)
    {
        if (movie != null) {
			// Passes the float distance unchanged, whereas the in-game HUD casts it to an int.
			movie.InvokeOneWay("updateDistance",  distance);
		}
    }

}
