// Registers the Java plug-in stand-ins under their Java class names, and clears their state.
namespace UnityEngine.StandIn.Android
{
    public static class Plugins
    {
        public static void RegisterAll()
        {
            Native.Register("com.torrotor.Bluetooth.Client.AndroidBridge", typeof(BluetoothClientBridge));
            Native.Register("com.torrotor.Utils.VideoPlayer.AndroidBridge", typeof(VideoPlayerBridge));
            Native.Register("com.prime31.LocalyticsPlugin", typeof(LocalyticsPlugin));
            Native.Register("com.torrotor.Utils.Miscs", typeof(Miscs));
            BluetoothClientBridge.Clear();
            Bands.Clear();
            VideoPlayerBridge.Clear();
            LocalyticsPlugin.Calls.Clear();
        }
    }
}
