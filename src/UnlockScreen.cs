/*
 * Result screen after a band sync: it shows the energy put into batteries and the sparks earned
 * through the 3D RewardScreen, then returns home or offers a firmware update. OnInit switches from
 * the player camera to the reward camera and subscribes to reward animation events. SetUnlocks
 * hands band results to BandUnlock, which syncs energy, credits sparks and sends an analytics
 * event. When the reward screen reports nothing left to show, OnCheckEnd picks the next screen;
 * Dispose removes every subscription.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Scaleform;

public class UnlockScreen : BSFScreen
{
    private static UnlockScreen instance;
    public static UnlockScreen Instance { get { return instance; } }
    /// <summary>
    /// BAND is the only type, so SetUnlocks ignores any other value.
    /// </summary>
    public enum UnlockType { BAND }
    private RewardScreen rewardScreenInstance;
    private Camera cameraPlayer;
    private Camera cameraReward;

    private int extraUnlock = 0;
    private bool projectileUnlocked = false;

    public override void OnInit( Value _movie, int _instanceId )
    {
        instance = this;

        base.OnInit( _movie, _instanceId );

        // Lets a quit or error on the update screen bring the user home.
        BandUpdate.OnQuitScreen += BackToHomeScreen;

        // Local copy shadows the field; the field is set from GetComponent below.
        RewardScreen rewardScreenInstance = RewardScreen.Instance;
        if( rewardScreenInstance != null )
        {
            this.rewardScreenInstance = rewardScreenInstance.GetComponent<RewardScreen>();

            cameraReward = rewardScreenInstance.GetComponent<Camera>();
            // Reward camera on, player camera off, until OnCheckEnd or BackToHomeScreen swap them
            // back.
            cameraReward.enabled = true;
            cameraPlayer = Player.Instance.cameraBehaviour.GetComponent<Camera>();
            cameraPlayer.enabled = false;

            this.rewardScreenInstance.OnReady += OnCheckEnd;
            this.rewardScreenInstance.OnAnimIn += OnShowText;
            BaterieProgressBar.OnChangeText += OnChangeText;
            this.rewardScreenInstance.OnAnimOut += OnHideText;
        }

        int batteriesInGame = Manager<UserManager>.Instance.BatteriesInGame;
        UIScreenDefinition.HUD_VORTEX.ShowPrompt(batteriesInGame);
    }

    public void SetUnlocks( int extraUnlock, int firstUnlock, int energy, int unlockType,int cellFullValue)
    {
        UnlockType type = (UnlockType)unlockType;
        switch (type)
        {
            case UnlockType.BAND:
                BandUnlock(extraUnlock, firstUnlock, energy, cellFullValue);
                break;
            default:
                break;
        }
    }

    private void BandUnlock( int extraUnlock, int firstUnlock, int energy, int cellFullValue)
    {
        this.extraUnlock = extraUnlock;

        int displayReward = 0;
        int totalrewards = 0;
        string text;
        float totalSparkSpentValue = 0;

        if (energy > 0)
        {
            string levelBandText;
            levelBandText = LocalizationManager.GetText("UI_UnlockScreen","band_level");
            levelBandText = levelBandText.Replace("#", Manager<UserManager>.Instance.BatteriesInBand.ToString());
            movie.Invoke("changeLevelBand", levelBandText, Manager<UserManager>.Instance.BatteriesInBand);

            float remainingStep = 0;
            int numberOfBatteryFull = 0;

            float preStat = Manager<EnergyManager>.Instance.Energy;
            totalSparkSpentValue = preStat;
            // SyncEnergy fills in the count of full batteries and the energy left over in the
            // partial one.
            Manager<EnergyManager>.Instance.SyncEnergy(energy, ref remainingStep, ref numberOfBatteryFull, cellFullValue);
            // For example, 2 full batteries and 30 left of a 100 cell gives 2.3, shown as "230%".
            float bar = numberOfBatteryFull + remainingStep / cellFullValue;
            movie.Invoke("fillBandMeter", bar);
            rewardScreenInstance.DisplayReward(rewardScreenInstance.PossibleReward[5], (bar * 100).ToString("0") + "%", "band_", RewardType.Energie);

            // Energy before the sync, leftover and full count joined with "?" for the battery
            // reward.
            rewardScreenInstance.DisplayReward(rewardScreenInstance.PossibleReward[7], preStat.ToString() + "?" + remainingStep.ToString() + "?" + numberOfBatteryFull.ToString(), "battery_", RewardType.Energie);
        }

        //reward SPARKS syncs
        if (firstUnlock == 1)
        {
            displayReward = Manager<RewardManager>.Instance.firstSyncReward.sparks;
            totalrewards += displayReward;
            if (displayReward > 0)
            {
                text = displayReward.ToString() + LocalizationManager.GetText("UI_UnlockScreen", "sparks_FirstSync");
                rewardScreenInstance.DisplayReward(rewardScreenInstance.PossibleReward[0], text, "sparks_", RewardType.Spark);
            }
        }

        displayReward = energy;
        // The band energy is also credited as sparks and saved right away.
        Manager<UserManager>.Instance.Sparks += energy;
        Manager<UserManager>.Instance.Save();
        totalrewards += displayReward;
        if (displayReward > 0)
        {
            text = displayReward.ToString() + LocalizationManager.GetText("UI_UnlockScreen", "sparks");
            rewardScreenInstance.DisplayReward(rewardScreenInstance.PossibleReward[0], text, "sparks_", RewardType.Spark);
        }

        displayReward = Manager<RewardManager>.Instance.GetCurrentComboRewardSpark();
        totalrewards += displayReward;
        if (displayReward > 0)
        {
            text = displayReward.ToString() + LocalizationManager.GetText("UI_UnlockScreen", "sparks_ComboBonus");
            rewardScreenInstance.DisplayReward(rewardScreenInstance.PossibleReward[0], text, "sparks_", RewardType.Spark);
        }
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        attributes.Add("Sync-Toy-Firsttime", Manager<RewardManager>.Instance.isFirstTimeToySync ? "Yes" : "No");
        attributes.Add("Sync-muteband", BandSearchScreen.mute ? "Yes" : "No");
        attributes.Add("Sync-autoconnect", BandSearchScreen.autoconnect ? "Yes" : "No");
        // Energy before the sync and total sparks are sent as ranges with steps of 1000 and 100.
        attributes.Add("Sync-Energy", Manager<RunAnalyticsManager>.Instance.ParseRange(1000, (int)totalSparkSpentValue));
        attributes.Add("Sync-Sparks", Manager<RunAnalyticsManager>.Instance.ParseRange(100, totalrewards));
        
        LocalyticsManager.SendEvent("Sync-Energy", attributes);
        
    }

    public void OnShowText(string text, string _title)
    {
        string title = LocalizationManager.GetText("UI_UnlockScreen",_title+"title");
        string subtitle = LocalizationManager.GetText("UI_UnlockScreen", _title + "subtitle");

        movie.InvokeOneWay("playIntro", text, title, subtitle);
    }

    public void ChangeTitle(string text)
    {
        movie.InvokeOneWay("changeTitle", text);
    }

    public void OnChangeText(float text)
    {
        movie.InvokeOneWay("showBand", text);
    }

    public void OnHideText()
    {
        movie.InvokeOneWay("playOutro");
    }

    /// <summary>
    /// Called by the reward screen's OnReady; only acts once no reward objects remain.
    /// </summary>
    public void OnCheckEnd(int remainingObject)
    {
        if (remainingObject == 0)
        {
            if( Manager<GameManager>.Instance.Tutorial )
            {
                if (TutorialScreen.Instance != null)
                {

                    // Tutorial path restores the player camera and HUD itself and closes; without
                    // a TutorialScreen it goes home instead.
                    cameraReward.enabled = false;
                    cameraPlayer.enabled = true;
                    Player.Instance.waitForTransform = true;

                    TutorialScreen.Instance.Hide(false);

                    IngameHudScreen.Instance.ShowDisplay();

                    Close();
                }
                else
                {
                    BackToHomeScreen();
                }
            }
            else
            {
                // The update prompt needs no extra unlocks, a pending update and a connected band;
                // otherwise home.
                if( extraUnlock == 0 && ZenvivelBTClientManager.Instance.NeedsUpdate && !Manager<GameManager>.Instance.Tutorial && ZenvivelBTClientManager.Instance.IsConnected() )
                    UIScreenDefinition.BAND_UPDATE.ShowPrompt();
                else
                    BackToHomeScreen();
            }
        }
    }

    public void BackToHomeScreen()
    {
        cameraReward.enabled = false;
        cameraPlayer.enabled = true;
        // Unlike the tutorial path, the player stops waiting for its transform.
        Player.Instance.waitForTransform = false;

        UIScreenDefinition.HUD.ShowPrompt();
        UIScreenDefinition.HOME.ShowView();

        Debug.Log( "END BACK TO HOME" );
    }

    public override void Dispose()
    {
        instance = null;

        if( rewardScreenInstance != null )
        {
            rewardScreenInstance.OnReady -= OnCheckEnd;
            rewardScreenInstance.OnAnimIn -= OnShowText;
            BaterieProgressBar.OnChangeText -= OnChangeText;
            rewardScreenInstance.OnAnimOut -= OnHideText;
        }

        BandUpdate.OnQuitScreen -= BackToHomeScreen;

        if(HudVortexScreen.Instance != null)
			HudVortexScreen.Instance.Close();

        // Shows the shoot ability prompt at most once, recorded in PlayerPrefs.
        if (PlayerPrefs.GetInt("ShootTutorialShown") != 1 && projectileUnlocked)
        {
            PlayerPrefs.SetInt("ShootTutorialShown", 1);
            UIScreenDefinition.NEW_ABILITY.ShowPrompt("Shoot");
        }

        base.Dispose();
    }

    private bool IsProjectilEquipped()
    {
        bool val = false;
        // Returns true if any projectile item is marked equipped.
        ItemData[] items = Manager<InventoryManager>.Instance.GetItemsByType(typeof(ProjectileData));
        foreach (ItemData ability in items)
        {
            if (ability.currentState.equiped == true)
                val = true;
        }

        return val;
    }

    public void ClickScreen()
    {
        // A screen tap skips the current reward animation.
        rewardScreenInstance.SkipAnimation();
    }

    public void RemoveEnergyVisualBand(float percent)
    {
        movie.Invoke("removeEnergy", percent);
    }

}
