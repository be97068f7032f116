/*
 * Plain prompt that closes itself when its close button is clicked.
 */
using UnityEngine;
using Scaleform;


public class ExtraInfoScreen : BSFScreen
{
    public override void OnInit(Value _movie, int _instanceId)
    {
        base.OnInit(_movie, _instanceId);
    }
    
    public void CloseButtonClicked()
    {
    	Close();
    }
}
