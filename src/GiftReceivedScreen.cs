/*
 * Notice screen that closes and plays the forward sound when dismissed.
 */
using UnityEngine;
using Scaleform;

public class GiftReceivedScreen : BSFScreen 
{
    public override void OnInit( Value _movie, int _instanceId )
    {
        base.OnInit( _movie, _instanceId );
    }

    public void OnClose()
    {   
        Close();
        
        AudioManager.Play("MenuForward");
    }

}
