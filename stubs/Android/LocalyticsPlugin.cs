// Stands in for the Java analytics plug-in com.prime31.LocalyticsPlugin: prints each call and keeps it in Calls.
using System.Collections.Generic;

namespace UnityEngine.StandIn.Android
{
    public static class LocalyticsPlugin
    {
        public static readonly List<string> Calls = new List<string>();

        static void Log(string line)
        {
            Calls.Add(line);
            Output.Print("localytics> " + line);
        }

        public static AndroidJavaObject instance() { return new AndroidJavaClass("com.prime31.LocalyticsPlugin"); }
        public static void init() { Log("init"); }
        public static void startSession() { Log("startSession"); }
        public static void setCustomDimension(int dimension, string value) { Log("setCustomDimension " + dimension + " " + value); }
        public static void setLoggingEnabled(bool enabled) { Log("setLoggingEnabled " + enabled); }
        public static void setCustomerId(string id) { Log("setCustomerId " + id); }
        public static void tagEvent(string name) { Log("tagEvent " + name); }
        public static void tagEventWithAttributes(string name, string json) { Log("tagEventWithAttributes " + name + " " + json); }
        public static void tagScreen(string name) { Log("tagScreen " + name); }
    }
}
