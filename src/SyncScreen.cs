/*
 * Sync hub screen: it shows the last sync date and user info, lists promo items from the
 * inventory, and routes to band search or back home. OnInit clears the scan info, closes the HUD,
 * registers for updates and starts a coroutine that adds promo items one per frame. Update shows,
 * refreshes and hides the combo timer from the reward manager.
 */
using System.Collections;
using UnityEngine;
using Scaleform;

public class SyncScreen : BSFScreen, IUpdatable 
{
    private static SyncScreen instance;
    public static SyncScreen Instance { get { return instance; } }

    /// <summary>
    /// Plain data shape that is converted to an ActionScript StoreItem object for the movie.
    /// </summary>
    public class PromoItem
    {
        public string id;
        public string name;
        public string description;

        public PromoItem( string id, string name, string description )
        {
            this.id = id;
            this.name = name;
            this.description = description;
        }
    }

    public override void OnInit( Value _movie, int _instanceId )
    {
        instance = this;

        base.OnInit( _movie, _instanceId );
        
        // With no active profile the last-sync date is not set.
        if (Preference.ActiveProfile != null)
            movie.InvokeOneWay("setLastSync", Preference.ActiveProfile.TimeStamp.ToLongDateString());
        
        movie.InvokeOneWay("setUserInfo", Manager<UserManager>.Instance.Sparks, Manager<StatsManager>.Instance.BestScore.ToString());
        
		Manager<GameManager>.Instance.SetScanInfo(string.Empty, false);
		
		if(HudScreen.Instance != null)
			HudScreen.Instance.Close();
		
		Manager<UpdateManager>.Instance.Register(this);

        // Runs on Universe, since this screen is not a MonoBehaviour.
        Universe.Instance.StartCoroutine(AsyncLoadInventory());
    }

    private IEnumerator AsyncLoadInventory()
    {
        if (Manager<InventoryManager>.Instance.Items != null)
        {            
            foreach(ItemData data in Manager<InventoryManager>.Instance.Items)
            {
                // Exact type match, so subclasses of PromoData are left out.
                if (data.GetType() == typeof(PromoData))
                {
                    PromoItem item = new PromoItem(data.ID.ToString(), data.itemName, data.description);
                    Scaleform.Value value = Scaleform.Value.ConvertToASObject(item, BSFManager.Instance,"com.torrotor.project.asset.screen.store.StoreItem");
                    
                    Texture icon = InventoryManager.LoadIcon(data);
                    
                    // The icon goes into the shared "IconBuffer" texture just before addItem, so
                    // each item is added while its icon is in the buffer.
                    if (icon)
                        BSFManager.Instance.SFMgr.ReplaceTexture(BSFManager.Instance.GetID(), "IconBuffer", icon);

                    movie.InvokeOneWay("addItem",value);
                }

                // Yields after every item, promo or not, spreading the loading over frames.
                yield return null;
            }
        }
       
        yield break;
    }

    public override void Dispose()
    {   
		Manager<UpdateManager>.Instance.Unregister(this);
		
        base.Dispose();
        instance = null;
    }

    public void OnBack()
    {
        // In the non-tutorial branch this does not close the screen itself.
        if (Manager<GameManager>.Instance.Tutorial == false)
        {
            UIScreenDefinition.HUD.ShowPrompt();
            UIScreenDefinition.HOME.ShowView();
        }
        else
        {
            TutorialScreen.Instance.ChangeHighlight(true);
            IngameHudScreen.Instance.ShowDisplay();

            TutorialScreen.Instance.Hide(false);

            Close();
        }
    }

    public void OnQrCode()
    {
    }

    public void OnSyncBand()
    {
        UIScreenDefinition.BAND_SEARCH.ShowPrompt();

        AudioManager.Play("MenuForward");
    }

    /// <summary>
    /// Updates user info and awards, then loads the scan vortex scene and stops level generation.
    /// </summary>
    public void OnCheat()
    {
        GiftReceived();

		BSFManager.Instance.CloseUserInfo();
		UnityEngine.Application.LoadLevel("ScanVortexScene");
		
		Manager<LevelGeneratorManager>.Instance.StopGenerator();
    }

	/// <summary>
	/// Same routing as OnBack, plus the back sound.
	/// </summary>
	public void BackButtonClicked()
	{
        if (Manager<GameManager>.Instance.Tutorial == false)
        {
            UIScreenDefinition.HUD.ShowPrompt();
            UIScreenDefinition.HOME.ShowView();
        }
        else
        {
            TutorialScreen.Instance.ChangeHighlight(true);
            IngameHudScreen.Instance.ShowDisplay();

            TutorialScreen.Instance.Hide(false);

            Close();
        }

		AudioManager.Play("MenuBack");
	}

	public void GiftReceived()
	{
		// Sends current energy where OnInit sends sparks.
		movie.InvokeOneWay("setUserInfo", Manager<EnergyManager>.Instance.Energy, Manager<StatsManager>.Instance.BestScore.ToString());
		
		Award();
	}
	
	public static void Award()
	{
		// Only flags the player to wait for its transform; no reward is granted here.
		Player.Instance.waitForTransform = true;
	}

    private bool showTimer = false;
    public void Update()
    {
        // Shows the timer once the combo timer turns positive, then refreshes it every frame; it
        // hides only when the value drops below zero, so exactly 0 stays shown.
        if( !showTimer && Manager<RewardManager>.Instance.comboTimer > 0 )
        {
            showTimer = true;
            movie.InvokeOneWay("showTimer", Manager<RewardManager>.Instance.comboTimer.ToString());
        }
        else if( showTimer )
        {
            movie.InvokeOneWay("updateTimer", Manager<RewardManager>.Instance.comboTimer.ToString());
            if (Manager<RewardManager>.Instance.comboTimer < 0)
            {
                movie.InvokeOneWay("hideTimer");
                showTimer = false;
            }

        }
    }
}
