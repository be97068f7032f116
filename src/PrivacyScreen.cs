/*
 * Privacy screen that logs its display with Localytics when constructed and offers two exits. Back
 * closes only this screen; home closes every view and shows the home view.
 */
using UnityEngine;
using Scaleform;
using Com.Torrotor.Achievement;
using P31RestKit;

public class PrivacyScreen : BSFScreen 
{
	private static PrivacyScreen instance;

	public delegate void OnCloseDelegate();
	public event OnCloseDelegate onClose;
	
	public PrivacyScreen()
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
	public static PrivacyScreen Instance
	{
		get { return PrivacyScreen.instance; }
	}

	#endregion
	
	#region abstract methods
	
	#endregion
	#region builtin methods
	#endregion builtin methods
	#region override methods
	
	public override void Dispose()
	{
		//Rien a dispose
		base.Dispose();
	}

	#endregion
	
	#region public methods
	public void OnHome()
	{
		BSFManager.Instance.CloseAllView();
		AudioManager.Play("MenuBack");
		// Runs after all views are closed and before home is shown, so assets referenced only by
		// the closed views can be unloaded.
		Resources.UnloadUnusedAssets();
		UIScreenDefinition.HOME.ShowView();
	}
	public void OnBack()
	{
		this.Close();				
		AudioManager.Play("MenuBack");
	}


	#endregion
	
	#region private methods

	#endregion
	
	#region coroutine methods
	
	#endregion
	
}
