using System;
using UnityEngine;

namespace GarnoNo.Framework
{

    /// Writes logs to the console that are tagged with RubyFramework.

    public static class RubyLog
    {
        private static RubyLogLevel _logLevel;        
        private const string TAG = "RubyFramework";

        /// Sets the logging level.
        public static void SetLogLevel(RubyLogLevel level)
        {
            _logLevel = level;
        }

        /// Logs the message as an Info type log.
        public static void Log(string tag, string message)
        {
            // Outside the editor every message is logged whatever the level, and the level filters
            // only in the editor.
            if (!Application.isEditor || _logLevel >= RubyLogLevel.Info)
            {
                Debug.Log(Format(tag, message));
            }
        }

        /// Logs the message as an Error type log.
        public static void LogE(string tag, string message)
        {
            if (!Application.isEditor || _logLevel >= RubyLogLevel.Error)
            {
                Debug.LogError(Format(tag, message));
            }
        }

        /// Logs the message as an Warning type log.
        public static void LogW(string tag, string message)
        {
            if (!Application.isEditor || _logLevel >= RubyLogLevel.Warning)
            {
                Debug.LogWarning(Format(tag, message));
            }
        }

        private static string Format(string tag, string message)
        {
            // Example: "<now> - RubyFramework/Ads: loaded", with the local time first.
            return string.Format("{0} - {1}/{2}: {3}", DateTime.Now, TAG, tag, message);
        }
    }
}
