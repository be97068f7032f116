/*
 * Drives a band firmware update and reports its outcome to the movie and to Localytics.
 * OnUpdateClicked marks the update as running, hooks the DFU completion and progress callbacks,
 * then requests the latest firmware; progress goes to the movie as a percentage. On completion it
 * logs success, clears NeedsUpdate, resets the device and ignores the disconnect that follows.
 * Errors raise OnQuitScreen, close the screen, send an analytics event and tell the movie the
 * update failed. OnQuitScreen is a static hook that other screens subscribe to so they can return
 * home.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BandUpdate : BSFScreen 
{
    /// <summary>
    /// Static, so subscribers stay attached across instances until they remove themselves.
    /// </summary>
    public static Action OnQuitScreen;
    private static BandUpdate instance;
    public static BandUpdate Instance { get { return instance; } }

    /// <summary>
    /// Set by OnUpdateClicked; decides whether quitting stops the DFU transfer or only ends the
    /// sync.
    /// </summary>
    private bool isUpdating = false;
    /// <summary>
    /// Set after a successful update so the band's reset is not reported as a failure.
    /// </summary>
    private bool ignoreDisconnection = false;

    public override void OnInit(Scaleform.Value movie, int instanceId)
    {
        instance = this;
        base.OnInit(movie, instanceId);

        // Takes over the client manager's error callback from any earlier screen.
        ZenvivelBTClientManager.Instance.SetErrorCallback(ErrorCallback);
    }

    public override void Dispose()
    {
        instance = null;

        base.Dispose();
    }

    public void OnQuitClicked()
    {
        if (OnQuitScreen != null)
            OnQuitScreen();

        // Before an update starts, a connected band is told the sync is over; during an update the
        // transfer is stopped instead.
        if (!isUpdating)
        {
            if (ZenvivelBTClientManager.Instance.IsConnected())
                ZenvivelBTClientManager.Instance.SendSyncCompleted();
        }
        else
        {
            BluetoothDFUManager.Instance.StopFirmwareUpdate();
        }
        Close();
        AudioManager.Play("MenuBack");
    }

    public void OnRetry()
    {
        // Downloads again; the callbacks and isUpdating keep whatever OnUpdateClicked set.
        ZenvivelBTClientManager.Instance.DownloadLatestFirmware();
        AudioManager.Play("MenuForward");
    }

    public void OnUpdateClicked()
    {
        isUpdating = true;
        // Callbacks are set before the download so no completion or progress report is missed.
        BluetoothDFUManager.Instance.SetDFUDidCompletedCallback(DFUDidCompletedCallback);
        BluetoothDFUManager.Instance.SetDFUProgressionUpdateCallback(DFUProgressionUpdateCallback);

        ZenvivelBTClientManager.Instance.DownloadLatestFirmware();
        AudioManager.Play("MenuForward");
    }

    private void ErrorCallback(ZenvivelBTData.ErrorType type)
    {
        // Version and error flag are shared by every case; each case adds its own error type.
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        attributes.Add("Update-Firmware-Version", BluetoothDFUManager.Instance.GetDownloadedFirmwareVersion());
        attributes.Add("Update-Error", "Yes");

        switch (type)
        {
            case ZenvivelBTData.ErrorType.BAD_CRC16:
                UDebug.Log("BandUpdate - ErrorCallback - BAD_CRC16");
                // Integrity errors also stop the DFU transfer before closing.
                if (OnQuitScreen != null)
                    OnQuitScreen();
                BluetoothDFUManager.Instance.StopFirmwareUpdate();
                Close();

                attributes.Add("Update-Error-Type", "BandUpdate-BAD_CRC16");
                LocalyticsManager.SendEvent("Update-Firmware", attributes);
                break;
            
            case ZenvivelBTData.ErrorType.DEVICE_WAS_DISCONNECTED:
                // After a successful update this returns early, skipping the failure event and the
                // updateFailure call.
                if (ignoreDisconnection)
                    return;

                UDebug.Log("BandUpdate - ErrorCallback - DEVICE_WAS_DISCONNECTED");
                if (OnQuitScreen != null)
                    OnQuitScreen();
                Close();

                attributes.Add("Update-Error-Type", "BandUpdate-DEVICE_WAS_DISCONNECTED");
                LocalyticsManager.SendEvent("Update-Firmware", attributes);
                break;

            case ZenvivelBTData.ErrorType.ERROR_FROM_BAND:
                if (ignoreDisconnection)
                    return;

                UDebug.Log("BandUpdate - ErrorCallback - ERROR_FROM_BAND");
                if (OnQuitScreen != null)
                    OnQuitScreen();
                BluetoothDFUManager.Instance.StopFirmwareUpdate();
                Close();

                attributes.Add("Update-Error-Type", "BandUpdate-ERROR_FROM_BAND");
                LocalyticsManager.SendEvent("Update-Firmware", attributes);
                break;

            // Manager-state and server failures close without stopping the DFU transfer.
            case ZenvivelBTData.ErrorType.MANAGER_STOPPED:
                UDebug.Log("BandUpdate - ErrorCallback - MANAGER_STOPPED");
                if (OnQuitScreen != null)
                    OnQuitScreen();
                Close();

                attributes.Add("Update-Error-Type", "BandUpdate-MANAGER_STOPPED");
                LocalyticsManager.SendEvent("Update-Firmware", attributes);
                break;

            case ZenvivelBTData.ErrorType.BAD_MANAGER_STATE:
                UDebug.Log("BandUpdate - ErrorCallback - BAD_MANAGER_STATE");
                if (OnQuitScreen != null)
                    OnQuitScreen();
                Close();

                attributes.Add("Update-Error-Type", "BandUpdate-BAD_MANAGER_STATE");
                LocalyticsManager.SendEvent("Update-Firmware", attributes);
                break;

            case ZenvivelBTData.ErrorType.SERVER_REQUEST_FAIL:
                UDebug.Log("BandUpdate - ErrorCallback - SERVER_REQUEST_FAIL");
                if (OnQuitScreen != null)
                    OnQuitScreen();
                Close();

                attributes.Add("Update-Error-Type", "BandUpdate-SERVER_REQUEST_FAIL");
                LocalyticsManager.SendEvent("Update-Firmware", attributes);
                break;

            case ZenvivelBTData.ErrorType.VALIDATE_FAIL:
                UDebug.Log("BandUpdate - ErrorCallback - VALIDATE_FAIL");
                if (OnQuitScreen != null)
                    OnQuitScreen();
                BluetoothDFUManager.Instance.StopFirmwareUpdate();
                Close();

                attributes.Add("Update-Error-Type", "BandUpdate-VALIDATE_FAIL");
                LocalyticsManager.SendEvent("Update-Firmware", attributes);
                break;


            default:
                UDebug.Log("BandUpdate - ErrorCallback - ERROR NOT MANAGED");
                if (OnQuitScreen != null)
                    OnQuitScreen();
                BluetoothDFUManager.Instance.StopFirmwareUpdate();
                Close();

                attributes.Add("Update-Error-Type", "BandUpdate-ERROR_NOT_MANAGED");
                LocalyticsManager.SendEvent("Update-Firmware", attributes);
                break;
        }
        // Runs after Close for every case that did not return early.
        movie.Invoke("updateFailure");
    }

    private void DFUDidCompletedCallback( string newVersion )
    {
        UDebug.Log("FIRMWARE UPDATE COMPLETE!");
        // Set first so a disconnect during the device reset is ignored.
        ignoreDisconnection = true;

        Dictionary<string, string> attributes = new Dictionary<string, string>();
        attributes.Add("Update-Firmware-Version", BluetoothDFUManager.Instance.GetDownloadedFirmwareVersion());
        attributes.Add("Update-Error", "No");
        attributes.Add("Update-Error-Type", "None");

        LocalyticsManager.SendEvent("Update-Firmware", attributes);
        // Cleared so UnlockScreen no longer offers the update prompt.
        ZenvivelBTClientManager.Instance.NeedsUpdate = false;
        BluetoothDFUManager.Instance.ResetDeviceAfterUpdate();
        movie.Invoke("updateSuccess");
    }

    private void DFUProgressionUpdateCallback( float value )
    {
        UDebug.Log("PROGRESS : " + value.ToString("0.00") + "%");
        // Two decimals; for example, 42.5 becomes "42.50".
        movie.Invoke("updatePercent", value.ToString("0.00"));
    }
}
