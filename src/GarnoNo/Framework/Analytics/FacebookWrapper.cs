/*
 * Wraps the Facebook SDK statically, initializing it and logging app activation at startup and
 * whenever the app resumes, initializing first if the SDK is not ready yet.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace GarnoNo.Framework.Analytics
{
    public class FacebookWrapper
    {
        /// <summary>
        /// The callbacks are kept in static fields, so each is created once and reused by later
        /// Init calls.
        /// </summary>
        private static InitDelegate initCallback;
        private static InitDelegate resumeCallback;
        private static string TAG = "FacebookWrapper";

        internal static void Init()
        {
            if (initCallback == null)
                initCallback = () => FB.ActivateApp();

            FB.Init(initCallback);
        }

        internal static void ApplicationPaused(bool pauseStatus)
        {
            // Only a resume (pauseStatus false) does anything; pausing is ignored.
            if (!pauseStatus)
            {
                if (FB.IsInitialized)
                    FB.ActivateApp();
                else
                {
                    if (resumeCallback == null)
                        resumeCallback = () => FB.ActivateApp();

                    FB.Init(resumeCallback);
                }
            }
        }

        internal static void LogAppEvent(string key)
        {
            FB.LogAppEvent(key, default(float?), default(Dictionary<string, object>));
        }
    }
}
