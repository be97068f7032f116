/*
 * Help screen that reports its view to Localytics and loads a localized title and description for
 * the selected topic.
 */
using UnityEngine;
using Scaleform;

public class HowToPlayScreen : BSFScreen 
{
    public override void OnInit( Value _movie, int _instanceId )
    {
        base.OnInit( _movie, _instanceId );

        LocalyticsManager.SendScreen("HowToPlay");   
    }
    
    public void ChangeText( int index )
    {
        string sujet = string.Empty;

        // Indexes 1 to 8 map to topics; any other value leaves the subject empty, producing keys
        // "How__Tit" and "How__Des".
        switch( index )
        {
            case 1 : sujet = "EnergyCells"; break;
            case 2 : sujet = "Shoot"; break;
            case 3 : sujet = "DoubleJump"; break;
            case 4 : sujet = "Dash"; break;
            case 5 : sujet = "Slam"; break;
            case 6 : sujet = "Crates"; break;
            case 7 : sujet = "Scoreboard"; break;
            case 8 : sujet = "Power"; break;
        }

        UDebug.Log("subjet : " + sujet);

        // For example, index 3 looks up "How_DoubleJump_Tit" and "How_DoubleJump_Des" in the
        // UI_HowToPlayScreen bundle.
        string title = LocalizationManager.GetText("UI_HowToPlayScreen", "How_"+sujet+"_Tit");
        string text = LocalizationManager.GetText("UI_HowToPlayScreen", "How_"+sujet+"_Des");
        
        movie.Invoke( "localize", title, text );
    }
}
