// Stand-in for the Unity engine (see README.md): the console, with a line equal to the one just
// printed collapsed into it.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        internal static string last;

        public static void Log(object message) => Print(message?.ToString() ?? "Null");

        internal static void LogException(Exception e) => Print(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        static void Print(string line)
        {
            if (line == last) return;
            last = line;
            Console.WriteLine(line);
        }
    }
}
