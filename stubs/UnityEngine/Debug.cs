// Stand-in for Unity's UnityEngine.Debug: writes to standard output.
using System;

namespace UnityEngine
{
    /// <summary>Console logging. ErrorCount (stub-only) lets tests assert that no error was logged.</summary>
    public static class Debug
    {
        public static int ErrorCount;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, Describe(exception));

        private static string Describe(Exception e)
        {
            if (e == null) return "Null";
            string text = e.GetType().Name + ": " + e.Message;
            string previous = null;
            foreach (string raw in (e.StackTrace ?? "").Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                if (line.Contains("System.Reflection.") || line.Contains("UnityEngine.Engine.")) break;
                if (line != previous) text += "\n" + line;
                previous = line;
            }
            return text;
        }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            switch (type)
            {
                case LogType.Warning:
                    Console.WriteLine("Warning: " + text);
                    break;
                case LogType.Error:
                case LogType.Exception:
                    ErrorCount++;
                    Console.WriteLine(type == LogType.Error ? "Error: " + text : text);
                    break;
                default:
                    Console.WriteLine(text);
                    break;
            }
        }
    }

    /// <summary>
    /// Unity's LogType is public and has Assert between Error and Warning. This enum is internal,
    /// so every value after Error is one lower than Unity's.
    /// </summary>
    internal enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }
}
