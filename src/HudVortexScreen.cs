/*
 * Small HUD that shows sparks and batteries. On init it pushes both current values and subscribes
 * to spark changes only; Dispose removes that subscription. AddBattery asks the movie to add a
 * battery. Each movie call is skipped while movie is null.
 */
using UnityEngine;
using Scaleform;

public class HudVortexScreen : BSFScreen
{
    /// <summary>
    /// Set by the constructor and cleared in Dispose.
    /// </summary>
    private static HudVortexScreen instance = null;
    public static HudVortexScreen Instance
    {
    	get { return instance; }
    }

    public HudVortexScreen()
    {
    	instance = this;
    }

    public override void OnInit(Value movie, int instanceId)
    {   
        base.OnInit(movie, instanceId);
        
        if (movie != null) {
			movie.InvokeOneWay("setSparks",  Manager<UserManager>.Instance.Sparks);
		}
        if (movie != null) {
			movie.InvokeOneWay("setBattery", Manager<UserManager>.Instance.BatteriesInGame);
		}
        Manager<UserManager>.Instance.OnSparksChanged += OnSparksChanged;
    }

    public override void Dispose()
    {
        base.Dispose();

        instance = null;
        
        Manager<UserManager>.Instance.OnSparksChanged -= OnSparksChanged;
    }

    /// <summary>
    /// Ignores the event's value and sends the current Sparks total from UserManager.
    /// </summary>
    void OnSparksChanged(object sender, int value)
    {
    	if (movie != null) {
			movie.InvokeOneWay("setSparks",  Manager<UserManager>.Instance.Sparks);
		}
    }
    void OnBatteryChanged()
    {
        if (movie != null) {
			movie.InvokeOneWay("setBattery", Manager<UserManager>.Instance.BatteriesInGame);
		}
    }
    
    public void AddBattery()
    {
    	if (movie != null) {
			movie.InvokeOneWay("addBattery");
		}
    }

}
