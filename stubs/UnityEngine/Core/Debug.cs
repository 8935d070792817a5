// Stand-in for UnityEngine.Debug: Log/LogWarning print "[log] ..." to stdout only when GAME_LOG=1;
// LogError/LogException always print "[error] ..." to stderr.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly bool s_Verbose = Environment.GetEnvironmentVariable("GAME_LOG") == "1";

        public static void Log(object message) { if (s_Verbose) Console.Out.WriteLine("[log] " + message); }
        public static void LogWarning(object message) { if (s_Verbose) Console.Out.WriteLine("[log] warning: " + message); }
        public static void LogError(object message) => Console.Error.WriteLine("[error] " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("[error] " + exception);
    }
}
