/*
 * Spawns a hat's parts on the player's bones, placed with the wearing character's hat offset and
 * uniform scale. It then adds the character's hair if hasHair is set, this item is not hair, and
 * the character has a hair asset.
 */
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class HatData : ItemData
{
	[Inspect] public bool isHair;
	[Inspect] public bool hasHair = true;
	/// <summary>
	/// Replaced on each call, it holds the objects from the latest spawn.
	/// </summary>
	private List<GameObject> instances;
	public override List<GameObject> InstanciateItem (Player player)
	{
		
		CharacterData character = player.Character;
		
		// The hat offset and scale come from the character, so without one nothing is spawned.
		if(character == null) 
			return new List<GameObject>();
		
		instances =new List<GameObject>();
		
		foreach(SubItemData spart in parts)
		{
			Transform obj = player.FindBone(spart.attachment.ToString());
			if(obj == null) continue;
			
			GameObject part = Instantiate(InventoryManager.LoadPrefab(this, spart), obj.transform.position, obj.transform.rotation) as GameObject;
			part.transform.parent = obj.transform;
			part.transform.localRotation *= Quaternion.Euler(new Vector3(98f, -90,0));
			part.transform.localPosition = character.hatPosition;
			part.transform.localScale = new Vector3(character.hatScale,character.hatScale,character.hatScale);
			instances.Add(part);
		}
		
		if(hasHair && !isHair && character.hair)
			instances.AddRange(character.hair.InstanciateItem(player));
		
		return instances;
	}
}
