// Stand-in for the Unity engine (UnityEngine.Debug): log lines to standard output with their level.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object gate = new object();

        static void Write(string level, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Line breaks become " | " so each message stays on one output line; Unity's console
            // keeps them.
            lock (gate) Console.Out.WriteLine("[" + level + "] " + text.Replace("\r", "").Replace("\n", " | "));
        }

        public static void Log(object message) { Write("Log", message); }
        /// <summary>
        /// Context is ignored here; Unity links the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogWarning(object message, Object context) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogError(object message, Object context) { Write("Error", message); }
        public static void LogException(Exception exception) { Write("Error", Describe(exception)); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        // Exception type, message and the frame it was thrown in.
        static string Describe(Exception e)
        {
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string where = "";
            if (e.StackTrace != null) where = " " + e.StackTrace.Split('\n')[0].Trim();
            return e.GetType().FullName + ": " + e.Message + where;
        }
    }
}
