// Stand-in for the engine's Debug, Application, Screen and SceneManager.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(LogType type, string prefix, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.Error.WriteLine("[" + prefix + "] " + text);
            Application.RaiseLog(text, Environment.StackTrace, type);
        }
        public static void Log(object message) { Write(LogType.Log, "log", message); }
        public static void LogWarning(object message) { Write(LogType.Warning, "warning", message); }
        public static void LogError(object message) { Write(LogType.Error, "error", message); }
        public static void LogException(Exception e) { Write(LogType.Exception, "error", e); }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }

    public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Russian, ChineseSimplified, ChineseTraditional }

    public static class Application
    {
        static string s_DataPath, s_PersistentPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string text, string stack, LogType type) { logMessageReceived?.Invoke(text, stack, type); }

        /// <summary>
        /// Fixed at Android (and isEditor fixed at false) whatever the host is; Unity reports the
        /// actual platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }

        public static string dataPath
        {
            get { return s_DataPath ?? Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Assets"); }
            internal set { s_DataPath = value; }
        }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get
            {
                string p = s_PersistentPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EscapeRoomPlayer");
                Directory.CreateDirectory(p);
                return p;
            }
            internal set { s_PersistentPath = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Taken from the LANG environment variable, not the OS language setting; unset or
                // unmatched gives English.
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK")) return SystemLanguage.ChineseTraditional;
                if (lang.StartsWith("zh")) return SystemLanguage.ChineseSimplified;
                if (lang.StartsWith("de")) return SystemLanguage.German;
                if (lang.StartsWith("ru")) return SystemLanguage.Russian;
                if (lang.StartsWith("fr")) return SystemLanguage.French;
                if (lang.StartsWith("ja")) return SystemLanguage.Japanese;
                if (lang.StartsWith("ko")) return SystemLanguage.Korean;
                return SystemLanguage.English;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1136×640 and 160 dpi instead of the real display.
        /// </summary>
        public static int width { get { return 1136; } }
        public static int height { get { return 640; } }
        public static float dpi { get { return 160; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Debug.Log("Load scene " + sceneName);
        }
        /// <summary>
        /// Loads nothing but a log line and returns an operation already done; Unity loads the
        /// scene's objects, the async form over later frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneName, mode);
            var op = new AsyncOperation();
            op.SetDone();
            return op;
        }
    }
}
