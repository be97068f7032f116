/*
 * Callbacks that a Bluetooth server reports: manager state, advertising start, value reads and
 * writes, and client subscription changes.
 */
using UnityEngine;

public interface BluetoothServerCallbackInterface
{
    void didChangeManagerStateCallback(BluetoothServerManager.ManagerState state);
    void didStartAdvertisingCallback(bool success);
    void didWriteValueCallback(string message);
    void didReadValueCallback(bool success, string value);
    void didSubscribeClientCallback(string message);
    void didUnsubscribeClientCallback(string message);

}
