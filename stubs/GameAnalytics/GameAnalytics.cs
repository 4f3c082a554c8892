// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK.GameAnalytics): prints what it is told.
using System;

namespace GameAnalyticsSDK
{
    public class GameAnalytics
    {
        public static void Initialize()
        {
            Console.WriteLine("[GameAnalytics] Initialized");
        }

        public static void SetBuildAllPlatforms(string build)
        {
            Console.WriteLine("[GameAnalytics] Build " + build);
        }
    }
}
