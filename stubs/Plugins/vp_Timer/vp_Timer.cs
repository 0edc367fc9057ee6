// Stand-in for UFPS's vp_Timer (this project's version: the callback gets a float): schedules a callback after
// a delay in seconds of game time. A hidden object (kept across scenes) checks the timers each frame in Update.
// A Handle follows one scheduled callback: it can cancel it and tells the time left.
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
    public delegate void Callback(float dt);

    internal class Event
    {
        public Callback callback;
        public float startTime;
        public float dueTime;
        public bool cancelled;
    }

    public class Handle
    {
        internal Event timerEvent;

        public bool Active
        {
            get { return timerEvent != null && !timerEvent.cancelled; }
        }

        public float DurationLeft
        {
            get { return Active ? Mathf.Max(0f, timerEvent.dueTime - Time.time) : 0f; }
        }

        public void Cancel()
        {
            if (timerEvent != null)
            {
                timerEvent.cancelled = true;
                timerEvent = null;
            }
        }
    }

    private static readonly List<Event> _events = new List<Event>();
    private static vp_Timer _driver;

    // Runs callback once, delay seconds from now; the callback gets the seconds that went by. A handle that
    // already follows a timer cancels it first.
    public static void In(float delay, Callback callback, Handle timerHandle = null)
    {
        if (_driver == null)
        {
            GameObject go = new GameObject("Timers");
            DontDestroyOnLoad(go);
            _driver = go.AddComponent<vp_Timer>();
        }
        Event e = new Event();
        e.callback = callback;
        e.startTime = Time.time;
        e.dueTime = Time.time + Mathf.Max(0f, delay);
        if (timerHandle != null)
        {
            timerHandle.Cancel();
            timerHandle.timerEvent = e;
        }
        _events.Add(e);
    }

    private void Update()
    {
        Event[] due = _events.ToArray();
        for (int i = 0; i < due.Length; i++)
        {
            Event e = due[i];
            if (e.cancelled)
            {
                _events.Remove(e);
            }
            else if (Time.time >= e.dueTime)
            {
                _events.Remove(e);
                e.cancelled = true;
                e.callback(Time.time - e.startTime);
            }
        }
    }
}
