// Stand-in for Unity's UnityEngine.Application (engine not available here).
using System;

namespace UnityEngine
{
    /// <summary>Player facts from ProjectSettings; runs as an Android player.</summary>
    public static class Application
    {
        public static string productName => ProjectSettings.ProductName;
        public static string version => ProjectSettings.Version;
        public static string identifier => ProjectSettings.Identifier;
        public static string companyName => ProjectSettings.CompanyName;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "." + ProjectSettings.Identifier);

        /// <summary>Raised by Quit.</summary>
        public static event Action quitting;

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>Sends OnApplicationQuit to every live script, saves PlayerPrefs and raises quitting.</summary>
        public static void Quit()
        {
            foreach (Object o in Engine.FindLive(typeof(MonoBehaviour), true))
                Engine.CallAny(o, "OnApplicationQuit");
            PlayerPrefs.Save();
            quitting?.Invoke();
        }

        internal static void Clear()
        {
            targetFrameRate = -1;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Spanish = 34,
        Unknown = 42
    }
}
