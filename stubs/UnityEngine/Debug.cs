// Stand-in for UnityEngine.Debug: the log goes to standard output (Unity is absent).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Each log prints to standard output, prefixed by its type unless plain, then goes to
    /// Application.Log.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message, LogType.Log);
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Write(exception, LogType.Exception);
        }

        private static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Log(text, type);
        }
    }
}
