/*
 * Shows and hides gesture prompts in its movie and mirrors the label as an in-game HUD message;
 * Instance is set on construction.
 */
using UnityEngine;
using Scaleform;

public class GesturesScreen : BSFScreen 
{
	public GesturesScreen()
	{
		instance = this;
	}

	private static GesturesScreen instance = null;
	public static GesturesScreen Instance
	{
		get
		{
			return instance;
		}
	}
	
	public override void OnInit( Value _movie, int _instanceId )
	{
		base.OnInit( _movie, _instanceId );
	}
	
	public void ShowGesture( string _name, string _label, int _loop )
	{
		// Asterisks are stripped for the movie, but the HUD gets the original label; for example,
		// "*Jump*" shows as "Jump".
		movie.InvokeOneWay( "ShowGesture", _name, _label.Replace("*",string.Empty), _loop );

		// An empty label shows no HUD message.
		if ( _label != string.Empty )
			IngameHudScreen.Instance.ShowMessage( _label , 0 );
	}

	public void HideGesture()
	{
		movie.InvokeOneWay( "HideAll" );
		IngameHudScreen.Instance.HideMessage();
	}
	
	public void HideLabel()
	{
		movie.InvokeOneWay( "HideLabel" );
		IngameHudScreen.Instance.HideMessage();
	}
}
