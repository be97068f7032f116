/*
 * Prompt that sells one in-game battery for a fixed spark price. With enough sparks, OK deducts
 * the price, adds the battery, records the spend, saves and sends a store analytics event. Without
 * enough, it shows a message, animates out, and closes itself when the next BSFScreen close event
 * fires. The info button opens an extra-info prompt and animates this screen back in when that
 * prompt closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Scaleform;

public class BuyBatteryScreen : BSFScreen
{
    /// <summary>
    /// Set by the constructor and cleared in Dispose, so it is null whenever no buy-battery prompt
    /// exists.
    /// </summary>
    private static BuyBatteryScreen instance = null;
    public static BuyBatteryScreen Instance
    {
    	get { return instance; }
    }
    
    /// <summary>
    /// Price in sparks; the same value is shown in the movie, checked, deducted, and reported in
    /// analytics as "250 Sparks".
    /// </summary>
    private int batteryValue = 250;

    public BuyBatteryScreen()
    {
    	instance = this;
    }

    public override void OnInit(Value movie, int instanceId)
    {   
        base.OnInit(movie, instanceId);
    
        String p = batteryValue.ToString();
        
        AudioManager.Play("Menu_Info");
        movie.Invoke("setPrice", p);
    }

    public override void Dispose()
    {
        base.Dispose();

        instance = null;
    }
    
    public void OnOkClicked()
    {
    	// The check uses >=, so an exact balance buys the battery: 250 sparks leaves 0.
    	if (Manager<UserManager>.Instance.Sparks >= batteryValue) {
	        Manager<UserManager>.Instance.Sparks -= batteryValue;
	        Manager<UserManager>.Instance.BatteriesInGame++;
	        
	        Manager<StatsManager>.Instance.SpendSpark(batteryValue);
	        Manager<UserManager>.Instance.Save();
			
			AudioManager.Play("MenuForward");
			
			Dictionary<String, String> dict = new Dictionary<String, String>();
			
			dict.Add("Buy", "Battery");
			dict.Add("Price", batteryValue.ToString()+" Sparks");
			dict.Add("Category", "Battery");
			dict.Add("Order-Number", "1");
			
			LocalyticsManager.SendEvent("Store", dict);
		} else {
			String title = LocalizationManager.GetText("UI_MessageScreen", "enough_sparks_title");
    		String message = LocalizationManager.GetText("UI_MessageScreen", "enough_sparks_message");
    
    		UIScreenDefinition.MESSAGE.ShowPrompt(title, message);
    		// OnCloseEvent is static and shared by every screen, so the handler removes itself
    		// before closing this screen; without that, later close events would call it again.
    		BSFScreen.OnCloseEvent += OnCloseStars;
    		movie.Invoke("playAnimationOut");
		}
    }
    
    public void OnCloseStars()
    {
    	BSFScreen.OnCloseEvent -= OnCloseStars;
    	this.Close();
    }
    
    public void OnCancelClicked()
    {
    	this.Close();
    	AudioManager.Play("MenuBack");
    }
    
    public void OnInfoClicked()
    {
    	String title = LocalizationManager.GetText("UI_ExtraInfo", "Title_EnergyCell");
        String message = LocalizationManager.GetText("UI_ExtraInfo", "Info_EnergyCell");
        String back = LocalizationManager.GetText("UI_ExtraInfo", "tloc_back");
        
        UIScreenDefinition.EXTRA_INFO.ShowPrompt(title, message, back, "battery");
        // Same self-removing pattern as the not-enough-sparks path, but this screen stays open and
        // only replays its in animation.
        BSFScreen.OnCloseEvent += CloseExtraInfo;
    }
    
    void CloseExtraInfo()
    {
    	movie.Invoke("playAnimationIn");
    	BSFScreen.OnCloseEvent -= CloseExtraInfo;
    }
    
}
