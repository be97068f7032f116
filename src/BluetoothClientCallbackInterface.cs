/*
 * Callbacks that a Bluetooth client reports to its listener: state changes, discovery, connection
 * and disconnection, received messages, characteristic and descriptor writes, notification
 * registration and RSSI reads. Apart from the state change, which passes a
 * BluetoothClientManager.ManagerState, each outcome arrives as a string.
 */
using UnityEngine;

public interface BluetoothClientCallbackInterface
{
    void didChangeManagerStateCallback(BluetoothClientManager.ManagerState state);
    void didReceivedMessageCallback(string message);
    void didConnectToDeviceCallback(string deviceFullName);
    void didFailToConnectCallback(string message);
    void didStopDiscoveringCallback(string message);
    void didDetectDeviceCallback(string deviceFullName);
    void didWriteCharacteristicCallback(string success);
    void didRegisterForNotificationCallback(string success);
    void didReadRSSIValueCallback(string message);
    void didWriteCharacteristicDescriptorCallback(string success);
    void didDisconnectDeviceCallback(string deviceName);
    void didStopManagerCallback(string message);
    void deviceWasDisconnectedCallback(string deviceName);
}
