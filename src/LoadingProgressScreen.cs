/*
 * Adds one to a counter on each Update call, capping it at 100, and sends it to the movie, so the
 * bar advances with call count rather than with any measured load.
 */
using UnityEngine;

public class LoadingProgressScreen : BSFScreen, IUpdatable
{
	private float progress = 0f;
	
	//--------------------------------------------------
	// Overrides
	//--------------------------------------------------
	
	public override void OnInit(Scaleform.Value _movie, int _instanceId)
	{
		base.OnInit(_movie, _instanceId);
	}
	
	public override void Dispose()
	{
		base.Dispose();
	}

	public void Update()
	{
		progress ++;
		if (progress >= 100)
			progress = 100;
			
		movie.InvokeOneWay("updateProgress", new object[]{ progress });
	}
}
