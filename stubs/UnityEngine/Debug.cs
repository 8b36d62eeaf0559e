// Stand-in for the Unity engine (UnityEngine): Debug, one line per message on Console.Error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(Format(message));
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + Format(message));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + Format(message));
        }

        // Type, message and the innermost throwing frame, on one line.
        public static void LogException(Exception exception)
        {
            string where = exception.StackTrace?.Split('\n')[0].Trim();
            Console.Error.WriteLine("Error: " + exception.GetType().Name + ": " + exception.Message
                + (string.IsNullOrEmpty(where) ? "" : " (" + where + ")"));
        }

        private static string Format(object message)
        {
            return message?.ToString() ?? "Null";
        }
    }
}
