/*
 * Starts a Bluetooth scan for bands and hands the outcome to the next screen: a non-empty device
 * list opens the large result list and an empty one opens the error screen. On init it loads the
 * autoconnect, mute and remembered-device preferences into statics that the result and error
 * screens also read and change. It then starts the Bluetooth manager, registers its callbacks and
 * begins scanning. The mute and autoconnect toggles are written back to preferences at once.
 */
using UnityEngine;

public class BandSearchScreen : BSFScreen
{
    public const string LAST_DEVICE_KEY = "band-last";
    public const string AUTOCONNECT_KEY = "band-autoconnect";
    public const string MUTE_KEY = "band-mute";

    private static BandSearchScreen _instance = null;
    public static BandSearchScreen Instance { get {
            return _instance;
        }
    }

    /// <summary>
    /// Records the autoconnect setting as it was when this screen opened, before any toggle.
    /// </summary>
    public static bool had_autoconnect { get; set; }
    public static bool autoconnect { get; set; }
    public static bool mute { get; set; }
    public static string lastConnectedDevice { get; set; }

    public override void OnInit(Scaleform.Value _movie, int _instanceId)
    {
        _instance = this;
        base.OnInit(_movie, _instanceId);
        // Preferences store these flags as "1" or "0", and a missing key reads as off.
        had_autoconnect = autoconnect = PlayerPrefs.GetString(AUTOCONNECT_KEY, "0") == "1";
        mute = PlayerPrefs.GetString(MUTE_KEY, "0") == "1";
        lastConnectedDevice = PlayerPrefs.GetString(LAST_DEVICE_KEY, string.Empty);

        movie.InvokeOneWay("setOptions", new object[]{autoconnect, mute});

        BluetoothClientManager.Instance.StartBluetoothManager(ZenvivelBTClientManager.Instance);

        ZenvivelBTClientManager.Instance.SetDeviceListUpdatedCallback(SetDevices);
        ZenvivelBTClientManager.Instance.SetErrorCallback(Error);
        // Before the scan starts, the firmware-upload manager is told its upload finished and DFU
        // is disabled.
        BluetoothDFUManager.Instance.FirmwareUploadCompleted();
        BluetoothClientManager.Instance.DisableDFU();
        ZenvivelBTClientManager.Instance.StartBluetoothScan(true);
    }

    public override void Dispose() {
        _instance = null;
        base.Dispose();
    }

    public void OnCancel() {
        ZenvivelBTClientManager.Instance.StopBluetoothScan();
        Close();
        AudioManager.Play("MenuBack");
    }

    public void SetDevices(string[] deviceNames)
    {
        // Ignores list updates while a device is connected. A null or empty list counts as no band
        // found.
        if (ZenvivelBTClientManager.Instance.GetConnectedDeviceName() == string.Empty)
        {
            if (deviceNames != null && deviceNames.Length > 0)
            {
                string[] devicesRenamed = new string[deviceNames.Length];
                for (int i = 0; i < deviceNames.Length; i++)
                {
                    if (PlayerPrefs.HasKey("Device" + deviceNames[i]) == false)
                    {
                        PlayerPrefs.SetString("Device" + deviceNames[i], deviceNames[i]);
                    }
                    devicesRenamed[i] = PlayerPrefs.GetString("Device" + deviceNames[i]);
                }

                // Both arrays go to the result screen as JSON, raw names first and display names
                // second, followed by the localized connecting text.
                string result2 = JSonManager.ToJSon(devicesRenamed);
                string result = JSonManager.ToJSon(deviceNames);
                UIScreenDefinition.BAND_RESULT_LARGE.ShowPrompt(new object[] { result, result2, LocalizationManager.GetText("UI_BandResultLargeScreen", "tloc_connecting") });
                Close();
            }
            else
            {
                BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.NO_BAND_FOUND;
                UIScreenDefinition.BAND_ERROR.ShowPrompt();
                Close();
            }
        }
    }

    public void Error(ZenvivelBTData.ErrorType errorType)
    {
        Debug.LogError("ERROR : " + errorType.ToString());
        // A disconnect opens the error screen directly and manager errors go through
        // SetDevices(null). The remaining cases only set the static message that the next error
        // screen will read.
        if (errorType == ZenvivelBTData.ErrorType.DEVICE_WAS_DISCONNECTED)
        {
            BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.DEVICE_DISCONNECTED;
            UIScreenDefinition.BAND_ERROR.ShowPrompt();
            Close();
        }
        else if (errorType == ZenvivelBTData.ErrorType.ERROR_FROM_BAND)
        {
            BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.ERROR_FROM_BAND;
        }
        else if (errorType == ZenvivelBTData.ErrorType.FAIL_TO_CONNECT)
        {
            BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.FAILED_TO_CONNECT;
        }
        else if (errorType == ZenvivelBTData.ErrorType.MANAGER_STOPPED)
        {
            // With no connected device, SetDevices(null) opens the error screen with the no-band
            // message and closes this screen. The Bluetooth message is assigned only after that
            // call returns.
            SetDevices(null);
            BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.BLUETOOTH_ERROR;
        }
        else if (errorType == ZenvivelBTData.ErrorType.BAD_MANAGER_STATE)
        {
            SetDevices(null);
            BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.BLUETOOTH_ERROR;
        }
        else if (errorType == ZenvivelBTData.ErrorType.UNSUPPORTED) {
            BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.UNEXPECTED_ERROR;
        }
        else
        {
            BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.UNEXPECTED_ERROR;
        }
            
    }

    public void OnMute() {
        mute = !mute;
        PlayerPrefs.SetString(MUTE_KEY, mute ? "1" : "0");
    }

    public void OnAutoConnect() {
        // Turning autoconnect on or off forgets the remembered device, so the next band that
        // connects while autoconnect is on becomes the remembered one.
        autoconnect = !autoconnect;
        lastConnectedDevice = string.Empty;
        PlayerPrefs.SetString(AUTOCONNECT_KEY, autoconnect ? "1" : "0");
        PlayerPrefs.SetString(LAST_DEVICE_KEY, string.Empty);
    }
}
