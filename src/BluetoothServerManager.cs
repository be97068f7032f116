/*
 * Tracks the state of a Bluetooth server role: whether its manager is starting or on, whether it
 * is advertising, and which clients are subscribed. The protected callback methods take string
 * messages, update that state and pass the results on to the BluetoothServerCallbackInterface
 * given to StartBluetoothManager. That method must therefore be called before any callback
 * arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BluetoothServerManager : MonoBehaviour
{
    #region Community Service Methods
    /// <summary>
    /// These numeric values match the integers parsed in didChangeManagerState.
    /// </summary>
    public enum ManagerState
    {
        UNKNOWN = 0,
        RESETTING = 1,
        UNSUPPORTED = 2,
        UNAUTHORIZED = 3,
        OFF = 4,
        ON = 5
    }
    /// <summary>
    /// Values are powers of two, so several can be combined in one integer.
    /// </summary>
    public enum Properties
    {
        CBCharacteristicPropertyRead = 2,
        CBCharacteristicPropertyWriteWithoutResponse = 4,
        CBCharacteristicPropertyWrite = 8,
        CBCharacteristicPropertyNotify = 16,
        CBCharacteristicPropertyIndicate = 32,
        CBCharacteristicPropertyAuthenticatedSignedWrites = 64,
        CBCharacteristicPropertyNotifyEncryptionRequired = 256,
        CBCharacteristicPropertyIndicateEncryptionRequired = 512,

    }
    public enum Permissions
    {
        CBAttributePermissionsReadable = 1,
        CBAttributePermissionsWriteable = 2,
        CBAttributePermissionsReadEncryptionRequired = 4,
        CBAttributePermissionsWriteEncryptionRequired = 8,
    }
    #endregion

    private static BluetoothServerManager instance;

    /// <summary>
    /// Each constant holds the name of one of the callback methods below, for code that calls them
    /// by name.
    /// </summary>
    const string didChangeManagerStateCallbackMethod = "didChangeManagerState";
    const string didStartAdvertisingCallbackMethod = "didStartAdvertising";
    const string didWriteValueCallbackMethod = "didWriteValue";
    const string didReadValueCallbackMethod = "didReadValue";
    const string didSubscribeClientCallbackMethod = "didSubscribeClient";
    const string didUnsubscribeClientCallbackMethod = "didUnsubscribeClient";


    // Manager properties
    bool isManagerStarted;
    bool isStartingManager;
    bool isAdvertising;
    ManagerState currentState = ManagerState.UNKNOWN;

    BluetoothServerCallbackInterface callbackReceiver;
    /// <summary>
    /// Identifiers of subscribed clients, kept without duplicates; cleared when advertising starts
    /// and whenever the manager leaves ON.
    /// </summary>
    List<string> devices = new List<string>();

    public static BluetoothServerManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Found on first access and cached; stays null while none exists.
                instance = (BluetoothServerManager)GameObject.FindObjectOfType(typeof(BluetoothServerManager));
            }
            return instance;
        }
    }

    public bool IsManagerStarted
    {
        get
        {
            return this.isManagerStarted;
        }
    }

    public bool IsStartingManager
    {
        get
        { 
            return this.isStartingManager; 
        }
    }

    public bool IsAdvertising
    {
        get
        {
            return this.isAdvertising;
        }
    }

    public ManagerState CurrentState
    {
        get
        {
            return this.currentState;
        }
    }

    public List<string> Devices
    {
        get 
        {
            // Returns the list itself, so changes made by a caller change this manager's list.
            return this.devices;
        }
    }

    /// <summary>
    /// Starts the bluetooth manager instance
    /// </summary>
    /// <param name="_callbackReceiver"> Object receiving event callbacks </param>
    public void StartBluetoothManager(BluetoothServerCallbackInterface _callbackReceiver)
    {   
        // Only stores the receiver and marks the start as pending; isStartingManager stays true
        // until didChangeManagerState arrives.
        this.callbackReceiver = _callbackReceiver;

        this.isStartingManager = true;
    }

    /// <summary>
    /// Starts advertising with the advertising name
    /// </summary>
    /// <param name="advertisingName"> Name advertised </param>
    public void StartAdvertising(string advertisingName)
    {
        // Starting to advertise forgets clients from earlier sessions.
        this.isAdvertising = true;

        // clear all devices
        this.devices.Clear();
    }

    /// <summary>
    /// Stops advertising
    /// </summary>
    public void StopAdvertising()
    {
        this.isAdvertising = false;
    }


    public void AddService(string serviceUUID, bool isPrimary)
    {
    }

    public void AddCharacteristic(string characteristicUUID, string serviceUUID, string[] properties, string[] permissions)
    {
    }

    public void AddReadCharacteristic(string characteristicUUID, string serviceUUID, bool mustPair)
    {
    }

    public void AddNotifyCharacteristic(string characteristicUUID, string serviceUUID, bool mustPair)
    {
    }

    public void AddReadNotifyCharacteristic(string characteristicUUID, string serviceUUID, bool mustPair)
    {
    }

    public void AddIndicateCharacteristic(string characteristicUUID, string serviceUUID, bool mustPair)
    {
    }

    public void AddReadIndicateCharacteristic(string characteristicUUID, string serviceUUID, bool mustPair)
    {
    }

    public void AddWriteWithResponseCharacteristic(string characteristicUUID, string serviceUUID, bool mustPair)
    {
    }

    public void AddWriteWithoutResponseCharacteristic(string characteristicUUID, string serviceUUID, bool mustPair)
    {
    }

    public void SetValueForCharacteristic(string characteristicUUID, string serviceUUID, string value) {
    }

    public void NotifyValueForCharacteristic(string characteristicUUID, string serviceUUID, string value) {
    }

    public void ClearServices()
    {
    }

    #region Community Service Callbacks
    protected void didChangeManagerState(string resultString)
    {
        // The message must be an integer; int.Parse throws on other text, and Enum.ToObject also
        // accepts integers outside the enum.
        ManagerState resultState = (ManagerState)Enum.ToObject(typeof(ManagerState), int.Parse(resultString));

        // Any state report ends the starting phase; only ON marks the manager as started, and
        // every other state also drops the client list.
        this.isStartingManager = false;
        this.isManagerStarted = false;
        if (resultState != ManagerState.ON)
        {
            this.devices.Clear();
        }
        else
        {
            this.isManagerStarted = true;
        }
        this.currentState = resultState;
        this.callbackReceiver.didChangeManagerStateCallback(resultState);
    }
    protected void didStartAdvertising(string success)
    {
        // "1" means success, and any other text is reported as failure.
        this.callbackReceiver.didStartAdvertisingCallback((success == "1"));
    }
    protected void didWriteValue(string message)
    {
        this.callbackReceiver.didWriteValueCallback(message);
    }
    protected void didReadValue(string message)
    {
        // The message has the form "1/value": the part before the first slash decides success, and
        // everything after the first two characters is the value. Example: "1/AB" gives true and
        // "AB".
        this.callbackReceiver.didReadValueCallback((message.Split('/')[0] == "1"), message.Substring(2));
    }
    protected void didSubscribeClient(string message)
    {
        // Repeated subscriptions from the same client are ignored, so each client is reported only
        // once.
        if (!this.devices.Contains(message))
        {
            this.devices.Add(message);
            this.callbackReceiver.didSubscribeClientCallback(message);
        }
    }
    protected void didUnsubscribeClient(string message)
    {
        // Only known clients are removed and reported.
        if (this.devices.Contains(message))
        {
            this.devices.Remove(message);
            this.callbackReceiver.didUnsubscribeClientCallback(message);
        }
    }
    #endregion
}
