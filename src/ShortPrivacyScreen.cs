/*
 * Privacy screen that can also open a link. PromptURL stores a URL and asks the movie to show a
 * prompt; LaunchURL later opens the stored URL with Application.OpenURL. It logs its display with
 * Localytics on construction and has the same back and home exits as PrivacyScreen.
 */
using System;
using UnityEngine;
using Scaleform;
using Com.Torrotor.Achievement;
using P31RestKit;

public class ShortPrivacyScreen : BSFScreen 
{
	private static ShortPrivacyScreen instance;

	public delegate void OnCloseDelegate();
	public event OnCloseDelegate onClose;
	
	/// <summary>
	/// Set only by PromptURL; LaunchURL opens whatever was stored last.
	/// </summary>
	string url;
	
	public ShortPrivacyScreen()
	{
		// The most recently constructed screen becomes the one Instance returns.
		instance = this;
		LocalyticsManager.SendScreen("Privacy");
	}
	
	#region event
	
	#endregion
	#region enum
	
	#endregion
	#region delegation
	
	#endregion
	
	#region not controllers
	
	#endregion
	
	#region properties
	public static ShortPrivacyScreen Instance
	{
		get { return ShortPrivacyScreen.instance; }
	}

	#endregion
	
	#region abstract methods
	
	#endregion
	#region builtin methods
	#endregion builtin methods
	#region override methods
	
	public override void Dispose()
	{
		base.Dispose();
	}
	
	#endregion
	
	#region public methods
	public void OnHome()
	{
		BSFManager.Instance.CloseAllView();
		AudioManager.Play("MenuBack");
		Resources.UnloadUnusedAssets();
		UIScreenDefinition.HOME.ShowView();
	}
	public void OnBack()
	{
		this.Close();
		AudioManager.Play("MenuBack");
	}
	public void PromptURL(String url)
	{
		this.url = url;
		this.movie.InvokeOneWay("promptURL");
	}
	public void LaunchURL()
	{
		Application.OpenURL(url);
	}

	#endregion
	
	#region private methods
	
	#endregion
	
	#region coroutine methods
	
	#endregion
	
}
