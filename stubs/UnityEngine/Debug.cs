// Stand-in for UnityEngine.Debug: the log goes to standard output; drawing does nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always false here; Unity reports whether this is a development build.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message, Object context = null)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message, Object context = null)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message, Object context = null)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception, Object context = null)
        {
            Console.WriteLine("Exception: " + exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
        {
        }
    }
}
