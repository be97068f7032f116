/*
 * What a level, a sync, a daily reward or a logic action gives: sparks, batteries, energy, items
 * and band levels. Award hands them to the player and saves the profile.
 */
using System;

[Serializable]
[Expandable]
public class Reward
{
	[Inspect]
	public int sparks;
	[Inspect]
	public int batteries;
	[Inspect]
	public int energy;
	[Inspect]
	public int addedLevelInBand;
	[Inspect]
	public ItemData[] items = new ItemData[0];

	public void Award()
	{
		UserManager user = Manager<UserManager>.Instance;
		user.Sparks += sparks;
		user.BatteriesInGame += batteries;
		user.BatteriesInBand += addedLevelInBand;
		Manager<EnergyManager>.Instance.Energy += energy;

		foreach (ItemData item in items)
			Manager<InventoryManager>.Instance.UnlockItem(item.ID);

		user.Save();
	}
}
