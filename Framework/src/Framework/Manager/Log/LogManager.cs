/*
 * Static logging wrapper over Unity's Debug. Info and warning messages go out only while
 * ENABLE_LOG is true, which it isn't by default, whereas errors and exceptions are always logged.
 */
using System;
using UnityEngine;

namespace Framework.Manager.Log
{
    public class LogManager
    {
        public static bool ENABLE_LOG = false;

        public static void Log(string msg, params object[] args)
        {
            if (ENABLE_LOG)
            {
                Debug.LogFormat(msg, args);
            }
        }

        public static void LogWarning(string msg, params object[] args)
        {
            if (ENABLE_LOG)
            {
                Debug.LogWarningFormat(msg, args);
            }
        }

        public static void LogError(string msg, params object[] args)
        {
            // The message is formatted with its args first and then prefixed, e.g. ('missing {0}',
            // 'x') logs '[ERROR] missing x'.
            Debug.LogErrorFormat("[ERROR] {0}", string.Format(msg, args));
        }

        public static void LogException(Exception ex)
        {
            Debug.LogException(ex);
        }
    }
}
