/*
 * Loads item definitions from Resources and from item asset bundles into one ID-keyed table, where
 * bundle entries replace Resources entries with the same ID. It then overlays states saved in the
 * active profile, but only after both the bundle update and the profile load have happened.
 * SortItems rebuilds the unlocked, owned, equipped and per-type lists from each item's current
 * state, so state changes go through ItemStateChanged, which saves and then re-sorts. Equipping an
 * item unequips others of the same category and respawns the player's equipped objects. Prefabs
 * and icons load from an item's source bundle when it has one, otherwise from Resources or the
 * direct reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using AdvancedInspector;

/// <summary>
/// InventoryManager manage gameObjects that are to be attached to the Player.
/// </summary>
[AdvancedInspector]
public class InventoryManager : Manager<InventoryManager>
{
	/// <summary>
	/// Resources folder used to bulk-load ItemData and as a prefix in LoadPrefab by name, e.g.
	/// "Hat" loads "Inventory/Hat".
	/// </summary>
	const string PATH = "Inventory/";
	/// <summary>
	/// Profile key under which the ItemStateDepot is written and read.
	/// </summary>
	const string DEPOT = "ItemStateDepot";
	/// <summary>
	/// Set at the end of RetrieveItemBundle; RetrieveItemState waits on it so saved states are
	/// applied only once items exist.
	/// </summary>
	bool loaded = false;

	/// <summary>
	/// Every known item keyed by ID; the lists below are all rebuilt from it.
	/// </summary>
	Dictionary<Guid, ItemData> items = new Dictionary<Guid, ItemData>();
	/// <summary>
	/// Items grouped by runtime type, with SkillData subclasses filed under SkillData; rebuilt in
	/// SortItems.
	/// </summary>
	Dictionary<Type, List<ItemData>> types = new Dictionary<Type, List<ItemData>>();
	/// <summary>
	/// Objects instantiated for each equipped item ID by SpawnEquipedItems and destroyed by
	/// UnspawnEquipedItems.
	/// </summary>
	Dictionary<Guid, List<GameObject>> spawned = new Dictionary<Guid, List<GameObject>>();

	/// <summary>
	/// Rebuilt from currentState flags in SortItems; the properties below hand out array copies, so
	/// callers cannot change these lists.
	/// </summary>
	List<ItemData> unlocked = new List<ItemData>();
	List<ItemData> owned = new List<ItemData>();
	List<ItemData> equiped = new List<ItemData>();

	[Inspect]
	public int mainCost = 1;

	/// <summary>
	/// Static cache that LoadIcon fills once per item and never evicts.
	/// </summary>
	static Dictionary<ItemData, Texture2D> icons = new Dictionary<ItemData, Texture2D>();

	public ItemData[] Unlocked
	{
		get { return unlocked.ToArray(); }
	}

	public ItemData[] Owned
	{
		get { return owned.ToArray(); }
	}

	public ItemData[] Equiped
	{
		get { return equiped.ToArray(); }
	}

	[Inspect]
	public List<ItemData> Items
	{
		get { return new List<ItemData>(items.Values); }
	}

	/// <summary>
	/// Occurs when extra in game items are updated.
	/// </summary>
	public static event GenericEventHandler OnExtraLifeUpdated;

	/// <summary>
	/// The two events can arrive in either order, which is why RetrieveItemState polls the loaded
	/// flag.
	/// </summary>
	void Awake()
	{
		AssetBundleDatabase.OnUpdated += RetrieveItemBundle;
		Preference.OnProfileLoaded += AsyncRetrieveItemState;
	}

	void RetrieveItemBundle()
	{
		ItemData[] assets = Resources.LoadAll<ItemData>(PATH);
		foreach (ItemData data in assets)
		{
			// For duplicate IDs among Resources assets, the first one is kept and the later ones
			// are only logged.
			if (items.ContainsKey(data.ID))
			{
				UDebug.LogError(data.name + " is already in the item list.");
			}
			else
			{
				items.Add(data.ID, data);
			}
		}

		List<AssetBundleDescriptor> itemBundles = AssetBundleDatabase.GetDescriptorsByType(AssetBundleType.Items);
		if (itemBundles != null)
		{
			foreach (AssetBundleDescriptor descriptor in itemBundles)
			{
				AssetBundle bundle = AssetBundleDatabase.GetBundleByDescriptor(descriptor);
				UnityEngine.Object[] bundleAssets = bundle.LoadAll(typeof (ItemData));

				foreach (ItemData data in bundleAssets)
				{
					// Bundle assets overwrite same-ID entries, so a later bundle wins over an
					// earlier one and over Resources.
					if (items.ContainsKey(data.ID))
					{
						items[data.ID] = data;
					}
					else
					{
						items.Add(data.ID, data);
					}
					// Only bundle items get a source; LoadPrefab and LoadIcon use a null source to
					// mean the item came from Resources.
					data.source = bundle;
				}
			}
		}
		foreach (ItemData data in items.Values)
		{
			// Every item's state restarts from a fresh state built from its default before any
			// saved state is applied.
			data.currentState = new ItemState(data.defaultState);
		}

		SortItems();

		loaded = true;
	}

	void AsyncRetrieveItemState()
	{
		StartCoroutine(RetrieveItemState());
	}

	IEnumerator RetrieveItemState()
	{
		while (!loaded)
			yield return null;
		
		UDebug.Log("Profile was loaded, should retrieve ItemState(s)");

		Profile profile = Preference.ActiveProfile;

		// With no active profile, items keep their default states and OnInventoryLoaded is not
		// raised.
		if (profile == null) yield break;

		if (profile.HasKey(DEPOT))
		{
			ItemStateDepot depot = profile.GetValue<ItemStateDepot>(DEPOT);

			foreach (ItemState state in depot.states)
			{
				ItemData data;

				// Saved states whose ID matches no loaded item are ignored.
				if (items.TryGetValue(new Guid(state.id), out data))
				{
					data.currentState = state;
				}
			}
		}
		else
		{
			// A profile with no depot gets an empty one stored under DEPOT.
			ItemStateDepot depot = new ItemStateDepot();
			profile.SetValue(DEPOT, depot);
		}
		SortItems();
		if (OnInventoryLoaded != null)
		{
			OnInventoryLoaded();
		}
	}

	public static event GenericEventHandler OnInventoryLoaded;

  /// <summary>
  /// SortItems sorts the items in the inventory
  /// </summary>
	void SortItems()
	{
		unlocked.Clear();
		owned.Clear();
		equiped.Clear();
		types.Clear();

		foreach (ItemData data in items.Values)
		{
			if (data.currentState.unlocked)
			{
				unlocked.Add(data);
			}
			if (data.currentState.owned)
			{
				owned.Add(data);
			}
			if (data.currentState.equiped)
			{
				equiped.Add(data);
			}
			
			Type type = data.GetType();
			
			// Lets GetItemsByType(typeof(SkillData)) and RemoveEquipedByType see every skill
			// subclass.
			if (type.IsSubclassOf(typeof(SkillData)))
				type = typeof(SkillData);
			
			if (types.ContainsKey(type))
			{
				types[type].Add(data);
			}
			else
			{
				types.Add(type, new List<ItemData>{data});
			}
		}

		if (Player.Instance != null && Player.Instance.doubleJump)
		{
			Player.Instance.hop = HopType.Ninja;
		}
	}

	public static GameObject LoadPrefab(ItemData data, SubItemData part)
	{
		if (data.source == null)
		{
			return (GameObject) part.prefab;
		}
		return data.source.Load(part.prefab.path, typeof(GameObject)) as GameObject;
	}

	public static GameObject LoadPrefab(ItemData data, string prefabName)
	{
		if (data.source == null)
		{
			return Resources.Load<GameObject>(PATH + prefabName);
		}
		return data.source.Load(prefabName, typeof(GameObject)) as GameObject;
	}

	public static Texture LoadIcon(ItemData data)
	{
		// A cache hit returns the stored texture, even a null one.
		if (icons.ContainsKey(data))
		{
			return icons[data];
		}
		Texture2D texture;
		if (data.source == null)
		{
			texture = (Texture2D) data.icon;
		}
		else
		{
			texture = data.source.Load(data.icon.path, typeof(Texture2D)) as Texture2D;
		}
		icons.Add(data, texture);
		return texture;
	}

	public ItemData[] GetItemsByType<T>() where T : ItemData
	{
		// The type must match a key exactly: skill subclasses are found only under SkillData, and
		// other items only under their own runtime type. Returns an empty array when there is no
		// match.
		if (types.ContainsKey(typeof(T)))
		{
			return types[typeof(T)].ToArray();
		}
		return new ItemData[0];
	}

	public ItemData[] GetItemsByType(Type type)
	{
		if (types.ContainsKey(type))
		{
			return types[type].ToArray();
		}
		return new ItemData[0];
	}
	
	public GameObject[] GetSpawnedObjects(ItemData item)
	{
		if (spawned.ContainsKey(item.ID))
		{
			return spawned[item.ID].ToArray();
		}
		return new GameObject[0];
	}

	/// <summary>
	/// Store the current configurations to the profile
	/// </summary>
	public void SaveStates()
	{
		ItemStateDepot depot = new ItemStateDepot();

		foreach (ItemData data in items.Values)
		{
			// Only states that compare unequal to the default are written, so the depot holds
			// changes rather than every item.
			if (data.currentState != data.defaultState)
			{
				depot.states.Add(data.currentState);
			}
		}

		// Without an active profile the depot is built and then dropped.
		if (Preference.ActiveProfile != null)
		{
			Preference.ActiveProfile.SetValue(DEPOT, depot);
		}
	}

	public void SpawnEquipedItems(Player player)
	{
		// For a missing or dead player, nothing is spawned and the spawned map is left as it was.
		if (player == null || !player.Alive)
			return;	
		
		spawned.Clear();

		foreach (ItemData data in equiped)
		{
			// Dictionary.Add throws if the same ID appears twice in the equipped list.
			spawned.Add(data.ID, data.InstanciateItem(player));
		}


		// SwitchVisual calls UnspawnEquipedItems first, which unsubscribes from Player.Instance
		// before this line subscribes again.
		player.OnSwitchVisual += SwitchVisual;
	}

	public void UnspawnEquipedItems()
	{
		foreach (List<GameObject> a in spawned.Values)
		{
			foreach (GameObject obj in a)
			{
				GameObject.DestroyImmediate(obj);
			}
		}
		spawned.Clear();

		if (Player.Instance != null)
			Player.Instance.OnSwitchVisual -= SwitchVisual;
	}

	#region methods to call to correctly alter ItemState(s)
	public ItemData BuyItem(string GUID)
	{
		return BuyItem(new Guid(GUID));
	}

	public ItemData BuyItem(Guid id)
	{
		ItemData item;
		if (items.TryGetValue(id, out item))
		{	
			// Only Spark-priced items deduct the cost, record the spend and save the user; other
			// currencies unlock without a charge here. Unknown IDs return null.
			if (item.currency == ItemData.Currency.Spark)
			{
				Manager<UserManager>.Instance.Sparks -= item.Cost;
				Manager<StatsManager>.Instance.SpendSpark(item.Cost);
				Manager<UserManager>.Instance.Save();
			}
			UnlockItem(item);
			BoughtAchievement.completed = true;
		}
		return item;
	}

	public ItemData GetItem(string id)
	{
		ItemData item;

		Guid guid = new Guid(id);
		if (items.TryGetValue(guid, out item))
		{
			return items[guid];
		}
	
		return null;
	}

	public void UnlockItem(string GUID)
	{
		UnlockItem(new Guid(GUID));
	}

	public void UnlockItem(Guid id)
	{
		ItemData item;
		if (items.TryGetValue(id, out item))
		{
			UnlockItem(item);
		}
	}

	public void UnlockItem(ItemData itemData)
	{
		// Sets owned, not unlocked; the list add is replaced anyway when ItemStateChanged
		// re-sorts.
		itemData.currentState.owned = true;
		owned.Add(itemData);
		ItemStateChanged();
	}

	public bool IsUnlocked(string itemName)
	{
		// Linear search by name over a fresh copy of all items: the first match decides, and an
		// unknown name gives false.
		foreach (ItemData iD in Items)
		{
			if (iD.itemName == itemName)
			{
				return iD.currentState.unlocked;
			}
		}

		return false;
	}

	public void EquipItem(string GUID)
	{
		EquipItem(new Guid(GUID));
	}

	public void EquipItem(Guid id)
	{
		ItemData item;
		if (items.TryGetValue(id, out item))
		{
			// Jump, projectile, hat and skill items allow one equipped item per category; other
			// item types are not limited.
			if (item is JumpData)
			{
				RemoveEquipedByType(typeof (JumpData), id);
				
			}
			else if (item is ProjectileData)
			{
				RemoveEquipedByType(typeof(ProjectileData), id);
			}
			else if (item is HatData)
			{
				RemoveEquipedByType(typeof(HatData), id);
			}
			else if (item is SkillData ||item.GetType().IsSubclassOf(typeof(SkillData)) )
			{
				RemoveEquipedByType(typeof(SkillData), id);
			}
			
			// Toggles the flag, so equipping an already equipped item unequips it.
			item.currentState.equiped = !item.currentState.equiped;
			if (item.currentState.equiped)
			{
				equiped.Add(item);
			}
			else
			{
				equiped.Remove(item);
			}
		}
		
		// Runs even for an unknown ID, so saving, sorting and respawning still happen.
		ItemStateChanged();
		SwitchVisual();
	}

	#endregion methods to call to correctly alter ItemState(s)


	public void ItemStateChanged()
	{
		// Saves first, then rebuilds the lists from the updated states.
		SaveStates();
		SortItems();
	}

	public void SwitchVisual()
	{
		UnspawnEquipedItems();
		SpawnEquipedItems(Player.Instance);
	}

	public void RemoveEquipedByType(Type _type, Guid _id)
	{
		ItemData[] iDs = GetItemsByType(_type);

		foreach (ItemData iD in iDs)
		{
			// Skips the item being equipped so the toggle in EquipItem decides its own state.
			if (iD.currentState.equiped && iD.ID != _id)
			{
				iD.currentState.equiped = false;
				equiped.Remove(iD);
			}
		}
	}

}
