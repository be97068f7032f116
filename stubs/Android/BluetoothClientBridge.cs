// Stands in for the Java plug-in com.torrotor.Bluetooth.Client.AndroidBridge: scans for, connects to and
// writes to the simulated bands in reach (Bands), and calls the game back by UnitySendMessage.
using System.Collections.Generic;

namespace UnityEngine.StandIn.Android
{
    public static class BluetoothClientBridge
    {
        public const float ScanTime = 10f;

        static string[] message, disconnected, connected, failed, stopped, scan;
        static readonly List<string> names = new List<string>(), services = new List<string>();
        static Band link;
        static string linkName;
        static ScanTimer timer;

        internal static void Clear()
        {
            message = disconnected = connected = failed = stopped = null;
            names.Clear();
            services.Clear();
            StopBluetoothScanning();
            link = null;
        }

        static void Send(string[] target, string text)
        {
            if (target != null) Native.UnitySendMessage(target[0], target[1], text);
        }

        static string Short(string uuid) { return uuid.Length > 4 ? uuid.Substring(4, 4) : uuid; }

        internal static void Detect(Band b)
        {
            string service = b.Bootloader ? Band.DfuService : Band.Service;
            if (scan == null || link == b || (names.Count > 0 && !names.Contains(b.Advertised.Split('/')[0]))) return;
            if (services.Count > 0 && !services.Exists(u => u == Short(service) || string.Equals(u, service, System.StringComparison.OrdinalIgnoreCase))) return;
            Output.Print("bluetooth> found " + b.Advertised);
            Send(scan, b.Advertised);
        }

        internal static void Notify(Band b, string characteristic, string hex)
        {
            if (b == link && b.notify.ContainsKey(characteristic)) Send(message, linkName + "/" + b.notify[characteristic] + "/" + hex);
        }

        internal static void Drop(Band b)
        {
            if (b == null || b != link) return;
            link = null;
            Output.Print("bluetooth> disconnected " + linkName);
            Send(disconnected, linkName);
        }

        internal static void ScanEnded()
        {
            StopBluetoothScanning();
            Output.Print("bluetooth> scan ended");
            Send(stopped, "timeout");
        }

        public static void StartBluetoothManager(string obj, string method) { Native.UnitySendMessage(obj, method, "5"); }
        public static void BluetoothMessageReceivedCallback(string obj, string method) { message = new[] { obj, method }; }
        public static void SetDisconnectedDeviceCallBack(string obj, string method) { disconnected = new[] { obj, method }; }
        public static void SetConnectCallback(string obj, string method) { connected = new[] { obj, method }; }
        public static void SetFailToConnectCallback(string obj, string method) { failed = new[] { obj, method }; }
        public static void SetStopDiscoveringCallback(string obj, string method) { stopped = new[] { obj, method }; }
        public static void RequestLocationPermission(string obj, string method) { Native.UnitySendMessage(obj, method, "True"); }
        public static void ClearAcceptedDeviceNames() { names.Clear(); }
        public static void AddAcceptedDeviceName(string name) { names.Add(name); }
        public static void ClearServicesUUID() { services.Clear(); }
        public static void AddServicesUUID(string uuid) { services.Add(uuid); }

        public static void StartBluetoothScanning(string obj, string method)
        {
            StopBluetoothScanning();
            scan = new[] { obj, method };
            GameObject go = new GameObject("BluetoothScan");
            Object.DontDestroyOnLoad(go);
            timer = go.AddComponent<ScanTimer>();
            timer.due = Time.realtimeSinceStartup + ScanTime;
            foreach (Band b in Bands.all.ToArray()) Detect(b);
        }

        public static void StopBluetoothScanning()
        {
            scan = null;
            if (timer) Object.Destroy(timer.gameObject);
            timer = null;
        }

        public static void Reset()
        {
            StopBluetoothScanning();
            services.Clear();
        }

        public static void ConnnectBluetoothWithDevice(string device)
        {
            Band b = Bands.all.Find(x => x.Advertised == device);
            if (b == null)
            {
                Send(failed, device);
                return;
            }
            link = b;
            linkName = device;
            b.Link();
            Output.Print("bluetooth> connected " + device);
            Send(connected, device + "/" + b.Id);
        }

        public static void DisonnnectBluetoothWithDevice(string obj, string method, string device)
        {
            if (link == null || linkName != device) return;
            link = null;
            Output.Print("bluetooth> disconnect " + device);
            Native.UnitySendMessage(obj, method, device);
        }

        public static void RegisterBluetoothNotificationCharacteristic(string obj, string method, string characteristic, string service, string device, string on)
        {
            if (link == null || linkName != device) return;
            if (on == "True") link.notify[Short(characteristic)] = service + "/" + characteristic;
            else link.notify.Remove(Short(characteristic));
            Native.UnitySendMessage(obj, method, characteristic);
        }

        public static void WriteCharacteristic(string obj, string method, string characteristic, string service, string device, string value)
        {
            bool ok = link != null && linkName == device;
            Native.UnitySendMessage(obj, method, ok ? "True" : "False");
            if (ok) link.Write(Short(characteristic), value);
        }

        public static void EnableRSSIUpdate(string device, string obj, string method)
        {
            if (link != null && linkName == device) Native.UnitySendMessage(obj, method, "True/" + link.Rssi);
        }

        public static void DisableRSSIUpdate() { }
    }

    // Ends a scan after ScanTime of game frames, as the plug-in's scan period does.
    sealed class ScanTimer : MonoBehaviour
    {
        internal float due;

        void Update()
        {
            if (Time.realtimeSinceStartup >= due) BluetoothClientBridge.ScanEnded();
        }
    }
}
