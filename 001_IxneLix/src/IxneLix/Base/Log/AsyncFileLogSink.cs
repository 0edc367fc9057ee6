/*
 * Writes log lines to a file off the main thread: Log queues a line, a background CustomThread
 * appends the queued lines to the file every flushInterval milliseconds, and Dispose writes what is
 * left and closes the file.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using IxneLix.FileWriter;

namespace IxneLix.Base.Log
{
    public class AsyncFileLogSink
    {
        private readonly ConcurrentQueue<string> _lines = new ConcurrentQueue<string>();
        private readonly object _writeLock = new object();
        private StreamWriter _writer;
        private CustomThread _thread;

        /// <summary>
        /// Opens (or creates) the file for appending; false when it cannot be opened.
        /// </summary>
        public bool Init(string path, int flushInterval)
        {
            try
            {
                _writer = new StreamWriter(new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.Read));
            }
            catch (Exception)
            {
                return false;
            }
            _thread = new CustomThread(Flush, flushInterval);
            _thread.Start();
            return true;
        }

        public void Log(string line)
        {
            _lines.Enqueue(line);
        }

        public void Dispose()
        {
            if (_thread != null)
            {
                _thread.Stop();
                _thread = null;
            }
            Flush();
            lock (_writeLock)
            {
                if (_writer != null)
                {
                    _writer.Dispose();
                    _writer = null;
                }
            }
        }

        private void Flush()
        {
            lock (_writeLock)
            {
                if (_writer == null)
                {
                    return;
                }
                string line;
                while (_lines.TryDequeue(out line))
                {
                    _writer.Write(line);
                }
                _writer.Flush();
            }
        }
    }
}
