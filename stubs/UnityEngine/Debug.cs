// Stand-in for UnityEngine.Debug (Unity is not on this machine): prints to the console and keeps
// every line for the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static readonly List<string> logs = new List<string>();
        /// <summary>When false, lines are kept but not printed.</summary>
        public static bool echo = true;

        static void Write(string level, object message)
        {
            string line = level + message;
            logs.Add(line);
            if (echo)
                Console.WriteLine(line);
        }

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
    }
}
