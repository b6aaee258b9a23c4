// Stand-in for Unity's Debug: one line per message on standard output ("[warn] ", "[error] " prefixes).
// Not Unity's code.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message) => message?.ToString() ?? "Null";

        static void Write(string line) => Console.Out.WriteLine(line);

        static void Error(string text)
        {
            Write("[error] " + text);
        }

        public static void Log(object message) => Write(Text(message));
        public static void LogWarning(object message) => Write("[warn] " + Text(message));
        /// <summary>
        /// The context is ignored here; Unity uses it to link the message to that object in the
        /// editor.
        /// </summary>
        public static void LogWarning(object message, Object context) => Write("[warn] " + Text(message));
        public static void LogError(object message) => Error(Text(message));
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => Write("[warn] " + string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Error(string.Format(format, args));
    }
}
