// Stand-in for Unity's engine: Application (levels, paths, platform, traced calls), Debug, PlayerPrefs and WWW (local files only).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Platforms.</summary>
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    /// <summary>System languages (Unity's list).</summary>
    public enum SystemLanguage
    {
        /// <summary>Afrikaans.</summary>
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, Unknown
    }

    /// <summary>The running application.</summary>
    public static class Application
    {
        internal static string sLoadedLevelName = "";
        internal static int sLoadedLevel;
        internal static string sDataPath;
        internal static RuntimePlatform sPlatform = RuntimePlatform.WindowsPlayer;
        internal static SystemLanguage sLanguage = SystemLanguage.English;

        /// <summary>Loads that level at the end of the frame; an unknown name is reported and nothing is loaded.</summary>
        public static void LoadLevel(string pName)
        {
            if (!Engine.sSceneNames.Contains(pName))
            {
                Debug.LogError("Level '" + pName + "' (-1) couldn't be loaded because it has not been added to the build settings.\n"
                    + "To add a level to the build settings use the menu File->Build Settings...");
                return;
            }
            Engine.sPendingLevel = pName;
        }

        /// <summary>True between a LoadLevel and the load.</summary>
        public static bool isLoadingLevel => Engine.sPendingLevel != null;
        /// <summary>Name of the last level loaded.</summary>
        public static string loadedLevelName => sLoadedLevelName;

        /// <summary>The data folder (the repo's src/Assets unless the host says otherwise).</summary>
        public static string dataPath => sDataPath ?? (sDataPath = DefaultDataPath());

        internal static string DefaultDataPath()
        {
            for (DirectoryInfo lDir = new DirectoryInfo(AppContext.BaseDirectory); lDir != null; lDir = lDir.Parent)
            {
                string lPath = Path.Combine(lDir.FullName, "src", "Assets");
                if (Directory.Exists(lPath)) return lPath;
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "src", "Assets");
        }

        /// <summary>A cache folder under the system's temporary folder.</summary>
        public static string temporaryCachePath
        {
            get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Telverio-cache")).FullName; }
        }

        /// <summary>The platform (the host chooses it).</summary>
        public static RuntimePlatform platform => sPlatform;
        /// <summary>The system's language (the host chooses it).</summary>
        public static SystemLanguage systemLanguage => sLanguage;

        /// <summary>Quits (traced only).</summary>
        public static void Quit() => Debug.Write("Application.Quit");
        /// <summary>Opens a URL (traced only).</summary>
        public static void OpenURL(string pUrl) => Debug.Write("Application.OpenURL: " + pUrl);

        /// <summary>Writes a blank PNG of the screen's size to that file (traced).</summary>
        public static void CaptureScreenshot(string pFileName)
        {
            File.WriteAllBytes(pFileName, Png.Blank(Screen.width, Screen.height));
            Debug.Write("Application.CaptureScreenshot: " + pFileName);
        }
    }

    /// <summary>The log: standard output (when Host.Echo) and Host.Log.</summary>
    public static class Debug
    {
        internal static List<string> sLog = new List<string>();
        internal static bool sEcho;

        internal static void Write(string pLine)
        {
            sLog.Add(pLine);
            if (sEcho) Console.WriteLine(pLine);
        }

        private static string Text(object pMessage) => pMessage == null ? "Null" : pMessage.ToString();

        /// <summary>Logs a message.</summary>
        public static void Log(object pMessage) => Write(Text(pMessage));
        /// <summary>Logs a warning ("Warning: " + message).</summary>
        public static void LogWarning(object pMessage) => Write("Warning: " + Text(pMessage));
        /// <summary>Logs an error ("Error: " + message).</summary>
        public static void LogError(object pMessage) => Write("Error: " + Text(pMessage));
    }

    /// <summary>Saved preferences (in memory).</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> sStrings = new Dictionary<string, string>();
        /// <summary>The saved string, or "".</summary>
        public static string GetString(string pKey) => sStrings.TryGetValue(pKey, out string lValue) ? lValue : "";
        /// <summary>Saves a string.</summary>
        public static void SetString(string pKey, string pValue) => sStrings[pKey] = pValue;
    }

    /// <summary>Download priorities.</summary>
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    /// <summary>A download: reads local files at once ("file://", and Android's "jar:file://...!/assets" as StreamingAssets).</summary>
    public sealed class WWW
    {
        private readonly string mPath;

        /// <summary>Reads the URL's file now.</summary>
        public WWW(string pUrl)
        {
            if (pUrl.StartsWith("jar:file://")) mPath = pUrl.Substring(11).Replace("!/assets", "/StreamingAssets");
            else if (pUrl.StartsWith("file://")) mPath = pUrl.Substring(7);
            else mPath = pUrl;
            if (File.Exists(mPath))
            {
                bytes = File.ReadAllBytes(mPath);
            }
            else
            {
                bytes = new byte[0];
                error = "Couldn't open file " + mPath;
            }
        }

        /// <summary>Always true (read at once).</summary>
        public bool isDone => true;
        /// <summary>The file's bytes (empty on error).</summary>
        public byte[] bytes { get; private set; }
        /// <summary>Null, or Unity's error text.</summary>
        public string error { get; private set; }
        /// <summary>Priority (kept).</summary>
        public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;

        /// <summary>A clip named after the file (no extension).</summary>
        public AudioClip GetAudioClip(bool pThreeD, bool pStream, AudioType pAudioType)
        {
            return new AudioClip { name = Path.GetFileNameWithoutExtension(mPath) };
        }
    }
}
