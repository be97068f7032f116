// Stands in for the Java plug-in com.torrotor.Utils.VideoPlayer.AndroidBridge: "plays" a video by printing
// it, then calls back the prepare-finished and video-finished methods the game registered.
namespace UnityEngine.StandIn.Android
{
    public static class VideoPlayerBridge
    {
        static string[] prepared, finished;
        static string path = string.Empty, video;
        static bool loop;

        static void Send(string[] target, string text)
        {
            if (target != null) Native.UnitySendMessage(target[0], target[1], text);
        }

        internal static void Clear() { video = null; }

        public static void SetVideoPath(string p) { path = p; }
        public static void SetPrepareFinishedCallback(string obj, string method) { prepared = new[] { obj, method }; }
        public static void SetVideoFinishedCallback(string obj, string method) { finished = new[] { obj, method }; }
        public static void SetErrorCallback(string obj, string method) { }
        public static void SetStreamUpdateCallback(string obj, string method) { }

        public static void PlayVideo(string name, string extension, string repeat, string fullscreen, string prepareOnly)
        {
            video = path + name + "." + extension;
            loop = repeat == "1";
            Send(prepared, video);
            if (prepareOnly != "1") PlayAfterPrepared();
        }

        public static void PlayAfterPrepared()
        {
            if (video == null) return;
            Output.Print("video> play " + video);
            if (!loop) Send(finished, video);
        }

        public static void StopVideo()
        {
            if (video != null) Output.Print("video> stop " + video);
            video = null;
        }
    }
}
