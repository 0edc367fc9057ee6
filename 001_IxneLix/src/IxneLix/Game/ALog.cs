/*
 * Static shortcuts that forward a format string and its arguments to the LogManager singleton,
 * fixing the log type and level for each call. Info, Debug, Warning and Error go to the Main log,
 * and the N-prefixed pair sends to the Net log.
 */
using IxneLix;
using UnityEngine;

namespace IxneLix.Game
{
    public sealed class ALog
    {
        public static void Info(string format, params object[] values)
        {
            LogManager.GetInstance().Log(LogManager.LogType.Main, LogManager.LogLevel.Info, 1, format, values);
        }
        public static void Debug(string format, params object[] values)
        {
            LogManager.GetInstance().Log(LogManager.LogType.Main, LogManager.LogLevel.Debug, 1, format, values);
        }

        public static void Warning(string format, params object[] values)
        {
            LogManager.GetInstance().Log(LogManager.LogType.Main, LogManager.LogLevel.Warning, 1, format, values);
        }

        public static void Error(string format, params object[] values)
        {
            LogManager.GetInstance().Log(LogManager.LogType.Main, LogManager.LogLevel.Error, 1, format, values);
        }
        
        /// <summary>
        /// Only the Info and Debug levels exist for the Net log type; net warnings or errors need a
        /// direct LogManager call.
        /// </summary>
        public static void NInfo(string format, params object[] values)
        {
            LogManager.GetInstance().Log(LogManager.LogType.Net, LogManager.LogLevel.Info, 1, format, values);
        }

        public static void NDebug(string format, params object[] values)
        {
            LogManager.GetInstance().Log(LogManager.LogType.Net, LogManager.LogLevel.Debug, 1, format, values);
        }
    }
}
