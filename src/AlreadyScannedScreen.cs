/*
 * Dismisses the already-scanned notice: OK sends the unlock flow home, then closes.
 */
using UnityEngine;

public class AlreadyScannedScreen : BSFScreen
{
    public override void OnInit(Scaleform.Value _movie, int _instanceId)
    {
        base.OnInit(_movie, _instanceId);
    }

    public void OkButtonClicked ()
    {
		UnlockScreen.Instance.BackToHomeScreen();
        Close();
    }
}
