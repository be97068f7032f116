// Stands in for the Java plug-in com.torrotor.Utils.Miscs: the screen's DPI as "x/y".
namespace UnityEngine.StandIn.Android
{
    public static class Miscs
    {
        public static string GetScreenDPI()
        {
            Output.Print("miscs> GetScreenDPI");
            return "320/320";
        }
    }
}
