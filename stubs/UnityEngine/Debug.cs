// Stand-in for UnityEngine.Debug: writes to the console; exceptions are also kept in UnityStandIn.Player.Errors.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    /// <summary>Unity's logger: when logEnabled is false nothing is written to the console (exceptions are still kept in Player.Errors).</summary>
    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();

        /// <summary>
        /// Log and LogWarning print only when the UNITY_LOG environment variable is 1, unlike
        /// Unity, which prints them whenever unityLogger.logEnabled is true; errors here ignore
        /// this switch.
        /// </summary>
        public static bool logEnabled = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";

        public static void Log(object message) { if (logEnabled && unityLogger.logEnabled) Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { if (logEnabled && unityLogger.logEnabled) Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { if (unityLogger.logEnabled) Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception)
        {
            UnityStandIn.Player.Errors.Add(exception);
            if (unityLogger.logEnabled) Console.Error.WriteLine(exception);
        }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + message); }
    }
}
