/*
 * Defines one shop item as an asset: its price, unlock level, localized name and description, the
 * parts it attaches to the player, and a default and current ItemState. OnEnable gives the item a
 * 16-byte ID, and the ID setter puts that same array into both states. Cost scales value by the
 * inventory's mainCost unless fixedValue is set. CompareTo sorts items for display: by unlock
 * level while either item is still locked, then by runtime type name, then by currency name, then
 * by Cost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AdvancedInspector;

  [AdvancedInspector]
  public class ItemData : ScriptableObject, IComparable
  {
    #region Enums

    public enum Currency
    {
      Spark
    }

    public enum Type
    {
      HAT, SKILL, PROJECTILE, JUMP, BOOSTER
    }

    #endregion Enums

    #region Fields

    [Inspect] public bool multipleCopy;
    [Inspect] public Currency currency;
    [Inspect] public int trueValue;
    [Inspect] public bool fixedValue;
    [Inspect] [SerializeField] public bool isSpecial;
    [Inspect] public int unlockAtLevel;
    [Inspect] public List<SubItemData> parts;
    [SerializeField] private byte[] id = new byte[0];

    [Inspect] [DisplayAsParent] 
    public WeakReference icon = new WeakReference();
    
    [Inspect] public TextID itemName = new TextID();
    [Inspect] public TextID description = new TextID();

    [Inspect] public float value = 1.0f;

    [Inspect] public ItemState defaultState = new ItemState();
    [Inspect] [ReadOnly] public ItemState currentState = new ItemState();

    public AssetBundle source;

    #endregion Fields

    [Inspect] [ReadOnly] public Guid ID
    {
      // new Guid(byte[]) needs exactly 16 bytes, which OnEnable ensures.
      get { return new Guid(id); }
      set
      {
        // Both states receive the same array reference, not copies.
        id = value.ToByteArray();
        defaultState.id = id;
        currentState.id = id;
      }
    }

    /// <summary>
    /// The result is truncated toward zero. For example, value 1.5 with mainCost 100 gives 150, and
    /// value 1.9 with no InventoryManager instance gives 1.
    /// </summary>
    [Inspect] [ReadOnly] public int Cost
    {
      get
      {
        if (fixedValue)
          return (int) value;

        if (Manager<InventoryManager>.Instance != null)
          return (int)(value * Manager<InventoryManager>.Instance.mainCost);

        return (int) value;
      }
    }

    #region Unity internals

    void OnEnable()
    {
      // A new asset starts with the empty array, so it gets an ID the first time it is enabled. A
      // valid ID is kept.
      if (id == null || id.Length != 16)
        ID = Guid.NewGuid();
    }

    #endregion Unity internals

    #region Methods

    /// <summary>
    /// Each part is placed at the bone named after its attachment and parented to it so that it
    /// follows the bone. Parts whose bone is missing are skipped, so the list holds only what was
    /// spawned.
    /// </summary>
    public virtual List<GameObject> InstanciateItem(Player player)
    {
      List<GameObject> spawned = new List<GameObject>();
      foreach (SubItemData subItemData in parts)
      {
        Transform bone = player.FindBone(subItemData.attachment.ToString());
        if (bone == null)
        {
          continue;
        }
        GameObject part = Instantiate(InventoryManager.LoadPrefab(this, subItemData), bone.transform.position, bone.transform.rotation) as GameObject;
        part.transform.parent = bone.transform;
        spawned.Add(part);
      }
      return spawned;
    }

    public int CompareTo(object obj)
    {
      if (obj == null) return 1;
      
      ItemData otherItem = obj as ItemData;
      if (otherItem != null)
			{
				int comparison = 0;
				// Needs a PlayerLevelManager instance.
				int playerLevel = Manager<PlayerLevelManager>.Instance.PlayerLevel;
				// With the player at level 5, items at levels 3 and 8 compare 3 against 8, so the
				// locked item sorts after. Items at levels 3 and 4 tie here and fall through to
				// the type check.
				if (playerLevel < otherItem.unlockAtLevel || playerLevel < unlockAtLevel)
				{
					comparison = unlockAtLevel.CompareTo(otherItem.unlockAtLevel);
				}
				else
				{
					comparison = 0;
				}

				if (comparison == 0)
				{
					comparison = (GetType().ToString()).CompareTo(otherItem.GetType().ToString());
					if (comparison == 0)
					{
						// Compares enum names, not enum values.
						comparison = currency.ToString().CompareTo(otherItem.currency.ToString());
						if (comparison == 0)
						{
							// try to compare price
							comparison = Cost.CompareTo(otherItem.Cost);
						}
					}
				}
				return comparison;	
      }
      else
      {
        // Anything that is not an ItemData throws, while null sorts first.
        throw new ArgumentException("obj is not an ItemData");
      }
    }

    #endregion Methods
  }

  [System.Serializable]
  [Expandable]
  public class ItemState
  {
    #region Fields

    public byte[] id = new byte[0];
    [Inspect] public bool unlocked;
    [Inspect] public bool owned;
    [Inspect] public bool equiped;

    [Inspect] public int quantity;
    #endregion Fields

    public ItemState()
    {

    }

    /// <summary>
    /// The copy shares the id array with the source.
    /// </summary>
    public ItemState(ItemState state)
    {
      id = state.id;
      unlocked = state.unlocked;
      owned = state.owned;
      equiped = state.equiped;
      quantity = state.quantity;
    }

    public override bool Equals(object obj)
    {
       ItemState itemState = obj as ItemState;
      
       // The cast routes this through the overloaded ==, which is object.Equals. A null itemState
       // gives true there without calling back into this method.
       if(itemState == (ItemState)null)
      {
        return false;
      }
      // Only logs; it does not affect the result.
      if (quantity > 0)
      {
        UDebug.Log("" + itemState.quantity + " == " + quantity);
      }
      // Ids match when they are the same array or hold the same bytes. Two null ids also match.
      return (itemState.id == id || (itemState.id != null && id != null && itemState.id.SequenceEqual(id)))
        && itemState.unlocked == unlocked
        && itemState.owned == owned
        && itemState.equiped == equiped
        && itemState.quantity == quantity;
    }

    public override int GetHashCode()
    {
      // Hashes the id bytes and every field, so states that are Equal hash alike. An empty id with
      // all flags false and quantity 0 gives 15699857.
      int hash = 17;
      if (id != null)
        foreach (byte b in id)
          hash = hash * 31 + b;
      hash = hash * 31 + unlocked.GetHashCode();
      hash = hash * 31 + owned.GetHashCode();
      hash = hash * 31 + equiped.GetHashCode();
      hash = hash * 31 + quantity;
      return hash;
    }

    public static bool operator !=(ItemState a, ItemState b)
    {
      // object.Equals lets either side be null.
      return !object.Equals(a, b);
    }

    public static bool operator ==(ItemState a, ItemState b)
    {
      return object.Equals(a, b);
    }
  }
