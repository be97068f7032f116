/*
 * Shows the player's equipped item in each of four slots and links to the store. On init it
 * reports the screen, opens the HUD prompt if none exists, fills every slot with a localized
 * "none", then a coroutine overwrites each slot that has an equipped item, one per frame. It also
 * pushes sparks and best score and turns HUD options on. The static Instance lets the HUD hide and
 * show this screen.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Scaleform;

public class EquipScreen : BSFScreen
{
	/// <summary>
	/// Set by the constructor and cleared in Dispose, so it is null whenever no equip screen
	/// exists.
	/// </summary>
	private static EquipScreen instance = null;
	public static EquipScreen Instance
	{
		get { return instance; }
	}
	
	public EquipScreen()
	{
		instance = this;
	}
	
	public override void OnInit(Value _movie, int _instanceId)
	{
		LocalyticsManager.SendScreen("Equip-Store");
		
		base.OnInit(_movie, _instanceId);
		
		if(HudScreen.Instance == null) UIScreenDefinition.HUD.ShowPrompt();
		// Placeholders go in first so that any slot with nothing equipped still reads "none" after
		// the coroutine runs.
		movie.InvokeOneWay("setItem", LocalizationManager.GetText("UI_MeScreen", "none"), "projectiles", false);
		movie.InvokeOneWay("setItem", LocalizationManager.GetText("UI_MeScreen", "none"), "skills", false);
		movie.InvokeOneWay("setItem", LocalizationManager.GetText("UI_MeScreen", "none"), "jumps", false);
		movie.InvokeOneWay("setItem", LocalizationManager.GetText("UI_MeScreen", "none"), "hats", false);
		
		Universe.Instance.StartCoroutine(SetItem());
		
		movie.InvokeOneWay("setUserInfo", Manager<UserManager>.Instance.Sparks, Manager<StatsManager>.Instance.BestScore.ToString(), 0);
		AllowOptions(true);
	}

	public override void Dispose()
	{
		instance = null;
		
		base.Dispose();
	}

	IEnumerator SetItem()
	{
		// Only the four listed item types fill a slot; any other equipped item is skipped but
		// still costs a frame.
		foreach(ItemData data in Manager<InventoryManager>.Instance.Equiped)
		{
			if(data is ProjectileData)
			{
				// The icon is loaded into the shared buffer before setItem, so the movie receives
				// this item's texture and not the previous one.
				SetIcon(data);
				movie.InvokeOneWay("setItem", data.itemName.ToString(), "projectiles", true);
			}
			else if(data is SkillData)
			{
				SetIcon(data);
				movie.InvokeOneWay("setItem", data.itemName.ToString(), "skills", true);
			}
			else if(data is JumpData)
			{
				SetIcon(data);
				movie.InvokeOneWay("setItem", data.itemName.ToString(), "jumps", true);
			}			
			else if(data is HatData)
			{
				SetIcon(data);
				movie.InvokeOneWay("setItem", data.itemName.ToString(), "hats", true);
			}
			yield return null;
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
	
	void SetIcon(ItemData item)
	{
		// All slots share IconBuffer; a null texture leaves it holding the last loaded icon.
		Texture texture = InventoryManager.LoadIcon( item );
		if ( texture )
		{
			BSFManager.Instance.SFMgr.ReplaceTexture( BSFManager.Instance.GetID(), "IconBuffer", texture );
		}
	}
	
	public void StoreButtonClicked(int __id)
	{
		// The HUD is closed before switching to the store.
		if(HudScreen.Instance != null) HudScreen.Instance.Close();
		
		UIScreenDefinition.STORE.ShowView();
		
		// StoreScreen.Instance is read right after ShowView, so the store screen must exist by
		// then; __id picks the inventory shown.
		StoreScreen.Instance.ShowInventory(__id);
		
		AudioManager.Play("MenuForward");
	}
	
	public void BackButtonClicked()
	{
		UIScreenDefinition.ME.ShowView();
		AudioManager.Play("MenuBack");
	}
	
	public void HomeButtonClicked()
	{
		UIScreenDefinition.HOME.ShowView();
		AudioManager.Play("MenuBack");
	}
	
	public string ConvertInventoryToString(ItemData _prefabData)
	{
		return String.Empty;
	}
	
	public void AllowOptions(bool toggle)
	{
		// Unlike HomeScreen.AllowOptions this has no null check, so a HUD screen must exist when
		// it runs.
		HudScreen.Instance.optionsAllowed = toggle;
	}
	
}
