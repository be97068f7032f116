/*
 * Static pass-through from C# to a Java class in the Android plugin; each method calls one static
 * Java method by name and returns nothing except CharacteristicHasWriteFlag. Methods that take a
 * GameObject name and a method name tell the plugin where to send a later result, which
 * BluetoothClientManager receives in its handlers. The Java class handle is created once, when the
 * type is first used, and shared by all calls.
 */
using UnityEngine;
using System;

public class BluetoothClientWrapper
{
	/// <summary>
	/// Created by the static field initializer on first use of BluetoothClientWrapper; every method
	/// below goes through this one handle.
	/// </summary>
	private static AndroidJavaClass androidClass = new AndroidJavaClass("com.torrotor.Bluetooth.Client.AndroidBridge");
	
	public static void AddAcceptedDeviceName(string name)
	{
		// The Java method names are matched exactly as spelled, here and in every call below.
		androidClass.CallStatic("AddAcceptedDeviceName", name);
	}
	
	public static void ClearAcceptedDeviceNames()
	{
		androidClass.CallStatic("ClearAcceptedDeviceNames");
	}
	
	public static void AddBluetoothServicesUUID(string serviceUUIDS)
	{
        androidClass.CallStatic("AddServicesUUID", serviceUUIDS);
	}
	
	public static void ClearBluetoothServicesUUID()
	{
        androidClass.CallStatic("ClearServicesUUID");
	}
    public static void RegisterNotificationCharacteristic(string callbackGameObjectName, string callbackMethodName, string characteristicUUID, string serviceUUID, string deviceName, bool isNotifying)
    {
        // The bool is turned into "True" or "False", so every argument crosses to Java as a
        // String.
        string[] args = { callbackGameObjectName, callbackMethodName, characteristicUUID, serviceUUID, deviceName , Convert.ToString(isNotifying) };
        // A string[] converts to object[] and is passed as the params array itself, so Java
        // receives each element as a separate argument, not as a single array.
        androidClass.CallStatic("RegisterBluetoothNotificationCharacteristic", args);
    }

	public static void SetBluetoothMessageReceivedCallback(string callbackGameObjectName, string callbackMethodName)
	{
		string[] args = { callbackGameObjectName, callbackMethodName };
		androidClass.CallStatic("BluetoothMessageReceivedCallback", args);	
	}

    public static void SetStopDiscoveringCallback(string callbackGameObjectName, string callbackMethodName)
    {
		string[] args = { callbackGameObjectName, callbackMethodName };
        androidClass.CallStatic("SetStopDiscoveringCallback", args);
    }

	public static void SetBluetoothDeviceWasDisconnectedCallback(string callbackGameObjectName, string callbackMethodName)
    {
		string[] args = { callbackGameObjectName, callbackMethodName };
        androidClass.CallStatic("SetDisconnectedDeviceCallBack", args);
    }
	
    public static void RequestAndroidLocationPermission(string callbackGameObjectName, string callbackMethodName)
    {
        // An object[] holding strings gives the same separate-argument call as the string[] arrays
        // elsewhere.
        object[] args = { callbackGameObjectName, callbackMethodName };
        androidClass.CallStatic("RequestLocationPermission", args);
    }

	public static void StartManager(string callbackGameObjectName, string callbackMethodName)
	{
		string[] args = { callbackGameObjectName, callbackMethodName };
		androidClass.CallStatic("StartBluetoothManager", args);	
	}
	
	public static void StartScanning(string callbackGameObjectName, string callbackMethodName)
    {
		string[] args = { callbackGameObjectName, callbackMethodName };
		androidClass.CallStatic("StartBluetoothScanning", args);	
    }
	
	public static void StopScanning()
	{
		androidClass.CallStatic("StopBluetoothScanning");
	}
	
	public static void ConnecthWithDevice(string deviceName)
	{
		// Takes a single device name with no callback target; the outcome arrives through the
		// handlers set by ConnectCallback and FailToConnectCallback.
		androidClass.CallStatic("ConnnectBluetoothWithDevice", deviceName);
	}
	
	public static void DisconnectFromDevice(string callbackGameObjectName, string callbackMethodName, string deviceName)
	{
		string[] args = { callbackGameObjectName, callbackMethodName, deviceName };
		androidClass.CallStatic("DisonnnectBluetoothWithDevice", args);
	}

	public static void WriteBluetoothData(string callbackGameObjectName, string callbackMethodName, string characteristicUUID, string serviceUUID, string deviceName, string writeValue)
	{
		string[] args = {callbackGameObjectName, callbackMethodName, characteristicUUID, serviceUUID, deviceName, writeValue};  
		androidClass.CallStatic("WriteCharacteristic", args); 
	}
    
    /// <summary>
    /// No callback names are passed here, so any value read comes back through the message-received
    /// callback set by SetBluetoothMessageReceivedCallback.
    /// </summary>
    public static void ReadBluetoothData(string characteristicUUID, string serviceUUID, string deviceName)
    {
        string[] args = { characteristicUUID, serviceUUID, deviceName };
        androidClass.CallStatic("ReadCharacteristic",args);
    }
    
    public static bool CharacteristicHasWriteFlag(string characteristicUUID, string serviceUUID, string deviceName)
    {
        string[] args = { characteristicUUID, serviceUUID, deviceName };
        // The generic CallStatic returns the Java method's boolean result directly.
        return androidClass.CallStatic<bool>("IsWriteCharacteristic",args);
    }
	
	public static void ConnectCallback(string objectName, string methodName)
    {
        string[] args = { objectName, methodName };
        androidClass.CallStatic("SetConnectCallback", args);
    }

    public static void FailToConnectCallback(string objectName, string methodName)
    {
        string[] args = { objectName, methodName };
        androidClass.CallStatic("SetFailToConnectCallback", args);
    }

	public static void DiscoverCharacteristicDescriptor(string characteristicUUID, string serviceUUID, string deviceName)
    {
    }
	
	public static void WriteCharacteristicDescriptor(string callbackGameObjectName, string callbackMethodName, string descriptorUUID, string characteristicUUID, string serviceUUID, string deviceName, string writeValue)
    {
        string[] args = { callbackGameObjectName, callbackMethodName, descriptorUUID, characteristicUUID, serviceUUID, deviceName, writeValue };
	    androidClass.CallStatic("WriteDescriptor", args);
    }
	
	public static void ReadCharacteristicDescriptor(string descriptorUUID, string characteristicUUID, string serviceUUID, string deviceName)
    {
        string[] args = { descriptorUUID, characteristicUUID, serviceUUID, deviceName };
	    androidClass.CallStatic("ReadDescriptor", args);
    }
	
	public static void SetRSSIUpdateEnable(string deviceName, string callbackGameObjectName, string callbackMethodName)
    {
        // The device name comes first here, unlike the other calls, where the callback names lead;
        // the order must match the Java signature.
        string[] args = { deviceName,callbackGameObjectName, callbackMethodName };
	    androidClass.CallStatic("EnableRSSIUpdate", args);
    }
	
	public static void SetRSSIUpdateDisable()
    {
	    androidClass.CallStatic("DisableRSSIUpdate");
    }
	
	public static void ResetBluetooth()
	{
		// Called without arguments; BluetoothClientManager uses it just before it starts a new
		// scan.
		androidClass.CallStatic("Reset");
	}
	
	public static void DestroyInstance()
	{
		androidClass.CallStatic("Destroy");
	}
}
