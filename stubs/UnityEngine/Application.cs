// Stand-ins for UnityEngine.Application, Screen and NetworkReachability (Unity is not on this machine).
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; } = true;
        /// <summary>Settable: a test takes the device offline.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The game's data (Scenes, Resources, StreamingAssets) lies beside the program.</summary>
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-standin-user");
        public static string temporaryCachePath => Path.Combine(Path.GetTempPath(), "unity-standin-caches");
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }
}
