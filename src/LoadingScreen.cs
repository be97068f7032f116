/*
 * Waiter screen that BSFManager shows and hides through its onShowWaiter and onHideWaiter events.
 * The static OnReady callback is raised once on init and again on each Show, if anything is
 * attached.
 */
using System;

public class LoadingScreen : BSFScreen
{
	//--------------------------------------------------
	// Attributes
	//--------------------------------------------------
	
	public static Action OnReady;

	//--------------------------------------------------
	// Overrides
	//--------------------------------------------------
	
	public override void OnInit(Scaleform.Value _movie, int _instanceId)
	{
		// Sets movie and instance id directly instead of going through base.OnInit.
		movie = _movie;
		instanceId = _instanceId;
		if (OnReady != null)
			OnReady();

		BSFManager.Instance.onHideWaiter += Hide;
		BSFManager.Instance.onShowWaiter += Show;
	}

	public override void Dispose ()
	{
		// The handlers are removed so a disposed screen no longer receives show or hide calls from
		// the manager.
		BSFManager.Instance.onHideWaiter -= Hide;
		BSFManager.Instance.onShowWaiter -= Show;
		base.Dispose ();
	}

	public void Show()
	{
		movie.InvokeOneWay("show");
		if (OnReady != null)
			OnReady();
	}

	public void Hide()
	{
		movie.InvokeOneWay("hide");
	}
}
