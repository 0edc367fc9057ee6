using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Client
{
    [Collection("Engine")]
    public class LogFileTests
    {
        // The start turns the log file on: a log line reaches persistentDataPath/LogDir (written once a second).
        [Fact]
        public void LogLineReachesTheLogFile()
        {
            ClientGame.Start();
            string line = "log file test " + Guid.NewGuid().ToString("N");
            Debug.Log(line);
            string dir = Path.Combine(Application.persistentDataPath, "LogDir");
            bool found = false;
            for (int i = 0; i < 30 && !found; i++)
            {
                Thread.Sleep(100);
                found = Directory.GetFiles(dir).Any(f => Read(f).Contains("[MAIN][I] " + line));
            }
            Assert.True(found);
        }

        static string Read(string file)
        {
            using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
