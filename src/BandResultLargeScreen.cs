/*
 * Lists the bands found and connects to one of them through a chain of client callbacks: connect,
 * check for update, send the mute setting, read activity, then open the band-selected screen with
 * the energy values. A band is connected either from the user's pick or automatically, when
 * autoconnect is on and the remembered device appears in the list. Any reported error clears the
 * chosen band, opens the error screen with a matching message and closes this screen. Closing also
 * stops the scan and sends an options analytics event.
 */
using UnityEngine;
using System.Collections.Generic;

public class BandResultLargeScreen : BSFScreen
{
    private static BandResultLargeScreen _instance = null;
    public static BandResultLargeScreen Instance { get {
            return _instance;
        }
    }

    private bool bandSelected = false;
    private string bandName = string.Empty;

    /// <summary>
    /// Static so the last energy and full-cell values read from the band stay available after this
    /// screen closes.
    /// </summary>
    public static int lastEnergyRetrieved { get; set; }
    public static int lastCellFullRetrieved { get; set; }

    public override void OnInit(Scaleform.Value _movie, int _instanceId) {
        _instance = this;
        base.OnInit(_movie, _instanceId);

        ZenvivelBTClientManager.Instance.SetErrorCallback(Error);
        ZenvivelBTClientManager.Instance.SetDeviceListUpdatedCallback(SetDevices);
        CheckAutoconnect();
    }

    /// <summary>
    /// Handles the devices already known when the screen opens; SetDevices repeats the same check
    /// for later list updates. The first match wins, and no connect happens when autoconnect is
    /// off.
    /// </summary>
    public void CheckAutoconnect () {
        var deviceNames = ZenvivelBTClientManager.Instance.GetDeviceList();
        for (int i = 0; i < deviceNames.Count; i++) {
            if (BandSearchScreen.autoconnect && deviceNames[i].Equals(BandSearchScreen.lastConnectedDevice)) {
                bandName = BandSearchScreen.lastConnectedDevice;
                ZenvivelBTClientManager.Instance.SetDidConnectToDeviceCallback(DeviceConnected);
                ZenvivelBTClientManager.Instance.ConnectToDevice(BandSearchScreen.lastConnectedDevice);
                break;
            }
        }
    }

    public override void Dispose() {

        HomeScreen.Instance.AllowOptions(true);
        _instance = null;

        base.Dispose();
    }

    public void OnClose() {
        ZenvivelBTClientManager.Instance.StopBluetoothScan();
        Close();
        AudioManager.Play("MenuBack");

        // Maps a control sensitivity of 0.5..2.0 onto 100..0 percent and then buckets it; for
        // example 1.1 gives 100 - 0.6/1.5*100 = 60, which is reported as "60-79".
        float percentage = 100 - (Manager<OptionManager>.Instance.ControlSensitivity - 0.5f)/1.5f * 100;
        string baseString = percentage > 79 ? "80-100" : percentage > 59 ? "60-79" : percentage > 29 ? "30-59" : "0-29";

        Dictionary<string,string> settingParams = new Dictionary<string, string>();
        settingParams.Add("music", Manager<OptionManager>.Instance.MusicVolume == 0 ? "Off" : "On");
        settingParams.Add("Effects", Manager<OptionManager>.Instance.SFXVolume == 0 ? "Off" : "On");
        settingParams.Add("BandSound", BandSearchScreen.mute ? "Off" : "On");
        settingParams.Add("Sensitivity", baseString );
        LocalyticsManager.SendEvent("Options", settingParams);
    }

    public void OnBandSelected(string _bandName) {
        // Only the first selection counts. If bandName is already set, an autoconnect is in
        // progress and the pick only plays the sound.
        if (bandSelected == false) {
            bandSelected = true;
            if (bandName == string.Empty) {
                bandName = _bandName;
                ZenvivelBTClientManager.Instance.SetDidConnectToDeviceCallback(DeviceConnected);
                ZenvivelBTClientManager.Instance.ConnectToDevice(bandName);
            }

            AudioManager.Play("MenuForward");
        }
    }

    public void SetDevices(string[] deviceNames)
    {
        // An empty list with nothing connected means the band is gone. An open BandUpdate screen
        // is closed and the unlock flow sent home; otherwise the no-band error is shown.
        if (deviceNames.Length == 0 && ZenvivelBTClientManager.Instance.GetConnectedDeviceName() == string.Empty)
        {
            bandName = string.Empty;
            if (BandUpdate.Instance != null) {
                BandUpdate.Instance.Close ();
                if (UnlockScreen.Instance != null) {
					UnlockScreen.Instance.BackToHomeScreen();
                }
            }
            else {
                BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.NO_BAND_FOUND;
                UIScreenDefinition.BAND_ERROR.ShowPrompt();
            }

            Close();
        }
        else
        {
            string[] devicesRenamed = new string[deviceNames.Length];
            for (int i = 0; i < deviceNames.Length; i++)
            {
                // Each device keeps a display name in preferences under "Device" plus its raw
                // name. The entry is seeded with the raw name the first time the device is seen,
                // so later renames persist.
                if (PlayerPrefs.HasKey("Device" + deviceNames[i]) == false)
                {
                    PlayerPrefs.SetString("Device" + deviceNames[i], deviceNames[i]);
                }
                devicesRenamed[i] = PlayerPrefs.GetString("Device" + deviceNames[i]);
            }

            string result2 = JSonManager.ToJSon(devicesRenamed);

            // The raw names and the JSON array of display names are sent together, index for
            // index.
            movie.Invoke("updateList", new object[] { deviceNames, result2 });

            for (int i = 0; i < deviceNames.Length; i++) {
                if (BandSearchScreen.autoconnect && deviceNames[i].Equals(BandSearchScreen.lastConnectedDevice)) {
                    bandName = BandSearchScreen.lastConnectedDevice;
                    ZenvivelBTClientManager.Instance.SetDidConnectToDeviceCallback(DeviceConnected);
                    ZenvivelBTClientManager.Instance.ConnectToDevice(bandName);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The mute flag passed in is not used; the reply only triggers the activity read.
    /// </summary>
    public void DidMuteBand (bool state) {
        ZenvivelBTClientManager.Instance.SetDidRetrieveActivityCallback(EnergyRetrieved);
        ZenvivelBTClientManager.Instance.SendReadActivity();
    }

    /// <summary>
    /// Saves the band only when autoconnect is on, and it stores bandName rather than the
    /// deviceName passed to the callback.
    /// </summary>
    public void DeviceConnected(string deviceName) {
        if (BandSearchScreen.autoconnect) {
            PlayerPrefs.SetString("band-last", bandName);
        }

        // Each step of the chain registers the next callback just before it sends the request that
        // answers to it.
        ZenvivelBTClientManager.Instance.SetDidRetrieveInfoCallback(InformationsRetrieved);
        ZenvivelBTClientManager.Instance.CheckIfUpdateIsNeeded();
    }

    public void InformationsRetrieved(ZenvivelBTBlockSettingsB blockB) {
        ZenvivelBTClientManager.Instance.SetDidUpdateMuteCallback(DidMuteBand);
        ZenvivelBTClientManager.Instance.SendMuteSetting(BandSearchScreen.mute);
    }

    public void EnergyRetrieved(int energy,int fullCellValue)
    {
        lastEnergyRetrieved = energy;
        lastCellFullRetrieved = fullCellValue;
        string newName = PlayerPrefs.GetString("Device" + bandName);
        // The third argument packs both readings as "energy,fullCell"; for example 80 and 100 give
        // "80,100".
        UIScreenDefinition.BAND_SELECTED.ShowPrompt(new object[] { bandName, newName, energy.ToString()+","+fullCellValue.ToString() });
        Close();
    }

    public void Error(ZenvivelBTData.ErrorType errorType)
    {
        Debug.LogError("BandResultLargeScreen - ERROR : " + errorType.ToString());
        // MANAGER_STOPPED and BAD_MANAGER_STATE both map to the Bluetooth message, and any
        // unlisted error maps to the unexpected-error message. Each branch clears bandName before
        // it opens the error screen.
        if (errorType == ZenvivelBTData.ErrorType.DEVICE_WAS_DISCONNECTED)
        {
            bandName = string.Empty;
            BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.DEVICE_DISCONNECTED;
            UIScreenDefinition.BAND_ERROR.ShowPrompt();
            Close();
        }
        else if (errorType == ZenvivelBTData.ErrorType.ERROR_FROM_BAND)
        {
            bandName = string.Empty;
            BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.ERROR_FROM_BAND;
            UIScreenDefinition.BAND_ERROR.ShowPrompt();
            Close();
        }
        else if(errorType == ZenvivelBTData.ErrorType.FAIL_TO_CONNECT)
        {
            bandName = string.Empty;
            BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.FAILED_TO_CONNECT;
            UIScreenDefinition.BAND_ERROR.ShowPrompt();
            Close();
        }
        else if (errorType == ZenvivelBTData.ErrorType.MANAGER_STOPPED)
        {
            bandName = string.Empty;
            BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.BLUETOOTH_ERROR;
            UIScreenDefinition.BAND_ERROR.ShowPrompt();
            Close();
        }
        else if (errorType == ZenvivelBTData.ErrorType.BAD_MANAGER_STATE)
        {
            bandName = string.Empty;
            BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.BLUETOOTH_ERROR;
            UIScreenDefinition.BAND_ERROR.ShowPrompt();
            Close();
        }
        else
        {
            bandName = string.Empty;
            BandErrorScreen.errorMessage = BandErrorScreen.ErrorMessageType.UNEXPECTED_ERROR;
            UIScreenDefinition.BAND_ERROR.ShowPrompt();
            Close();
        }
    }
}
