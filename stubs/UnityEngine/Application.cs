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
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }
}
