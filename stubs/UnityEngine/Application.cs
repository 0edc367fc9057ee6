// Stand-in for Unity's Application: paths from environment settings (IXNELIX_DATA_PATH, default
// 001_IxneLix/Assets under the working folder; IXNELIX_PERSISTENT_PATH, default <working folder>/PersistentData;
// IXNELIX_STREAMING_PATH, default <dataPath>/StreamingAssets), the log event, platform facts and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        // stackTrace null: the caller's stack, taken only when someone listens.
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (stackTrace == null && (logMessageReceived != null || logMessageReceivedThreaded != null))
            {
                stackTrace = Environment.StackTrace;
            }
            LogCallback h = logMessageReceived;
            if (h != null)
            {
                h(condition, stackTrace, type);
            }
            h = logMessageReceivedThreaded;
            if (h != null)
            {
                h(condition, stackTrace, type);
            }
        }

        static string Setting(string variable, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(variable);
            string path = string.IsNullOrEmpty(value) ? fallback : value;
            return Path.GetFullPath(path).Replace('\\', '/').TrimEnd('/');
        }

        public static string dataPath
        {
            get { return Setting("IXNELIX_DATA_PATH", Path.Combine("001_IxneLix", "Assets")); }
        }

        public static string persistentDataPath
        {
            get
            {
                string p = Setting("IXNELIX_PERSISTENT_PATH", "PersistentData");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Setting("IXNELIX_STREAMING_PATH", Path.Combine(dataPath, "StreamingAssets")); }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            // Fixed here, where Unity reports the platform the player actually runs on.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string version
        {
            get { return "1.0.0"; }
        }

        public static string unityVersion
        {
            get { return "2018.4.0f1"; }
        }

        public static string productName
        {
            get { return "IxneLix"; }
        }

        public static string identifier
        {
            get { return "com.ixnelix.client"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static NetworkReachability internetReachability
        {
            // Fixed here; Unity reports the device's current connection.
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void Quit()
        {
            // Unity closes the player; this stub only sets a flag on PlayerLoop.
            PlayerLoop.quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Unity opens the address in the system's handler; this stub only logs it.
            Debug.Log("OpenURL " + url);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        English = 10,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }
}
