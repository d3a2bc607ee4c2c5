// Stand-in for UnityEngine's Application: a desktop player; persistentDataPath is settable by the host and tests.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-standin-data");

        /// <summary>Raised for every Debug log line.</summary>
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null) return;
            try
            {
                handler(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("Exception in logMessageReceived: " + e.Message);
            }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>Where PlayerPrefs and game saves live. Setting it (host option, tests) reloads PlayerPrefs from there.</summary>
        public static string persistentDataPath
        {
            get { return s_PersistentDataPath; }
            set
            {
                s_PersistentDataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        public static string temporaryCachePath
        {
            get { return Directory.CreateDirectory(Path.Combine(s_PersistentDataPath, "Cache")).FullName; }
        }

        /// <summary>
        /// The device language; English unless the host or a test sets another.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }
    }
}
