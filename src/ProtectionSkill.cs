/*
 * On start, finds the first hat that is both owned and equipped and adds Protection to its first
 * spawned object as the player's protection; with no such hat or spawn, protection is left unset.
 */
using UnityEngine;

[AdvancedInspector]
public class ProtectionSkill : MonoBehaviour
{
	private void Start()
	{
		HatData currenthat = null;
		foreach(HatData data in Manager<InventoryManager>.Instance.GetItemsByType<HatData>())
		{
			if(data.currentState.owned && data.currentState.equiped)
			{
				currenthat = data;
				break;
			}
		}
		if(currenthat == null) return;
		GameObject[] spawned = Manager<InventoryManager>.Instance.GetSpawnedObjects(currenthat);
		if(spawned.Length == 0) return;
		
		Player.Instance.protection = spawned[0].AddComponent<Protection>();
	}
}
