/*
 * Writes replay logs and the resume point to disk off the main thread. A record is copied when it
 * is handed over, so the caller may keep changing its own; writes and deletes reach the disk in the
 * order they were asked for. The level scene starts it and suspends it when it closes, so a delete
 * is done at once on the caller's thread, after the jobs queued before it: a level done with (won,
 * or dropped in the home) must be gone before the home looks for it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IxneLix.Common.Config;

namespace IxneLix.FileWriter
{
    public class ReplayLogWriter : CustomThreadManager
    {
        private static ReplayLogWriter _instance;

        private readonly Queue<Action> _jobs = new Queue<Action>();
        private readonly object _running = new object();

        public static ReplayLogWriter GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ReplayLogWriter();
            }
            return _instance;
        }

        public void WritePBFile<T>(string path, T data)
        {
            var copy = ProtoBuf.Serializer.DeepClone(data);
            Enqueue(() => PBUtility.SavePbToXmlFile(copy, path));
        }

        public void DeletePBFile(string path)
        {
            Enqueue(() =>
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            });
            WriteLoop();
        }

        private void Enqueue(Action job)
        {
            lock (_jobs)
            {
                _jobs.Enqueue(job);
            }
        }

        protected override void WriteLoop()
        {
            lock (_running)
            {
                RunJobs();
            }
        }

        private void RunJobs()
        {
            while (true)
            {
                Action job;
                lock (_jobs)
                {
                    if (_jobs.Count == 0)
                    {
                        return;
                    }
                    job = _jobs.Dequeue();
                }
                try
                {
                    job();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e);
                }
            }
        }
    }
}
