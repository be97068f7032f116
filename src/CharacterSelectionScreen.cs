/*
 * Lets the player pick which owned character is equipped. On init it fetches the character items
 * from the inventory, reports the screen to analytics, then a coroutine hands the movie one item
 * per frame, each as an ActionScript object with its icon. A selection sets the equipped flag on
 * every character, notifies the inventory, reloads the player visual and returns to the ME view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Scaleform;

public class CharacterSelectionScreen : BSFScreen
{
	public class CharacterItem
	{
		public string id;
		public string name;
		public string description;
		public bool equiped;
		
		public CharacterItem(string id, string name, string description, bool equiped)
		{
			this.id = id;
			this.name = name;
			this.description = description;
			this.equiped = equiped;
		}
	}
	
	/// <summary>
	/// Filled in OnInit and read by both the loading coroutine and CharacterSelected.
	/// </summary>
	ItemData[] charactersData;
	
	public override void OnInit(Value _movie, int _instanceId)
	{
		this.charactersData = Manager<InventoryManager>.Instance.GetItemsByType<CharacterData>();
		LocalyticsManager.SendScreen("My-Character");
		base.OnInit(_movie, _instanceId);
		Universe.Instance.StartCoroutine(AsyncLoadCharacters());
	}
	
	public void CharacterSelected(string id)
	{
		foreach(CharacterData cd in charactersData)
		{
			// Every item is rewritten, so exactly the matching ID ends up equipped; an id that
			// matches none leaves all characters unequipped.
			cd.currentState.equiped = cd.ID.ToString() == id;
		}
		
		Manager<InventoryManager>.Instance.ItemStateChanged();
		this.LoadLevel();
		AudioManager.Play("MenuForward");
	}
	
	IEnumerator AsyncLoadCharacters()
	{
		foreach(CharacterData data in charactersData)
		{
			// The display name comes from the localization table keyed by the item's name id,
			// while the description is passed as stored.
			CharacterItem item = new CharacterItem(data.ID.ToString(), LocalizationManager.GetText("UI_CharacterSelectionScreen", data.itemName.id), data.description, data.currentState.equiped);
			Value value = Value.ConvertToASObject(item, BSFManager.Instance, "com.torrotor.project.asset.screen.character.CharacterItem");
			
			Texture texture = InventoryManager.LoadIcon(data);
				
			if (texture)
			{
				// A single CharacterBuffer texture is reused for every item, so each icon is
				// swapped in just before that item's addItem call; a null texture leaves the
				// buffer as it was.
				BSFManager.Instance.SFMgr.ReplaceTexture(BSFManager.Instance.GetID(), "CharacterBuffer", texture );
			}
			
			movie.InvokeOneWay("addItem", value);
			// Yielding one frame per item spreads the icon loads and ActionScript conversions
			// across frames.
			yield return null;
		}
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
	
	void LoadLevel()
	{
		Player.Instance.LoadVisual();
		UIScreenDefinition.ME.ShowView();
	}
	
}
