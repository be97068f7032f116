/// <summary>
/// Plain message screen; its OK button closes it, and init and dispose simply defer to BSFScreen.
/// </summary>
public class MessageScreen : BSFScreen
{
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

	//--------------------------------------------------
	// Methods
	//--------------------------------------------------

	public void OkButtonClicked()
	{
		Close();
	}
}
