/*
 * Base for workers that run an overridden WriteLoop on a CustomThread. The constructor builds the
 * thread, and Start, Suspend, Resume and Stop forward to it directly.
 */
namespace IxneLix.FileWriter
{
    public abstract class CustomThreadManager
    {
        protected abstract void WriteLoop();

        protected CustomThread _thread;

        /// <summary>
        /// A loopWait of 0, including the default, selects 50. Every other value, even a negative
        /// one, is passed through unchanged.
        /// </summary>
        public CustomThreadManager(int loopWait = 0)
        {
            if (loopWait == 0)
            {
                _thread = new CustomThread(WriteLoop, 50);
            }
            else
            {
                _thread = new CustomThread(WriteLoop, loopWait);
            }
        }

        public void Start()
        {
            _thread.Start();
        }

        public void Suspend()
        {
            _thread.Suspend();
        }
        public void Resume()
        {
            _thread.Resume();
        }
        public void Stop()
        {
            _thread.Stop();
        }
    }
}
