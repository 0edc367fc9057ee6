// Stand-in for the Unity log viewer "Reporter": records every log message (with its stack trace and type) from
// the moment it is enabled, and counts them by type. OnGUIDraw is its drawing pass: GUI calls show nothing here,
// so it only keeps the counts and shows them as the overlay's label.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public class Log
    {
        public string condition;
        public string stacktrace;
        public LogType logType;
    }

    public int numOfLogs;
    public int numOfLogsWarning;
    public int numOfLogsError;

    private readonly List<Log> _logs = new List<Log>();
    private readonly List<Log> _pending = new List<Log>();

    private void OnEnable()
    {
        Application.logMessageReceivedThreaded += CaptureLog;
    }

    private void OnDisable()
    {
        Application.logMessageReceivedThreaded -= CaptureLog;
    }

    private void CaptureLog(string condition, string stacktrace, LogType type)
    {
        lock (_pending)
        {
            _pending.Add(new Log { condition = condition, stacktrace = stacktrace, logType = type });
        }
    }

    public void OnGUIDraw()
    {
        lock (_pending)
        {
            for (int i = 0; i < _pending.Count; i++)
            {
                Log log = _pending[i];
                _logs.Add(log);
                if (log.logType == LogType.Log)
                {
                    numOfLogs++;
                }
                else if (log.logType == LogType.Warning)
                {
                    numOfLogsWarning++;
                }
                else
                {
                    numOfLogsError++;
                }
            }
            _pending.Clear();
        }
        GUI.Label(new Rect(0, 0, 300, 30), string.Format("logs {0} warnings {1} errors {2}", numOfLogs, numOfLogsWarning, numOfLogsError), null);
    }
}
