/*
 * Times a loading step: StartLoadingSurvey starts the clock for a named step and EndLoadingSurvey
 * logs how long it took.
 */
using System.Diagnostics;

namespace IxneLix.Common.Utility
{
    public class LogTimeSpan
    {
        private readonly string _name;
        private readonly Stopwatch _watch;

        private LogTimeSpan(string name)
        {
            _name = name;
            _watch = Stopwatch.StartNew();
        }

        public static LogTimeSpan StartLoadingSurvey(string name)
        {
            return new LogTimeSpan(name);
        }

        public static void EndLoadingSurvey(LogTimeSpan span)
        {
            span._watch.Stop();
            UnityEngine.Debug.Log(string.Format("{0}: {1} ms", span._name, span._watch.ElapsedMilliseconds));
        }
    }
}
