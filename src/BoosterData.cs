/*
 * Spawns a booster's parts on the player: each part is created at its attachment bone's pose,
 * linked to this data through its BoosterBase, and parented to the bone. Parts whose bone is
 * missing are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class BoosterData : ItemData
{
	public override List<GameObject> InstanciateItem (Player player)
	{
		List<GameObject> instances = new List<GameObject>();
		
		foreach(SubItemData spart in parts)
		{
			Transform obj = player.FindBone(spart.attachment.ToString());
			if(obj == null) continue;
			
			GameObject part = Instantiate(InventoryManager.LoadPrefab(this, spart), obj.transform.position, obj.transform.rotation) as GameObject;
			BoosterBase bb = part.GetComponentInChildren(typeof(BoosterBase)) as BoosterBase;
			
			// A part without a BoosterBase is destroyed at once and left out of the returned list.
			if(bb == null) {Destroy(part); continue;}
			bb.Data = this;
			
			part.transform.parent = obj.transform;
			instances.Add(part);
		}
		
		return instances;
	}
}
