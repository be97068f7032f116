using UnityEngine;
using System;
using System.Diagnostics;

public class BluetoothServerWrapper 
{		
	static AndroidJavaClass androidClass = new AndroidJavaClass("com.torrotor.Bluetooth.Server.AndroidBridge");	
	
	[Conditional("BLUETOOTH")]
	public static void StartManager(string callbackGameObjectName, string callbackMethodName)
	{
#if BLUETOOTH
		androidClass.CallStatic("StartManager",new string[]{callbackGameObjectName,callbackMethodName});		
#endif
	}
	
	[Conditional("BLUETOOTH")]
	public static void AddBluetoothServiceUUID(string serviceUUID, bool isPrimary)
	{
#if BLUETOOTH
		string sIsPrimary = "false";
		if(isPrimary)
		{
			sIsPrimary = "true";
		}
		androidClass.CallStatic("AddBluetoothServiceUUID",new string[]{serviceUUID,sIsPrimary});		
#endif
	}
	[Conditional("BLUETOOTH")]
	public static void AddCharacteristicForService(string characteristicUUID, string serviceUUID, string[] properties, string[] permissions)
	{
#if BLUETOOTH
		androidClass.CallStatic("AddCharacteristicForService",new string[]{characteristicUUID,serviceUUID,String.Join(";", properties),String.Join(";", permissions)});		
#endif
	}
	[Conditional("BLUETOOTH")]
	public static void ClearBluetoothServicesUUID()
	{
#if BLUETOOTH
		androidClass.CallStatic("ClearBluetoothServicesUUID");		
#endif
	}
	[Conditional("BLUETOOTH")]
	public static void StartAdvertisement(string deviceName, string callbackGameObjectName, string callbackMethodName)
	{
#if BLUETOOTH
		androidClass.CallStatic("StartAdvertisement",new string[]{deviceName, callbackGameObjectName,callbackMethodName});		
#endif
	}
		
	[Conditional("BLUETOOTH")]
	public static void StopAdvertisement()
	{
#if BLUETOOTH
		androidClass.CallStatic("StopAdvertisement");			
#endif
	}	
	
	[Conditional("BLUETOOTH")]
	public static void SetDidWriteValueCallBack(string callbackGameObjectName, string callbackMethodName)
	{
#if BLUETOOTH
		androidClass.CallStatic("SetDidWriteValueCallBack",new string[]{callbackGameObjectName,callbackMethodName});		
#endif
	}
    [Conditional("BLUETOOTH")]
	public static void SetDidReadValueCallBack(string callbackGameObjectName, string callbackMethodName)
	{
#if BLUETOOTH
		androidClass.CallStatic("SetDidReadValueCallBack",new string[]{callbackGameObjectName,callbackMethodName});		
#endif
	}
	[Conditional("BLUETOOTH")]
	public static void SetDidSubscribeClientCallBack(string callbackGameObjectName, string callbackMethodName)
	{
#if BLUETOOTH
		androidClass.CallStatic("SetDidSubscribeClientCallBack",new string[]{callbackGameObjectName,callbackMethodName});		
#endif
	}
	[Conditional("BLUETOOTH")]
	public static void SetDidUnsubscribeClientCallBack(string callbackGameObjectName, string callbackMethodName)
	{
#if BLUETOOTH
		androidClass.CallStatic("SetDidUnsubscribeClientCallBack",new string[]{callbackGameObjectName,callbackMethodName});		
#endif
	}
		
	[Conditional("BLUETOOTH")]
	public static void SetValueToCharacteristic(string characteristicUUID, string serviceUUID, string value)
	{
#if BLUETOOTH
		androidClass.CallStatic("SetValueToCharacteristic",new string[]{characteristicUUID,serviceUUID,value});		
#endif
	}
 	
	[Conditional("BLUETOOTH")]
	public static void NotifyValueToCharacteristic(string characteristicUUID, string serviceUUID, string value)
	{		
#if BLUETOOTH
		androidClass.CallStatic("NotifyValueToCharacteristic",new string[]{characteristicUUID,serviceUUID,value});		
#endif
	}

	[Conditional("BLUETOOTH")]
	public static void DestroyInstance()
	{		
#if BLUETOOTH
		androidClass.CallStatic("DestroyInstance");		
#endif
	}
}
