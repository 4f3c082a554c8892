// Stand-in for the Facebook Unity SDK (Facebook.Unity.FB): initialises at once and prints the app events it is sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Marks the SDK initialised and runs onInitComplete before returning, whereas the real
        /// FB.Init calls back only once the native SDK has finished initialising.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            Console.WriteLine("[Facebook] Initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("[Facebook] ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            var line = "[Facebook] LogAppEvent " + logEvent;
            if (valueToSum.HasValue)
            {
                line += " value " + valueToSum.Value;
            }
            if (parameters != null && parameters.Count > 0)
            {
                line += " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            }
            Console.WriteLine(line);
        }
    }
}
