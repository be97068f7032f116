/*
 * Bridges Unity code to a native Bluetooth LE plugin and moves a device between normal use and a
 * firmware-update (DFU) path. Most public methods check that the manager state is ON and forward
 * the request through BluetoothClientWrapper, passing this GameObject's name and a handler name so
 * the plugin can report back. The protected handlers receive those reports as strings and update
 * shared state: current state, scan flags, the discovered-device list, the connected name and the
 * device mode. They then relay the report to the callback receiver or, in DFU or recover mode, to
 * the attached BluetoothDFUManager. StartBluetoothManager must run first, because most requests
 * are dropped until didChangeManagerState reports ON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using P31RestKit;

/// <summary>
/// The DFU manager is fetched in Awake and used without null checks, so this attribute guarantees
/// it exists on the same GameObject.
/// </summary>
[RequireComponent(typeof(BluetoothDFUManager))]
public class BluetoothClientManager : MonoBehaviour{
	/// <summary>
	/// DFU and RECOVER both count as DFU mode in DFUModeEnabled; only RECOVER makes
	/// RecoverModeEnabled true.
	/// </summary>
	public enum DEVICE_MODE
	{
		DEFAULT = 0,
		DFU = 1,
		RECOVER = 2
	}

	/// <summary>
	/// didChangeManagerState casts the plugin's integer straight to this enum, so the member order
	/// fixes the values: UNKNOWN is 0 and ON is 5.
	/// </summary>
	public enum ManagerState
	{
	    UNKNOWN = 0,
	    RESETTING,
	    UNSUPPORTED,
	    UNAUTHORIZED,
	    OFF,
	    ON
	}

	/// <summary>
	/// These strings are handed to the plugin as the names of the handler methods below, so each
	/// must stay equal to its method's name.
	/// </summary>
	private const string didChangeManagerStateCallbackMethod = "didChangeManagerState";
	private const string didReceivedMessageCallbackMethod = "didReceivedMessage";
	private const string didConnectToDeviceCallbackMethod = "didConnectToDevice";
	private const string didFailToConnectCallbackMethod = "didFailToConnect";
	private const string didStopDiscoveringCallbackMethod = "didStopDiscovering";
	private const string didDetectDeviceCallbackMethod = "didDetectDevice"; 
	
	private const string didWriteCharacteristicCallbackMethod = "didWriteCharacteristic";
	private const string didRegisterForNotificationCallbackMethod = "didRegisterForNotification";
	private const string didReadRSSIValueCallbackMethod = "didReadRSSIValue";
	private const string didWriteCharacteristicDescriptorCallbackMethod = "didWriteCharacteristicDescriptor";
    private const string didStopManagerCallbackMethod = "didStopManager";
    private const string didDisconnectDeviceCallbackMethod = "didDisconnectDevice";
	private const string deviceWasDisconnectedCallbackMethod = "deviceWasDisconnected";
    private const string didRequestLocationPermissionCallbackMethod = "didRequestLocationPermission";

	/// <summary>
	/// Cached on first access to Instance; it stays null if no BluetoothClientManager exists in the
	/// loaded scenes.
	/// </summary>
	private static BluetoothClientManager instance;
	
	private BluetoothDFUManager dfuManager;
	
	private bool isScanning;
	private bool isManagerStarted;
	private bool isStartingManager;
	private ManagerState currentState = ManagerState.UNKNOWN;

    private string connectedDeviceName = string.Empty;
    private string connectedDeviceNameUUID = string.Empty;
	/// <summary>
	/// Full names of devices reported during the current scan, in arrival order;
	/// ConnectToDevice(int) indexes into it, and StopBluetoothScan empties it.
	/// </summary>
	private List<string> devices = new List<string>();
	
	public static BluetoothClientManager Instance
	{
	    get
	    {
	        if(instance == null)
	        {
	            instance = (BluetoothClientManager)GameObject.FindObjectOfType(typeof(BluetoothClientManager));
	        }	
	        return instance;
	    }
	}
	
	public bool IsScanning
	{
		get{return isScanning;}
	}
	
	public bool IsManagerStarted
	{
		get{return isManagerStarted;}
	}
	
	public bool IsStartingManager
	{
		get{return isStartingManager;}
	}
	
	public bool ScanningForDFU{get;set;}
	
	public bool CanDoDFU{get;set;}
	
	public ManagerState CurrentState
	{
	    get
	    {
	        return currentState;
	    }
	}
	
	public DEVICE_MODE CurrentDeviceMode{ get; set;}

    /// <summary>
    /// Called only when location permission is denied; it is expected to be set before
    /// StartBluetoothScan.
    /// </summary>
    private ZenvivelBTData.CheckErrorMethod CheckError;
    public void SetCheckErrorMethod(ZenvivelBTData.CheckErrorMethod method){
        CheckError = method;
    }

	/// <summary>
	/// Set by the first successful StartBluetoothManager call; every handler below dereferences it.
	/// </summary>
	private BluetoothClientCallbackInterface callbackReceiver;
    /// <summary>
    /// Saved by StartBluetoothScan and read only after the permission reply arrives in
    /// didRequestLocationPermission.
    /// </summary>
    private string[] serviceUUIDs;
    public string ConnectedDeviceName{
    	get { return connectedDeviceName; }
    	set { connectedDeviceName = value; }
    }
    public string ConnectedDeviceNameUUID{
    	get { return connectedDeviceNameUUID; }
    }
	public List<string> Devices{
		get { return devices; }
	}
	
	void Awake()
	{
		dfuManager = GetComponent<BluetoothDFUManager>();
	}
	
	void OnDestroy()
	{
		
	}
	
	/// <summary>
	/// The two flags make repeat calls no-ops while a start is pending or done.
	/// didChangeManagerState clears isStartingManager, so a later call can retry after the manager
	/// leaves ON.
	/// </summary>
	public void StartBluetoothManager(BluetoothClientCallbackInterface _callbackReceiver)
	{
		if(!isStartingManager && !isManagerStarted)
		{
			callbackReceiver = _callbackReceiver;
			
			isStartingManager = true;

	        // Callbacks are registered before StartManager, so reports that follow the state
	        // change already have a target.
	        BluetoothClientWrapper.SetBluetoothMessageReceivedCallback(gameObject.name, didReceivedMessageCallbackMethod);

	        BluetoothClientWrapper.SetBluetoothDeviceWasDisconnectedCallback(gameObject.name, deviceWasDisconnectedCallbackMethod);
	        BluetoothClientWrapper.ConnectCallback(gameObject.name, didConnectToDeviceCallbackMethod);
	        BluetoothClientWrapper.FailToConnectCallback(gameObject.name, didFailToConnectCallbackMethod);
	        BluetoothClientWrapper.SetStopDiscoveringCallback(gameObject.name, didStopDiscoveringCallbackMethod);

	        BluetoothClientWrapper.StartManager(this.gameObject.name, didChangeManagerStateCallbackMethod);
		}
	}

	/// <summary>
	/// Scanning does not start here; it starts in didRequestLocationPermission once the plugin
	/// reports the permission result.
	/// </summary>
	public void StartBluetoothScan(string[] _serviceUUIDs)
	{
		if(currentState == ManagerState.ON)
		{
            serviceUUIDs = _serviceUUIDs;
            BluetoothClientWrapper.RequestAndroidLocationPermission(gameObject.name, didRequestLocationPermissionCallbackMethod);
		    
		}
	}

	public void StartDFUScan(){
        dfuManager.StartDFUScan();
    }
    
	
	/// <summary>
	/// Clears the plugin's list before adding, so each call replaces the accepted names instead of
	/// appending to them.
	/// </summary>
	public void SetAcceptedDeviceNames(string[] names)
	{
		BluetoothClientWrapper.ClearAcceptedDeviceNames();
		
		for(int i = 0; i < names.Length; i++)
		{
			BluetoothClientWrapper.AddAcceptedDeviceName(names[i]);
		}
	}
	
	public void SetServices(string[] serviceUUIDs)
	{
		BluetoothClientWrapper.ClearBluetoothServicesUUID();
		
		for(int i = 0; i < serviceUUIDs.Length; i++)
		{
			BluetoothClientWrapper.AddBluetoothServicesUUID(serviceUUIDs[i]);
		}
	}
	
	/// <summary>
	/// isScanning and the device list are reset even when the state is not ON; only the plugin call
	/// needs ON.
	/// </summary>
	public void StopBluetoothScan()
	{
		isScanning = false;

		if(currentState == ManagerState.ON)
		{
            BluetoothClientWrapper.StopScanning();
		}

		devices.Clear();
	}

    public void ResetBluetooth()
    {
        BluetoothClientWrapper.ResetBluetooth();
    }
	
	public void ConnectToDevice(string deviceName)
	{
		if(currentState == ManagerState.ON)
		{
            BluetoothClientWrapper.ConnecthWithDevice(deviceName);
            
		}
	}
	
	/// <summary>
	/// The index counts every detected device, DFU-named ones included; with 3 devices, an ID of 3
	/// is ignored.
	/// </summary>
	public void ConnectToDevice(int deviceID)
	{
		if(currentState == ManagerState.ON && devices.Count > deviceID)
		{
			BluetoothClientWrapper.ConnecthWithDevice(devices[deviceID]);
		}
	}

    public void DisconnectFromDevice(string deviceName)
    {
    	if(currentState == ManagerState.ON && deviceName != string.Empty)
		{
			// In DFU or recover mode the DFU manager resets the device instead, so
			// didDisconnectDevice is not requested on that path.
			if (DFUModeEnabled()){
	 			dfuManager.ResetDeviceAfterUpdate();
			} else {
	            BluetoothClientWrapper.DisconnectFromDevice(this.gameObject.name, didDisconnectDeviceCallbackMethod, deviceName);
	        }
		}
    }
	

    public void ReadCharacteristicDescriptor(string descriptorUUID, string characteristicUUID, string serviceUUID, string deviceName)
    {
        if(currentState == ManagerState.ON)
        {
            BluetoothClientWrapper.ReadCharacteristicDescriptor(descriptorUUID, characteristicUUID, serviceUUID, deviceName);
        }
    }

    public void WriteCharacteristicDescriptor(string descriptorUUID, string characteristicUUID, string serviceUUID, string deviceName, string writeValue)
    {
        if(currentState == ManagerState.ON)
        {
            BluetoothClientWrapper.WriteCharacteristicDescriptor(this.gameObject.name, didWriteCharacteristicDescriptorCallbackMethod, descriptorUUID, characteristicUUID, serviceUUID, deviceName, writeValue);
        }
    }

    public void ReadCharacteristic(string characteristicUUID, string serviceUUID, string deviceName)
    {
        if(currentState == ManagerState.ON)
        {
            BluetoothClientWrapper.ReadBluetoothData(characteristicUUID, serviceUUID, deviceName);
        }
    }

    public bool CharacteristicHasWriteFlag(string characteristicUUID, string serviceUUID, string deviceName)
    {
            return false;
    }

    public void WriteCharacteristic(string characteristicUUID, string serviceUUID, string deviceName, string writeValue)
    {
        if(currentState == ManagerState.ON)
        {
            BluetoothClientWrapper.WriteBluetoothData(this.gameObject.name, didWriteCharacteristicCallbackMethod,characteristicUUID, serviceUUID, deviceName, writeValue);   
        }
    }

    public void EnableRSSIUpdate(string deviceName)
    {
        if(currentState == ManagerState.ON)
        {
            BluetoothClientWrapper.SetRSSIUpdateEnable(deviceName, this.gameObject.name, didReadRSSIValueCallbackMethod);
        }
    }

    public void DisableRSSIUpdate()
    {
        if(currentState == ManagerState.ON)
        {
            BluetoothClientWrapper.SetRSSIUpdateDisable();
        }
    }
    
    public void RegisterCharacteristicNotification(string characteristicUUID, string serviceUUID, string deviceName, bool isNotifying)
    {
        if(currentState == ManagerState.ON)
        {
            BluetoothClientWrapper.RegisterNotificationCharacteristic(this.gameObject.name, didRegisterForNotificationCallbackMethod, characteristicUUID, serviceUUID, deviceName, isNotifying);   
        }
    }
    
    public void DiscoverCharacteristicDescriptor(string characteristicUUID, string serviceUUID, string deviceName)
    {
        if(currentState == ManagerState.ON)
        {
            BluetoothClientWrapper.DiscoverCharacteristicDescriptor(characteristicUUID,serviceUUID, deviceName);   
        }
    }

    public void RemoveDFUMode(){
        if (CurrentDeviceMode == DEVICE_MODE.DFU) {
        	CurrentDeviceMode = DEVICE_MODE.DEFAULT;
        }
    }

    public bool DFUModeEnabled(){
        return CurrentDeviceMode == DEVICE_MODE.DFU || CurrentDeviceMode == DEVICE_MODE.RECOVER;
    }

    public bool RecoverModeEnabled(){
        return CurrentDeviceMode == DEVICE_MODE.RECOVER;
    }
    
    /// <summary>
    /// Unity calls these three on quit, on disable and after a scene load, so every exit path tears
    /// down the connection and the scan.
    /// </summary>
    public void OnApplicationQuit()
	{
		Reset();
	}
	
	public void OnDisable()
	{
		Reset();
	}
	
	public void OnLevelWasLoaded(int levelindex)
	{
		Reset();
	}
	
	private void Reset()
	{
	    // Disconnect runs first, while the state is still ON, because DisconnectFromDevice checks
	    // the same condition.
	    if(currentState == ManagerState.ON && connectedDeviceName != string.Empty)
	    {
	    	DisconnectFromDevice(connectedDeviceName);
	    }
	    
	    StopBluetoothScan();
        devices.Clear();
        
        if(currentState == ManagerState.ON)
        {
        	BluetoothClientWrapper.ClearBluetoothServicesUUID();
        }
	}

    /// <summary>
    /// The plugin sends the permission result as text that bool.Parse accepts ("True" or "False",
    /// case-insensitive); any other text throws FormatException.
    /// </summary>
    protected void didRequestLocationPermission(string message)
    {
        bool isGranted = bool.Parse(message);
        if(isGranted)
        {
            // Before a new scan, the DFU manager is told its upload is over, the list is emptied,
            // and the plugin is reset and reloaded with the saved service UUIDs.
            dfuManager.FirmwareUploadCompleted();
            isScanning = true;
            devices.Clear();
            ResetBluetooth();

            BluetoothClientWrapper.ClearBluetoothServicesUUID();
            for(int i = 0; i < serviceUUIDs.Length; i++)
            {
                 BluetoothClientWrapper.AddBluetoothServicesUUID(serviceUUIDs[i]);
            }

            BluetoothClientWrapper.StartScanning(this.gameObject.name, didDetectDeviceCallbackMethod);

        } else {
            CheckError(ZenvivelBTData.ErrorType.LOCATION_PERMISSION_DENIED);
        }
    }
	
	/// <summary>
	/// The plugin sends the state as a decimal integer; for example "5" becomes ON, which is the
	/// only value that sets isManagerStarted. Any other value empties the device list. currentState
	/// is updated before the receiver is called, so the receiver sees the new state through
	/// CurrentState.
	/// </summary>
	protected void didChangeManagerState(string resultString)
	{
		ManagerState resultState = (ManagerState)System.Enum.ToObject(typeof(ManagerState), int.Parse(resultString));
		isStartingManager = false; 
		isManagerStarted = false; 
		
		if(resultState != ManagerState.ON)
		{
			devices.Clear();	
		} else {
            isManagerStarted = true; 
        }
		
		currentState = resultState;
		
		callbackReceiver.didChangeManagerStateCallback(resultState);
	}

    /// <summary>
    /// While in DFU or recover mode, incoming data goes only to the DFU manager singleton, and the
    /// receiver never sees it.
    /// </summary>
    protected void didReceivedMessage(string message)
    {
        if(DFUModeEnabled())
        {
            BluetoothDFUManager.Instance.HandleDFUMessage(message);
        } else
        {
            callbackReceiver.didReceivedMessageCallback(message);
        }
    }
	

	
	
	/// <summary>
	/// Expects at least three '/'-separated parts; "A/B/C" gives connectedDeviceName "A/B" and UUID
	/// "C".
	/// </summary>
	protected void didConnectToDevice(string deviceFullName)
	{
        string[] connectedDevice = deviceFullName.Split(new char[]{'/'});

        connectedDeviceNameUUID = connectedDevice[2];
		connectedDeviceName = connectedDevice[0] + "/" + connectedDevice[1];
		
		
        StopBluetoothScan();
            
        // A DFU-named device is kept only during a permitted DFU scan or in recover mode.
        // Otherwise it is disconnected and the method returns before the flags reset and before
        // the receiver is notified.
        if(deviceFullName.StartsWith(dfuManager.dfuName))
        {
            if(ScanningForDFU && CanDoDFU)
            {
                
                CurrentDeviceMode = DEVICE_MODE.DFU;
            } else{
                if (CurrentDeviceMode != DEVICE_MODE.RECOVER) {
                    DisconnectFromDevice(connectedDeviceName);
                    return;
                }
            }
        }
        else
        {
            CurrentDeviceMode = DEVICE_MODE.DEFAULT;
        }
		
		if(DFUModeEnabled())
		{
			dfuManager.RegisterCharacteristicNotifications();
		}

        // reset values
        CanDoDFU = false;
        ScanningForDFU = false;
        dfuManager.SetReadyToRecover(false);
		callbackReceiver.didConnectToDeviceCallback(connectedDeviceName);
		
	}
	
	protected void didFailToConnect(string message)
	{
		callbackReceiver.didFailToConnectCallback(message);
	}
	
	protected void didStopDiscovering(string message)
	{
		// A pending DFU UUID with no DFU-named connection makes the DFU manager end its upload
		// state. The list is cleared after the receiver has been notified.
		if(dfuManager.CurrentDFUDeviceUUID != string.Empty && !connectedDeviceName.StartsWith(dfuManager.dfuName))
		{
			dfuManager.FirmwareUploadCompleted();
		}
		callbackReceiver.didStopDiscoveringCallback(message);
		StopBluetoothScan();
	}
	
	protected void didDetectDevice(string deviceFullName)
	{
		// Every report is stored, even ones that are filtered from the receiver below.
		devices.Add(deviceFullName);
		if(ScanningForDFU && CanDoDFU)
		{
				// Removes the "dfuName/" prefix and compares the rest with the awaited UUID; with
				// dfuName "X", "X/C" matches UUID "C". The UUID is cleared before connecting, so
				// only the first match connects.
				if(deviceFullName.Replace(dfuManager.dfuName + "/", String.Empty) == dfuManager.CurrentDFUDeviceUUID)
				{
					dfuManager.CurrentDFUDeviceUUID = string.Empty;
					ConnectToDevice(deviceFullName);
				}
		} else {
			// Outside a DFU scan, DFU-named devices are hidden, and so is every device while in
			// recover mode.
			if (!RecoverModeEnabled() && !deviceFullName.StartsWith(dfuManager.dfuName)){
				callbackReceiver.didDetectDeviceCallback(deviceFullName);
			}
		}
	}
	
	protected void didWriteCharacteristic(string success)
	{
		// Write confirmations during DFU or recover mode are swallowed.
		if(!DFUModeEnabled())
		{
			callbackReceiver.didWriteCharacteristicCallback(success);
		}
	}
	
	protected void didRegisterForNotification(string success)
	{
		callbackReceiver.didRegisterForNotificationCallback(success);
	}

    protected void didReadRSSIValue(string message)
    {
        callbackReceiver.didReadRSSIValueCallback(message);
    }

    protected void didWriteCharacteristicDescriptor(string success)
    {
        callbackReceiver.didWriteCharacteristicDescriptorCallback(success);
    }
	
	protected void didDisconnectDevice(string deviceName)
    {
        connectedDeviceName = string.Empty;
		callbackReceiver.didDisconnectDeviceCallback(deviceName);
    }

    protected void didStopManager(string message)
    {
        isStartingManager = false;
        isManagerStarted = false;
        devices.Clear();
        
        if(dfuManager.CurrentDFUDeviceUUID != string.Empty)
		{
			dfuManager.FirmwareUploadCompleted();
		}
        
        callbackReceiver.didStopManagerCallback(message);
    }
	
	protected void deviceWasDisconnected(string deviceName)
    {
    	
        // A pending DFU UUID means the device is expected to come back under its DFU name, so a
        // DFU scan starts 1.5 seconds later. The receiver is not told about the disconnect on that
        // path.
        connectedDeviceName = string.Empty;

        if(dfuManager.CurrentDFUDeviceUUID != string.Empty)
        {
        	ScanningForDFU = true;
            // Invoke looks up the method by name, so this string must match StartDFUScan.
            Invoke("StartDFUScan", 1.5f);
        } else {
        
	        if(DFUModeEnabled())
	        {
	            dfuManager.FirmwareUploadCompleted();
	        }
	        
	        callbackReceiver.deviceWasDisconnectedCallback(deviceName);
        }
    }
    
    public void DisableDFU(){
    	ScanningForDFU = false;
    	CanDoDFU = false;
    }

    /// <summary>
    /// "A/B/C" gives "A"; a name without '/' gives an empty string.
    /// </summary>
    public static string DeviceName(string fullname) {
        string[] parts = fullname.Split(new char[]{'/'});
        if (parts.Length >= 2) return parts[0];
        return string.Empty;
    }

    /// <summary>
    /// "A/B/C" gives "B"; fewer than two parts gives an empty string.
    /// </summary>
    public static string DeviceAdress(string fullname) {
        string[] parts = fullname.Split(new char[]{'/'});
        if (parts.Length >= 2) return parts[1];
        return string.Empty;
    }
}
