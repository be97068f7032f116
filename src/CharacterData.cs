/*
 * Character item data holding hat placement offsets, with hair that is spawned only when no hat is
 * worn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class CharacterData : ItemData
{
	
	[Inspect] public HatData hair;
	[Inspect] public Vector3 hatPosition = Vector3.zero;
	[Inspect] public float hatScale = 1f;
	
	[Inspect] public bool femaleIdle;
	
	[Inspect, DisplayAsParent] public WeakReference normalPrefab  = new WeakReference();
	[Inspect, DisplayAsParent] public WeakReference    powerPrefab = new WeakReference();
	
	public override List<GameObject> InstanciateItem (Player player)
	{
		
		// Takes the first equipped inventory hat whose isHair is false; entries with isHair set
		// are passed over.
		ItemData[] hs = InventoryManager.Instance.GetItemsByType<HatData>();
		HatData h = null;
		for(int z = 0; z < hs.Length; z++)
		{
			if(hs[z].currentState.equiped && !((HatData)hs[z]).isHair) 
			{
				h = hs[z] as HatData;
				break;
			}
		}
		
		// With no such hat the character's own hair is spawned; otherwise nothing is spawned here.
		if(h == null)
			return hair.InstanciateItem(player);
		else
			return new List<GameObject>();
	}
}
