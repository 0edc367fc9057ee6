/*
 * Writes game and Unity console messages as timestamped lines to a log file through an
 * asynchronous file sink. Init must run first: it builds the tag tables, picks a timestamp-named
 * file under a LogDir folder, removes one old file when ten or more exist, opens the sink and
 * subscribes to Unity's log callback. Output is off by default, so a category stays silent until
 * EnableLog turns it on, and nothing reaches the file until EnableLogMethod sets the File bit. Log
 * applies these filters and formats the line, and Dispose closes the sink and unsubscribes.
 */
using System;
using System.Diagnostics;
using System.IO;
using IxneLix.Base.Log;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace IxneLix.Game
{
    public sealed class LogManager : SingletonBase<LogManager>
    {
        /// <summary>
        /// Per-LogType switches indexed by the enum value; Init allocates them all false, and
        /// EnableLog would throw before Init because the array is still null.
        /// </summary>
        private bool[] isLogEnable;
        /// <summary>
        /// Bit mask of LogMethod flags the caller has turned on; it starts at zero, which blocks
        /// every write.
        /// </summary>
        private int isLogMethodEnable;
        private UnityEngine.LogType[] unityLogTypeTranslation;
        private string[] logLevelTranslation;
        private string[] logTypeTranslation;

        private IxneLix.Base.Log.AsyncFileLogSink fileLogSink;

        private string logFilePath = "adf.log";

        public bool Initialized { get; set; }

        public bool Init()
        {
            isLogEnable = new bool[(int) LogType.Count];
            unityLogTypeTranslation = new UnityEngine.LogType[4];
            unityLogTypeTranslation[(int) LogLevel.Info] = UnityEngine.LogType.Log;
            unityLogTypeTranslation[(int) LogLevel.Debug] = UnityEngine.LogType.Log;
            unityLogTypeTranslation[(int) LogLevel.Warning] = UnityEngine.LogType.Warning;
            unityLogTypeTranslation[(int) LogLevel.Error] = UnityEngine.LogType.Error;
            logLevelTranslation = new string[4];
            logLevelTranslation[(int) LogLevel.Info] = "[I]";
            logLevelTranslation[(int) LogLevel.Debug] = "[D]";
            logLevelTranslation[(int) LogLevel.Warning] = "[W]";
            logLevelTranslation[(int) LogLevel.Error] = "[E]";
            logTypeTranslation = new string[(int) LogType.Count];
            logTypeTranslation[(int) LogType.Main] = "[MAIN]";
            logTypeTranslation[(int) LogType.Battle] = "[BATTLE]";
            logTypeTranslation[(int) LogType.Net] = "[NET]";

            // The file name is the start time, so names in the log folder sort in chronological
            // order.
            logFilePath = String.Format("{0:yyyy-MM-dd-HH-mm-ss}", DateTime.Now);
            logFilePath = logFilePath + ".log";
            string logDir = Path.GetFullPath(Path.Combine(Application.persistentDataPath, "LogDir"));
            if (!Directory.Exists(logDir))
            {
                Directory.CreateDirectory(logDir);
            }

            var logsFiles = Directory.GetFiles(logDir);
            // Only one file is deleted per Init, so a folder holding twelve files still holds
            // twelve after this start adds the new one.
            if (logsFiles != null && logsFiles.Length >= 10)
            {
                // Ordinal sorting puts the earliest timestamp-named file first, and that file is
                // the one removed.
                Array.Sort(logsFiles, StringComparer.Ordinal);
                File.Delete(logsFiles[0]);
            }

            logFilePath = Path.GetFullPath(Path.Combine(logDir, logFilePath));
            fileLogSink = new IxneLix.Base.Log.AsyncFileLogSink();

            // On failure the Unity handler is never subscribed and Initialized stays false, so
            // every later Log call returns early.
            if (!fileLogSink.Init(logFilePath, 1000))
            {
                Debug.LogErrorFormat("open log file {0} failed", logFilePath);
                Initialized = false;
                return false;
            }
            
            Initialized = true;

            Application.logMessageReceived += HandleLog;

            return true;
        }

        public void Dispose()
        {
            // The sink being null marks an already disposed manager, so a second Dispose does
            // nothing and does not unsubscribe twice.
            if (fileLogSink != null)
            {
                fileLogSink.Dispose();
                fileLogSink = null;
                Application.logMessageReceived -= HandleLog;
            }
        }

        public void EnableLog(LogType logType, bool enable = true)
        {
            // Count is a sentinel, so values at or past it are ignored rather than indexing out of
            // range.
            if (logType < LogType.Main || logType >= LogType.Count)
            {
                return;
            }

            isLogEnable[(int) logType] = enable;
        }

        public void EnableLogMethod(LogMethod logMethod, bool enable = true)
        {
            if (enable)
            {
                // Flags combine, so enabling File and then Editor gives the mask 3, which equals
                // All.
                isLogMethodEnable |= (int) logMethod;
            }
            else
            {
                isLogMethodEnable &= ~(int) logMethod;
            }
        }

        public bool IsLogEnabled(LogType logType)
        {
            if (logType < LogType.Main || logType >= LogType.Count)
            {
                return false;
            }

            // Initialized is checked here so Log cannot reach a sink that failed to open.
            return Initialized && isLogEnable[(int) logType];
        }

        public void Log(LogType logType, LogLevel logLevel, int logMethod, string format, params object[] values)
        {
            if (!IsLogEnabled(logType))
            {
                return;
            }

            if (logLevel < LogLevel.Info || logLevel >= LogLevel.Count)
            {
                return;
            }

            if (logMethod == (int) LogMethod.None)
            {
                return;
            }

            string log;
            // With no values the format string is used as is, so literal braces in a plain message
            // do not cause a formatting error.
            if (values.Length > 0)
            {
                log = string.Format(format, values);
            }
            else
            {
                log = format;
            }

            // For example, Log(Net, Warning, File, "hp {0}", 5) yields "[timestamp][NET][W] hp 5"
            // ending in CRLF.
            var final = String.Format("[{0:yyyy-MM-dd HH:mm:ss.fff}]{1}{2} {3}\r\n", DateTime.Now, logTypeTranslation[(int) logType],
                logLevelTranslation[(int) logLevel], log);
            //保存文件
            if ((logMethod & (int) LogMethod.File) > 0 && (isLogMethodEnable & (int) LogMethod.File) > 0) 
            {
                // A line is written only when the File bit is set both in the call's logMethod and
                // in the enabled mask; no other method bit produces output here.
                fileLogSink.Log(final); 
                return;
            }
        }

        //收集日志
        private void HandleLog(string logString, string stackTrace, UnityEngine.LogType type)
        {   
           
            // Every Unity message goes to Main with the File method, so it is dropped unless Main
            // and File are both enabled; Error and Exception fall to the final branch.
            if (type == UnityEngine.LogType.Log)
            {
                Log(LogType.Main, LogLevel.Info, (int) LogMethod.File, "{0}=>{1}", logString, stackTrace);
            }
            else if (type == UnityEngine.LogType.Warning)
            {
                Log(LogType.Main, LogLevel.Warning, (int) LogMethod.File, "{0}=>{1}", logString, stackTrace);
            }
            else if (type == UnityEngine.LogType.Assert)
            {
                Log(LogType.Main, LogLevel.Debug, (int) LogMethod.File, "{0}=>{1}", logString, stackTrace);
            }
            else
            {
                 Log(LogType.Main, LogLevel.Error, (int) LogMethod.File, "{0}=>{1}", logString, stackTrace);
            }
        }

        /// <summary>
        /// Powers of two so values can be combined and tested with bitwise operators.
        /// </summary>
        public enum LogMethod
        {
            None = 0,
            File = (1 << 0),
            Editor = (1 << 1),
            All = File | Editor,
        }

        public enum LogLevel
        {
            Info = 0,
            Debug,
            Warning,
            Error,
            Count
        }

        public enum LogType
        {
            Main = 0,
            Battle,
            Net,
            Count,
        }
    }
}
