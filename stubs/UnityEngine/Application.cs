// Part of the Unity engine stand-in: the running application (Application): paths under one data folder, log events.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_dataDir;
        internal static bool s_quitRequested;

        static Application() { SetDataDir(Path.Combine(Path.GetTempPath(), "unity-standin")); }

        internal static void SetDataDir(string dir)
        {
            s_dataDir = Path.GetFullPath(dir);
            Directory.CreateDirectory(persistentDataPath);
            Directory.CreateDirectory(streamingAssetsPath);
            Directory.CreateDirectory(dataPath);
        }

        public static string persistentDataPath => Path.Combine(s_dataDir, "persistent");
        public static string streamingAssetsPath => Path.Combine(s_dataDir, "StreamingAssets");
        public static string dataPath => Path.Combine(s_dataDir, "Data");

        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static string version => "1.0";
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        // the phone would open the page: recorded among the phone's calls as "OpenURL(url)"
        public static void OpenURL(string url) { AndroidJavaObject.Record("OpenURL(" + url + ")"); }

        // sends OnApplicationQuit to the scripts; the engine keeps running (the host decides when to stop)
        public static void Quit()
        {
            if (s_quitRequested) return;
            s_quitRequested = true;
            EngineDriver.Broadcast("OnApplicationQuit", null, false);
        }

        // raised for messages logged on the main thread
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (System.Threading.Thread.CurrentThread == Runtime.s_mainThread) logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
    }
}
