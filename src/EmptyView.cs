/*
 * Blank screen whose only extra step on init resets the preloader.
 */
using UnityEngine;
using Scaleform;

public class EmptyView : BSFScreen
{
    public override void OnInit(Value _movie, int _instanceId)
    {
        base.OnInit(_movie, this.instanceId);
        Manager<Preloader>.Instance.Reset();
    }
    
}
