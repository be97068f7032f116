/*
 * Runs the band sync that follows picking a band, from taking in its energy to opening the unlock
 * screen. OnAbsorb, or SetName on an auto-connect to the last device, stores the energy and cell
 * value and asks the band to erase its activity. ScanComplete then levels the band up if it holds
 * fewer batteries than the user owns. Complete, reached directly or through DidLevelUpBand, ends
 * the sync, sets the energy overload flag, opens the unlock view and awards the sync. The static
 * energy, cellFullValue, firstSync and ignoreError carry state between these asynchronous
 * callbacks.
 */
using System;
using UnityEngine;
using Scaleform;

public class BandSelectedScreen : BSFScreen, IUpdatable 
{
    private static BandSelectedScreen instance;
    public static BandSelectedScreen Instance { get { return instance; } }

    /// <summary>
    /// Static, so the value set by Absord outlives this instance; Complete reads it after the band
    /// callbacks return.
    /// </summary>
    public static int energy { get; set; }

    private TouchScreenKeyboard keyboard;
    private string currentName = string.Empty;
    private string currentNamePlayerPref = string.Empty;

    /// <summary>
    /// 1 when the reward manager reports no earlier sync, otherwise 0; passed to the unlock view as
    /// its first-unlock flag.
    /// </summary>
    private int firstSync = 0;

    public override void OnInit(Value _movie, int _instanceId)
    {
		// Closes the HUD before this screen registers itself and its callbacks.
		if(HudScreen.Instance != null)
			HudScreen.Instance.Close();

        instance = this;
        base.OnInit(_movie, _instanceId);
        
        // Registers for per-frame Update calls, which poll the keyboard; Dispose unregisters.
        Manager<UpdateManager>.Instance.Register(this);
        
        // Band errors come to Error only until another screen, such as BandUpdate, sets its own
        // error callback.
        ZenvivelBTClientManager.Instance.SetErrorCallback(Error);
        Manager<EnergyManager>.Instance.OnChanged += OnEnergyChanged;
    }

    public override void Dispose()
    {   
		Manager<UpdateManager>.Instance.Unregister(this);
		
        Manager<EnergyManager>.Instance.OnChanged -= OnEnergyChanged;
        instance = null;
        base.Dispose();
    }

    /// <summary>
    /// Cell capacity that goes with energy; forwarded unchanged to the unlock view.
    /// </summary>
    private int cellFullValue;

    void Absord(int _energy, int _cellFullValue)
    {
        // Zero or negative energy returns before storing anything, so the erase, level-up and
        // award sequence never starts.
        if (_energy <= 0)
            return;

        energy = _energy;
        cellFullValue = _cellFullValue;

        SyncBand();
    }

    public void OnAbsorb(int _energy, int _cellFullValue)
    {
        Absord(_energy, _cellFullValue);

        AudioManager.Play("MenuForward");
    }

	public void OnBack()
	{
        // Both branches disconnect the band and close; they differ only in which screen is shown
        // next.
        if (Manager<GameManager>.Instance.Tutorial == false)
        {
            ZenvivelBTClientManager.Instance.DisconnectFromDevice();

            UIScreenDefinition.HUD.ShowPrompt();
            UIScreenDefinition.HOME.ShowView();
            Close();
        }
        else
        {
            ZenvivelBTClientManager.Instance.DisconnectFromDevice();

            TutorialScreen.Instance.Hide(false);
            Close();
        }

        AudioManager.Play("MenuBack");
	}

	public void OnToy()
	{
	    ZenvivelBTClientManager.Instance.DisconnectFromDevice();
        Close();
	}

    public void OnEdit()
    {
        // Opens with empty text; Update polls the keyboard rather than waiting on it.
        keyboard = TouchScreenKeyboard.Open(string.Empty);
    }

    public void Update()
    {
        if(keyboard != null)
        {
            // Pushes the text to the movie only when it changed since the last frame.
            if(currentName != keyboard.text)
            {
                currentName = keyboard.text;
                movie.InvokeOneWay("changeName", currentName);
            }
            if(keyboard.done)
            {
                // Key is "Device" plus the name passed to SetName; for example, SetName("A")
                // stores the typed name under "DeviceA".
                PlayerPrefs.SetString("Device" + currentNamePlayerPref, currentName);
            }
        }
    }

    public void Error(ZenvivelBTData.ErrorType errorType)
    {
		// Complete sets ignoreError when a firmware update is pending outside the tutorial, after
		// which this method does nothing.
		if(!ignoreError)
		{
            Debug.LogError("BandSelectedScreen - ERROR : " + errorType.ToString());
	
			// Only a disconnection opens the error prompt and closes; the other cases only set the
			// message the error screen will use.
			if(errorType == ZenvivelBTData.ErrorType.DEVICE_WAS_DISCONNECTED)
            {
                BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.DEVICE_DISCONNECTED;
                UIScreenDefinition.BAND_ERROR.ShowPrompt();

                Close();
            }
            else if(errorType == ZenvivelBTData.ErrorType.ERROR_FROM_BAND)
            {
                BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.ERROR_FROM_BAND;
            }
            else if(errorType == ZenvivelBTData.ErrorType.FAIL_TO_CONNECT)
            {
                BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.FAILED_TO_CONNECT;
            }
            else if(errorType == ZenvivelBTData.ErrorType.MANAGER_STOPPED)
            {
                BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.BLUETOOTH_ERROR;
            }
            else if(errorType == ZenvivelBTData.ErrorType.BAD_MANAGER_STATE)
            {
                BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.BLUETOOTH_ERROR;
            }
            else
            {
                BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.UNEXPECTED_ERROR;
            }
		}
    }

    public void SetName(string _name)
    {
        // Stores the device key used for saving the edited name.
        currentNamePlayerPref = _name;
        // On an auto-connect to the same device as last time, replays the last retrieved energy
        // and cell value, starting the sync without OnAbsorb and its sound.
        if (BandSearchScreen.autoconnect && BandSearchScreen.had_autoconnect)
        {
            if (currentNamePlayerPref.Equals(BandSearchScreen.lastConnectedDevice))
            {
                Absord(BandResultLargeScreen.lastEnergyRetrieved, BandResultLargeScreen.lastCellFullRetrieved);
            }
        }
    }

    private bool ignoreError;

    public void ScanComplete()
    {
        Debug.Log("Updating Band Level = "+ZenvivelBTClientManager.Instance.ConnectedBandLevel()+"<"+Manager<UserManager>.Instance.BatteriesInBand);
        // For example, band level 2 and 3 batteries owned sends a level-up to 3 and waits for
        // DidLevelUpBand; level 3 goes straight to Complete.
        if (ZenvivelBTClientManager.Instance.ConnectedBandLevel() < Manager<UserManager>.Instance.BatteriesInBand)
        {
            // The callback is set before the request so the reply reaches DidLevelUpBand.
            ZenvivelBTClientManager.Instance.SetDidIncreaseBatteryCallback(DidLevelUpBand);
            ZenvivelBTClientManager.Instance.SendLevelUpBand(Manager<UserManager>.Instance.BatteriesInBand);
        }
        else
        {
            Complete();
        }
    }

    public void DidLevelUpBand()
    {
        Complete();
    }

    private void Complete()
    {
        // The band is told the sync is over unless a firmware update is pending outside the
        // tutorial; then errors are silenced instead.
        if (ZenvivelBTClientManager.Instance.NeedsUpdate == false || Manager<GameManager>.Instance.Tutorial == true)
        {
            if (Manager<GameManager>.Instance.Tutorial)
            {
                TutorialScreen.firstScanDone = true;

                TutorialScreen.Instance.ChangeHighlight(true);
                TutorialScreen.Instance.ChangeText("Tutorial_Crate", "Tuto3_End");
            }

            ZenvivelBTClientManager.Instance.SendSyncCompleted();
        }
        else
        {
            ignoreError = true;
        }

        firstSync = Manager<RewardManager>.Instance.alreadySynced == false ? 1 : 0;

        // For example, energy 90 plus a band reward of 20 against a max of 100 gives 110, so
        // overloaded becomes true.
        if (Manager<EnergyManager>.Instance.Energy + Manager<RewardManager>.Instance.bandReward.energy > Manager<EnergyManager>.Instance.maxEnergy)
            Manager<EnergyManager>.Instance.overloaded = true;
        else
            Manager<EnergyManager>.Instance.overloaded = false;

        // Closes this screen; the stats and award calls below still run. Stats get energy times
        // the multiplier, truncated to int.
        OnEnergyFinishLoad(energy, cellFullValue);
        Manager<StatsManager>.Instance.ScanEnergy((int)(energy * Manager<RewardManager>.Instance.EnergyMultiplier), SyncType.Band);

        Award();
    }
	
	public static void Award()
	{
		// Sets the player to wait for its transform before the reward manager awards the band
		// sync.
		Player.Instance.waitForTransform = true;
		Manager<RewardManager>.Instance.AwardSync(SyncType.Band);
	}

    public void OnEnergyFinishLoad( int _energy, int cellFullValue )
    {
        // For example, energy 50 with multiplier 1.5 sends "75,<cellFullValue>" as the unlock
        // view's energy argument.
        float realEnergy = _energy * Manager<RewardManager>.Instance.EnergyMultiplier;
        UIScreenDefinition.UNLOCK.ShowView((int)UnlockScreen.UnlockType.BAND, firstSync, ((int)realEnergy).ToString() + "," + cellFullValue.ToString(),0);
        // Needs a scene object named "Reward" with a child "RewardScreen"; Find returns null
        // without them.
        GameObject.Find("Reward").transform.Find("RewardScreen").gameObject.SetActive(true);

        Close();
    }

    void SyncBand()
    {
        // The callback is set before the erase is sent so the completion reaches ScanComplete.
        ZenvivelBTClientManager.Instance.SetDidEraseActivityCallback(ScanComplete);
        ZenvivelBTClientManager.Instance.SendEraseActivity();
    }

    /// <summary>
    /// Subscribed in OnInit and removed in Dispose; it does nothing on change.
    /// </summary>
    private void OnEnergyChanged(object sender, float delta)
    {
    }
}
