// Stand-in for Firebase Analytics (Firebase.Analytics): prints what it is told.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Console.WriteLine("[Firebase] Analytics collection " + (enabled ? "enabled" : "disabled"));
        }
    }
}
