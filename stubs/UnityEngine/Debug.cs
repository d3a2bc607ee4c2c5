// Stand-in for UnityEngine's Debug: every log line goes to Console.Out and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(LogType type, string message, string stackTrace)
        {
            string prefix = type == LogType.Log ? string.Empty : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            Console.Out.WriteLine(prefix + message);
            // Log, LogWarning and LogError pass no stack trace, so logMessageReceived gets an
            // empty one here, where Unity normally supplies the caller's stack.
            Application.RaiseLog(message, stackTrace ?? string.Empty, type);
        }

        public static void Log(object message)
        {
            Write(LogType.Log, ToText(message), null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, ToText(message), null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, ToText(message), null);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
            Console.Out.WriteLine(exception.StackTrace);
        }

        static string ToText(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
