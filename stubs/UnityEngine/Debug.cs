// Stand-in for the Unity engine (UnityEngine): Debug, only the members this game calls; messages go to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>The stand-in plays a development build unless a host clears StandInDebugBuild (reset with the world).</summary>
        public static bool isDebugBuild { get { return StandInDebugBuild; } }
        public static bool StandInDebugBuild = true;

        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + Text(exception));
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
