/// <summary>
/// Logo splash screen; when the movie reports its animation is over, it shows the LOGO_TORROTOR
/// screen next.
/// </summary>
public class LogoRalreliaScreen : BSFScreen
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
		UIScreenDefinition.LOGO_TORROTOR.ShowView();
	}
}
