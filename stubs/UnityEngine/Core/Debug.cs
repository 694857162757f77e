// Unity engine stand-in: Debug writes to the console and keeps the lines for the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        internal static readonly List<string> lines = new List<string>();
        internal static bool echo = true;

        static void Write(string level, object message)
        {
            string line = level + (message == null ? "Null" : message.ToString());
            lines.Add(line);
            if (echo) Console.WriteLine(line);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
