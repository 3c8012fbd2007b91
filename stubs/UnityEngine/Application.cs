// Stand-in for the Unity engine: UnityEngine.Application (paths, version, quit, log callbacks).
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Called for every Debug.Log* message (and logged exception).</summary>
        public static event LogCallback logMessageReceived;

        static bool s_InCallback;

        /// <summary>The Assets folder beside the running program (where the build copies src/Assets).</summary>
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        /// <summary>
        /// $PERSISTENT_DATA_PATH if set, else a folder under the system temp folder; made if missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistentData");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                string p = Path.Combine(Path.GetTempPath(), "UnityStandIn", "cache");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string version { get { return EngineLoop.AppVersion; } }

        /// <summary>
        /// This name is fixed here, as is identifier below; Unity reads both from the project's
        /// player settings.
        /// </summary>
        public static string productName { get { return "Game"; } }

        public static string identifier { get { return "com.example.game"; } }

        public static bool isPlaying { get { return true; } }

        public static bool isEditor { get { return false; } }

        /// <summary>
        /// Always false here, unlike Unity, which reports true on phones and tablets.
        /// </summary>
        public static bool isMobilePlatform { get { return false; } }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>
        /// Always Simplified Chinese here, unlike Unity, which reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseSimplified; } }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        /// <summary>Ends the frame loop (EngineLoop.QuitRequested) after OnApplicationQuit, at the end of this frame.</summary>
        public static void Quit()
        {
            EngineLoop.RequestQuit();
        }

        /// <summary>
        /// The exit code is ignored in this stub; Unity returns it from the player process on
        /// Windows, Mac and Linux.
        /// </summary>
        public static void Quit(int exitCode)
        {
            Quit();
        }

        /// <summary>Opens nothing: the url is recorded in EngineLoop.OpenedURLs.</summary>
        public static void OpenURL(string url)
        {
            EngineLoop.OpenedURLs.Add(url);
        }

        /// <summary>Old API: makes handler the log callback.</summary>
        public static void RegisterLogCallback(LogCallback handler)
        {
            logMessageReceived = handler;
        }

        internal static void ClearLogCallbacks()
        {
            logMessageReceived = null;
        }

        internal static void Emit(string message, LogType type, string stackTrace)
        {
            bool error = type == LogType.Error || type == LogType.Exception || type == LogType.Assert;
            if (error) EngineLoop.ErrorLog.Add(message);
            if (error ? EngineLoop.EchoErrors : EngineLoop.EchoLogs)
                Console.Error.WriteLine("[" + type + "] " + message);
            LogCallback cb = logMessageReceived;
            if (cb == null || s_InCallback) return;
            if (stackTrace == null) stackTrace = new StackTrace(2, false).ToString();
            s_InCallback = true;
            try
            {
                cb(message, stackTrace, type);
            }
            catch (Exception e)
            {
                EngineLoop.Exceptions.Add(e);
                if (EngineLoop.EchoErrors) Console.Error.WriteLine("[Exception in log callback] " + e);
            }
            finally
            {
                s_InCallback = false;
            }
        }
    }
}
