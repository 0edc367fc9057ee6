/*
 * A background thread that calls one loop body every loopWait milliseconds until stopped. While
 * suspended it keeps sleeping without calling the body, so work queued meanwhile waits for Resume.
 */
using System;
using System.Threading;

namespace IxneLix.FileWriter
{
    public class CustomThread
    {
        private readonly Action _loop;
        private readonly int _loopWait;
        private Thread _thread;
        private volatile bool _suspended;
        private volatile bool _stopped;

        public CustomThread(Action loop, int loopWait)
        {
            _loop = loop;
            _loopWait = loopWait;
        }

        public void Start()
        {
            if (_thread != null)
            {
                return;
            }
            _stopped = false;
            _thread = new Thread(Run) { IsBackground = true };
            _thread.Start();
        }

        public void Suspend()
        {
            _suspended = true;
        }

        public void Resume()
        {
            _suspended = false;
        }

        public void Stop()
        {
            _stopped = true;
            _thread = null;
        }

        private void Run()
        {
            while (!_stopped)
            {
                if (!_suspended)
                {
                    _loop();
                }
                Thread.Sleep(_loopWait);
            }
        }
    }
}
