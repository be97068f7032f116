/*
 * Tutorial popup that relays button presses to a TutorialScanAction handed in by ShowPopup. The
 * dispatcher stays stored until OK or Cancel clears it; ChangeText, Skip and Cancel call it
 * without a null check, so they need a popup shown first.
 */
using UnityEngine;
using Scaleform;

public class TutorialScanScreen : BSFScreen 
{
    public TutorialScanScreen()
	{
        instance = this;
    }

    private static TutorialScanScreen instance = null;
    public static TutorialScanScreen Instance
    {
        get
        {
            return instance;
        }
    }
    
    private TutorialScanAction dispatcher;
	
	public override void OnInit( Value _movie, int _instanceId )
	{
        base.OnInit( _movie, _instanceId );

		// Reports the screen to Localytics.
		LocalyticsManager.SendScreen("SyncTutorial");
    }
	
	public void ShowPopup( TutorialScanAction _dispatcher, string _text, bool _cancel )
	{
        // Stored even when the movie is not loaded yet, so button handling still works.
        dispatcher = _dispatcher;
		
		if ( movie != null )
	        movie.InvokeOneWay( "ShowPopup", _text, _cancel );
    }
    
    public void Hide( bool _hide )
	{
		if ( movie != null )
	        movie.InvokeOneWay( "Hide", _hide );
	}
    
    public void ChangeText( bool _hide, string _bundleID, string _textID )
    {
        TextID textID = new TextID();
        textID.bundleID = _bundleID;
        textID.id = _textID;
        
        // The label change goes to the dispatcher rather than to this screen's movie.
        dispatcher.ChangeLabel( textID );
    }

    public void Skip()
    {
        // Passes true to the dispatcher's yes handler.
        dispatcher.YesButtonClicked( true );
    }

    public static bool firstScanDone = false;

    public void OkButtonClicked()
    {
        // The first OK answers the dispatcher and clears it; a later OK only hides the popup.
        if( dispatcher != null )
        {
            dispatcher.YesButtonClicked();
            dispatcher = null;
        }
        else
        {
            Hide( true );
        }
        
        AudioManager.Play("MenuForward");
    }
   
    public void CancelButtonClicked()
    {
        dispatcher.NoButtonClicked();
        dispatcher = null;       
        
        AudioManager.Play("MenuForward");
    }
}
