/*
 * The game's analytics calls: screens and events go to Localytics, whose session is opened on
 * the first call.
 */
using System.Collections.Generic;
using Prime31;

public static class LocalyticsManager
{
    static bool started;

    public static void SendScreen(string screen)
    {
        Start();
        Localytics.tagScreen(screen);
    }

    public static void SendEvent(string name, Dictionary<string, string> attributes)
    {
        Start();
        Localytics.tagEventWithAttributes(name, attributes);
    }

    static void Start()
    {
        if (!started)
        {
            started = true;
            Localytics.init();
            Localytics.startSession();
        }
    }
}
