/*
 * Sends error messages, plain or formatted, to Unity's error log through one shared place.
 */
using UnityEngine;

namespace Sydelio.Common
{
    public static class Logs
    {
        public static void LogError(string message)
        {
            Debug.LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Debug.LogErrorFormat(format, args);
        }
    }
}
