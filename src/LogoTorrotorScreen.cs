/*
 * Second logo splash screen. When its animation ends it starts a coroutine on Universe that waits
 * until the Preloader reports Ready, then closes every view, shows HOME and enables the player's
 * camera if one exists.
 */
using System.Collections;

public class LogoTorrotorScreen : BSFScreen
{
	//--------------------------------------------------
	// Overrides
	//--------------------------------------------------
	
	public override void OnInit(Scaleform.Value _movie, int _instanceId)
	{
		base.OnInit(_movie, _instanceId);
	}

	//--------------------------------------------------
	// Methods
	//--------------------------------------------------

	public void OnAnimationOver()
	{
		Universe.Instance.StartCoroutine(WaitForDownload());
	}

	IEnumerator WaitForDownload()
	{
		// Polls once per frame until preloading is done.
		while(! Manager<Preloader>.Instance.Ready)
		{
			yield return null;
		}

		BSFManager.Instance.CloseAllView(false, false);
		UIScreenDefinition.HOME.ShowView();
		// Both the player and its camera behaviour are checked, since either may be absent at this
		// point.
		if (Player.Instance != null && Player.Instance.cameraBehaviour != null)
			Player.Instance.cameraBehaviour.GetComponent<UnityEngine.Camera>().enabled = true;
	}
}
