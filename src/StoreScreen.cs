/*
 * Fills the store view with the items of one category and handles buying, equipping and leaving.
 * ShowInventory picks the item type and OnInit marks the movie as ready; whichever of the two runs
 * last starts a coroutine. That coroutine sends the matching unlocked items to the movie one per
 * frame, with subtype headers, lock states and icons. Purchases update a saved order counter and
 * report analytics, and the sparks total is pushed to the movie whenever it changes while the
 * screen is open. Dispose stops the loading coroutine and unsubscribes from sparks updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class StoreScreen : BSFScreen
{
    /// <summary>
    /// Plain data converted into a Flash-side store item object for each row; header rows reuse it
    /// with only the description and a type of "HeaderData" filled in.
    /// </summary>
    public class StoreItem
    {
        public string id = null;
        public int currency = 0;
        public int value = 0;
        public string name = null;
        public string description = null;
        public bool owned = false;
        public bool equiped = false;
        public string type = null;
        public bool forceLock = false;
        public bool isSpecial = false;

        public StoreItem(string id, int currency, int value, string name, string description, bool owned, bool equiped, string type, bool forceLock = false, bool isSpecial = false)
        {
            this.id = id;
            this.currency = currency;
            this.value = value;
            this.name = name;
            this.description = description;
            this.owned = owned;
            this.equiped = equiped;
            this.type = type;
            this.forceLock = forceLock;
            this.isSpecial = isSpecial;

        }
    }

    private bool _inited = false;
    private string typeCategory = "default";
    private Type _category = null;
    private IEnumerator loadItemCoroutine;
    private bool _abortCoroutine = false;
    private string _iconID;

    /// <summary>
    /// Maps each ItemData.Type value to the data class whose instances and subclasses belong to
    /// that store category.
    /// </summary>
    private static Dictionary<int, Type> storeTypes;

    private static StoreScreen _instance = null;
    public static StoreScreen Instance
    {
        get
        {
            return _instance;
        }
    }

    static StoreScreen()
    {
        storeTypes = new Dictionary<int, Type>()
        {
            {(int)ItemData.Type.HAT, typeof(HatData)},
            {(int)ItemData.Type.SKILL, typeof(SkillData)},
            {(int)ItemData.Type.PROJECTILE, typeof(ProjectileData)},
            {(int)ItemData.Type.JUMP, typeof(JumpData)},
            {(int)ItemData.Type.BOOSTER, typeof(BoosterData)},
        };
    }

    public StoreScreen()
    {
        _instance = this;
    }

    public override void Dispose()
    {
        // The flag makes the loading loop break if it resumes, alongside stopping the coroutine
        // itself.
        _abortCoroutine = true;
        Universe.Instance.StopCoroutine(loadItemCoroutine);
        Manager<UserManager>.Instance.OnSparksChanged -= OnMoneyChanged;
        base.Dispose();
    }

    public void OnMoneyChanged(object sender, int value)
    {
        if (movie != null)
            movie.InvokeOneWay("setCurrencies", new object[]{ Manager<UserManager>.Instance.Sparks });
    }

    public override void OnInit(Scaleform.Value movie, int instanceId)
    {
        base.OnInit(movie, instanceId);

        Manager<UserManager>.Instance.OnSparksChanged += OnMoneyChanged;

        // If ShowInventory ran before the movie was ready, the chosen category is shown now;
        // otherwise ShowInventory will show it once it is called.
        if (_category != null)
            ShowFlashInventory();

        _inited = true;
    }

    public void ShowInventory(int category_id)
    {
        // An id with no case keeps the previous analytics name, and the storeTypes lookup below
        // throws KeyNotFoundException for an id the dictionary does not contain.
        switch(category_id)
        {
            case (int)ItemData.Type.HAT:
                typeCategory = "Hats";
                break;
            case (int)ItemData.Type.SKILL:
                typeCategory = "Skills";
                break;
            case (int)ItemData.Type.PROJECTILE:
                typeCategory = "Projectile";
                break;
            case (int)ItemData.Type.JUMP:
                typeCategory = "Jumps";
                break;
            case (int)ItemData.Type.BOOSTER:
                typeCategory = "Boosters";
                break;
        }
        LocalyticsManager.SendScreen(typeCategory);

        _category = storeTypes[category_id];

        if (_inited)
            ShowFlashInventory();
    }

    void ShowFlashInventory()
    {
        movie.InvokeOneWay("setCurrencies", new object[]{ Manager<UserManager>.Instance.Sparks });

        loadItemCoroutine = AsyncLoadInventory();

        Universe.Instance.StartCoroutine(loadItemCoroutine);
    }

    IEnumerator AsyncLoadInventory()
    {
        if (Manager<InventoryManager>.Instance.Items != null)
        {
            List<ItemData> sortedItems = Manager<InventoryManager>.Instance.Items;
            // Sorts the inventory manager's own list in place using the items' default comparison,
            // so headers and items appear in that order.
            sortedItems.Sort();

            List<string> subTypeNames = new List<string>();

            foreach (ItemData item in sortedItems)
            {
                // Checked before each item so that a disposed screen stops sending rows.
                if(_abortCoroutine) break;

                if ((item.GetType() == _category || item.GetType().IsSubclassOf(_category)) && item.currentState.unlocked)
                {
                    // Subclass items get a header row before the first item of each concrete
                    // subtype, tracked by type name in subTypeNames; the header text is the item's
                    // subtype.
                    if (item.GetType().IsSubclassOf(_category))
                    {
                        var headerValue = Scaleform.Value.ConvertToASObject(new StoreItem(string.Empty, 0, 0, string.Empty,
                           ((SkillData)item).subtype, false, false, "HeaderData"), BSFManager.Instance, "com.torrotor.project.asset.screen.store.StoreItem");

                        if (subTypeNames.Contains(item.GetType().ToString()) == false)
                        {
                            subTypeNames.Add(item.GetType().ToString());
                            movie.InvokeOneWay("addItem", new object[] { headerValue });
                        }
                    }

                    //because checking this requires iterating through available items, we only do it if a projectile item is present
                    bool forceLock = false;
                    // A projectile skill is locked while no projectile item is owned; the check
                    // runs only for that item type because it scans the owned items.
                    if (_category == storeTypes[(int)ItemData.Type.SKILL] && item.GetType() == typeof(ProjectileSkillData))
                        forceLock = (HasAtLeastOneProjectile() == false);

                    // Items above the player's level are shown with the locked name and forced
                    // locked. Their description is the level-needed text with <lvl> replaced, so
                    // an unlockAtLevel of 5 gives "5".
                    StoreItem storeItem = (item.unlockAtLevel <= Manager<PlayerLevelManager>.Instance.PlayerLevel) ?
                        new StoreItem(item.ID.ToString(), (int)item.currency, item.Cost, item.itemName, item.description,
                            item.currentState.owned, item.currentState.equiped, item.GetType().Name, forceLock, item.isSpecial) :
                        new StoreItem(item.ID.ToString(), (int)item.currency, item.Cost, LocalizationManager.GetText("UI_StoreScreen", "item_locked"),
                            LocalizationManager.GetText("UI_StoreScreen", "level_needed").Replace("<lvl>", item.unlockAtLevel.ToString()), item.currentState.owned, item.currentState.equiped, item.GetType().Name, true, item.isSpecial);


                    var value = Scaleform.Value.ConvertToASObject(storeItem, BSFManager.Instance, "com.torrotor.project.asset.screen.store.StoreItem");

                    // The single IconBuffer texture is overwritten just before each item's addItem
                    // call.
                    Texture texture = InventoryManager.LoadIcon(item);
                    if (texture)
                        BSFManager.Instance.SFMgr.ReplaceTexture(BSFManager.Instance.GetID(), "IconBuffer", texture);

                    movie.InvokeOneWay("addItem", new object[]{ value });
                }

                // Yields after every inventory item, matched or not, so a list of 200 items takes
                // 200 frames.
                yield return null;
            }
        }
    }

    private bool HasAtLeastOneProjectile()
    {
        bool result = false;
        ItemData[] items = Manager<InventoryManager>.Instance.Owned;

        foreach (ItemData data in items)
        {
            // Matches the exact ProjectileData type only, not its subclasses.
            if (data.GetType() == storeTypes[(int)ItemData.Type.PROJECTILE])
            {
                result = true;
                break;
            }
        }

        return result;
    }

    public void SetBuyIcon(string id)
    {
        // The id goes through a field because LoadBuyIcon reads it when it runs.
        _iconID = id;
        Universe.Instance.StartCoroutine(LoadBuyIcon());
    }

    public IEnumerator LoadBuyIcon()
    {
        ItemData data = Manager<InventoryManager>.Instance.GetItem(_iconID);

        Texture texture = InventoryManager.LoadIcon(data);
        if (texture)
            BSFManager.Instance.SFMgr.ReplaceTexture(BSFManager.Instance.GetID(), "IconBuffer", texture);

        // The popup is requested after the icon buffer holds this item's icon.
        movie.InvokeOneWay("ShowBuyPopup", new object[]{});

        yield return null;
    }

    public void BuyItem(int cost, string itemGUID)
    {
        
        ItemData item = Manager<InventoryManager>.Instance.BuyItem(itemGUID);

        string currencyType = "";
        int nbOrder = 0;

        // The order count is kept in the active profile; with no stored value, the first purchase
        // becomes order 1.
        if(Preference.ActiveProfile.HasKey( "ORDERNUMBER" ))
            nbOrder = Preference.ActiveProfile.GetValue<int>( "ORDERNUMBER" );
        
        nbOrder++;
        // Only spark-priced items get a currency suffix: a cost of 200 is reported as "200
        // Sparks", and other currencies as just "200". The cost parameter is used only for this
        // report.
        if(item.currency==ItemData.Currency.Spark)
            currencyType = " Sparks";
        
        Dictionary<string,string> buyParams = new Dictionary<string, string>();
        buyParams.Add("Buy", item.name);
        buyParams.Add("Price", cost + currencyType);
        buyParams.Add("Category", typeCategory);
        buyParams.Add("Order-Number", nbOrder.ToString());
        LocalyticsManager.SendEvent("Store", buyParams);

        Preference.ActiveProfile.SetValue( "ORDERNUMBER", nbOrder );
        UDebug.Log("You have now bought " + Preference.ActiveProfile.GetValue<int>( "ORDERNUMBER" ) + " items");
    }

    public void EquipItem(string itemGUID)
    {
        AudioManager.Play("MenuEquip");

        Manager<InventoryManager>.Instance.EquipItem(itemGUID);

        movie.Invoke("equipItemVisualy", new object[]{});
    }

    public void BackButtonClicked()
    {
        // The argument 5 is passed to the equip view as it is, and unused assets are unloaded
        // after leaving the store.
        UIScreenDefinition.EQUIP.ShowView(new object[]{ 5 });
        AudioManager.Play("MenuBack");
        Resources.UnloadUnusedAssets();
    }

    public void HomeButtonClicked()
    {
        // Closes every open view before showing home.
        BSFManager.Instance.CloseAllView();
        AudioManager.Play("MenuBack");
        Resources.UnloadUnusedAssets();
        UIScreenDefinition.HOME.ShowView(new object[]{});
    }
}
