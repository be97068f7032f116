/*
 * An obsolete component whose constructor, Init and EquipItem have empty bodies.
 */
using UnityEngine;

[System.Obsolete("Inventory should now be handled by the InventoryManager")]
public class Squire : MonoBehaviour
{
	public Squire()
	{
	}
	
	public void Init(GameObject model)
	{
	}
	
	public void EquipItem(string itemName)
	{
	}
}
