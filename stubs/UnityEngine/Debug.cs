// Stand-in for UnityEngine.Debug: Log to standard output (or the host's capture), errors to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => EngineLoop.Log.WriteLine(Text(message));
        public static void LogWarning(object message) => EngineLoop.Log.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + Text(message));
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);

        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
