/*
 * Stats screen. OnInit logs the view and sends every row from FormattedStatData.Stats to the movie
 * through setStat. How the buttons leave depends on caller. When the caller is the score screen,
 * home goes through a Preloader reset. When the caller is home, it shows the home view directly.
 * Retry resets and respawns the player once loading ends.
 */
using System.Collections;
using System.Collections.Generic;
using Com.Torrotor.Achievement;
using Scaleform;

public class StatsScreen : BSFScreen
{

	/// <summary>
	/// Handled values are "SCORE_SCREEN", which the score screen passes when it opens this screen,
	/// and "HOME". Any other value, null included, makes HomeButtonClicked only play the back
	/// sound.
	/// </summary>
	private string caller;

	#region event
	#endregion
	#region enum
	#endregion
	#region delegation
	#endregion
	#region not controllers
	#endregion
	#region properties
	#endregion
	#region abstract methods
	#endregion
	#region builtin methods
	#endregion builtin methods
	#region override methods

	public override void OnInit(Value _movie, int _instanceId)
	{
		LocalyticsManager.SendScreen("My-Stats");
		base.OnInit(_movie, _instanceId);

		// Stats is read once here, and each Value is sent in list order.
		foreach (Value stat in FormattedStatData.Stats)
		{
			this.movie.InvokeOneWay("setStat", stat);
		}
	}

	#endregion
	#region public methods
	public void SetCaller(string _caller)
	{
		this.caller = _caller;
	}
	public void HomeButtonClicked()
	{
		if (caller == "SCORE_SCREEN")
		{
			Preloader.OnLoaded += new GenericEventHandler(Reseted);
			Manager<Preloader>.Instance.Reset();
		}
		else if (caller == "HOME")
		{
			UIScreenDefinition.HOME.ShowView();
			this.Close();
		}
		AudioManager.Play("MenuBack");
	}

	public void ScoreButtonClicked()
	{

		// Closes only this screen; unlike the home path, it neither resets the Preloader nor shows
		// another view.
		this.Close();
	}

	public void RetryButtonClicked()
	{
		Preloader.OnLoaded += new GenericEventHandler(Restarted);
		Manager<Preloader>.Instance.Reset(true);
	}
	#endregion
	#region private methods
	private void Reseted()
	{
		UIScreenDefinition.HOME.ShowView();
		UIScreenDefinition.HUD.ShowPrompt();
		// A new delegate built from the same method still removes the earlier subscription,
		// because delegates compare by target and method.
		Preloader.OnLoaded -= new GenericEventHandler(Reseted);
		this.Close();
	}

	private void Restarted()
	{
		Preloader.OnLoaded -= new GenericEventHandler(Restarted);
		BSFManager.Instance.CloseAllView();
		Universe.Instance.StartCoroutine(WaitForPlayer());
	}

	private System.Collections.IEnumerator WaitForPlayer()
	{
		while (Player.Instance == null || Player.Instance.Machine == null)
		{
			yield return null;
		}
		Player.Instance.Machine.SwitchState(new PlayerRespawnState(Player.Instance.Machine, Player.Instance));
		GameManager.StartRun();
		UIScreenDefinition.INGAME_HUD.ShowPrompt();
	}
	#endregion
	#region coroutine methods
	#endregion
}
