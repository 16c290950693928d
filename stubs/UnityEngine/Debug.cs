// Stand-in for the Unity engine: Debug, Application and LogType. Logs go to the console and to
// Application.logMessageReceived; a log written inside that event does not raise it again.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static bool isEditor { get { return false; } }

        [ThreadStatic]
        static bool _inLogCallback;

        internal static void ClearLogListeners()
        {
            logMessageReceived = null;
        }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            var handler = logMessageReceived;
            if (handler == null || _inLogCallback)
                return;
            _inLogCallback = true;
            try
            {
                handler(message, stackTrace, type);
            }
            finally
            {
                _inLogCallback = false;
            }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Set by the host: true runs the scripts as a development build.
        /// </summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message)
        {
            Application.Log(message + "", Environment.StackTrace, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Application.Log(message + "", Environment.StackTrace, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Application.Log(message + "", Environment.StackTrace, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace + "", LogType.Exception);
        }
    }
}
