/*
 * Shows a band connection error that callers choose through the static errorMessage, which they
 * set before BAND_ERROR is opened. On init it reloads the band preferences into the shared statics
 * on BandSearchScreen. It then maps the error to localized text and sends both the options and the
 * message to the movie. Its buttons either retry the search or cancel, or they toggle and save the
 * mute and autoconnect flags.
 */
using UnityEngine;

public class BandErrorScreen : BSFScreen
{
    public enum ErrorMessageType
    {
        NO_BAND_FOUND,
        DEVICE_DISCONNECTED,
        FAILED_TO_CONNECT,
        ERROR_FROM_BAND,
        BLUETOOTH_ERROR,
        UNEXPECTED_ERROR
    }

	private static BandErrorScreen _instance = null;
	public static BandErrorScreen Instance {
		get {
			return _instance;
		}
	}
    
    /// <summary>
    /// Static so callers can choose the message before this screen exists; it is read only in
    /// OnInit, so a later change does not update an open screen.
    /// </summary>
    public static ErrorMessageType errorMessage;

	public override void OnInit(Scaleform.Value _movie, int _instanceId) {
		_instance = this;
        base.OnInit(_movie, _instanceId);

        // Uses the same preference keys and the same "1"/"0" encoding as the constants on
        // BandSearchScreen; a missing key means off and no remembered device.
        BandSearchScreen.autoconnect = PlayerPrefs.GetString("band-autoconnect", "0") == "1";
        BandSearchScreen.mute = PlayerPrefs.GetString("band-mute", "0") == "1";
        BandSearchScreen.lastConnectedDevice = PlayerPrefs.GetString("band-last", string.Empty);

        string message = string.Empty;
        switch (errorMessage)
        {
            case ErrorMessageType.NO_BAND_FOUND:
                message = LocalizationManager.GetText("UI_BandErrorScreen", "tloc_notFound");
                break;
            case ErrorMessageType.DEVICE_DISCONNECTED:
                message = LocalizationManager.GetText("UI_BandErrorScreen", "tloc_deviceDisconnected");
                break;
            case ErrorMessageType.FAILED_TO_CONNECT:
                message = LocalizationManager.GetText("UI_BandErrorScreen", "tloc_failedConnect");
                break;
            case ErrorMessageType.ERROR_FROM_BAND:
                message = LocalizationManager.GetText("UI_BandErrorScreen", "tloc_bandError");
                break;
            case ErrorMessageType.BLUETOOTH_ERROR:
                message = LocalizationManager.GetText("UI_BandErrorScreen", "tloc_bluetoothError");
                break;
            case ErrorMessageType.UNEXPECTED_ERROR:
                message = LocalizationManager.GetText("UI_BandErrorScreen", "tloc_unexpectedError");
                break;
        }

        movie.InvokeOneWay("setOptions", new object[]{BandSearchScreen.autoconnect, BandSearchScreen.mute});
        movie.InvokeOneWay("setMessage", new object[]{message});
	}

    public override void Dispose() {
        _instance = null;
        base.Dispose();
    }

    public void OnCancel() {
        Close();
        
        AudioManager.Play("MenuBack");
    }

    public void OnRetry () {
        // The search prompt is opened before this screen closes.
        UIScreenDefinition.BAND_SEARCH.ShowPrompt();
        Close();

        AudioManager.Play("MenuForward");
    }

    public void OnMute() {
        BandSearchScreen.mute = !BandSearchScreen.mute;
        PlayerPrefs.SetString("band-mute", BandSearchScreen.mute ? "1" : "0");
    }

    public void OnAutoConnect() {
        BandSearchScreen.autoconnect = !BandSearchScreen.autoconnect;
        // Toggling autoconnect either way forgets the remembered band, both in memory and in
        // preferences, so a new band must be picked before autoconnect applies.
        BandSearchScreen.lastConnectedDevice = string.Empty;
        PlayerPrefs.SetString("band-autoconnect", BandSearchScreen.autoconnect ? "1" : "0");
        PlayerPrefs.SetString("band-last", string.Empty);
    }
}
