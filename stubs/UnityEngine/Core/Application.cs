// Unity engine stand-in: Application (scene list and loading, paths, platform, language, URLs).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { English = 10, French = 14, German = 15 }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; }
        public static SystemLanguage systemLanguage { get; internal set; }
        public static NetworkReachability internetReachability { get; internal set; }
        public static string persistentDataPath { get; internal set; }
        public static string dataPath { get { return System.AppContext.BaseDirectory; } }
        public static int targetFrameRate = -1;
        internal static readonly List<string> openedUrls = new List<string>();
        internal static bool quitRequested;

        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        public static int levelCount { get { return Engine.sceneNames.Count; } }

        public static void LoadLevel(int index) { Engine.RequestLoad(index); }
        public static void LoadLevel(string name) { Engine.RequestLoad(Engine.sceneNames.IndexOf(name)); }
        /// <summary>
        /// Only records and logs the URL; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Only sets a flag; Unity's player would quit.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }
}
