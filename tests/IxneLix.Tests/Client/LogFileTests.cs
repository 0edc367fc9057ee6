using System;
using System.IO;
using System.Linq;
using System.Threading;
using IxneLix.Common.Resource;
using IxneLix.Tests.Home;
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

        // A line logged just before the app stops is in the log file, also once the first scene has gone (the home
        // loaded): its lines still queued are written when the app stops.
        [Fact]
        public void LastLineIsWrittenAtQuit()
        {
            HomeGame.Enter();
            string line = "log quit test " + Guid.NewGuid().ToString("N");
            Debug.Log(line);
            PlayerLoop.Quit();
            bool found = Directory.GetFiles(Path.Combine(Application.persistentDataPath, "LogDir")).Any(f => Read(f).Contains("[MAIN][I] " + line));
            // As at the next start: the first scene again turns the log file on.
            SpineResMgr.s_playing = true;
            ClientGame.Start();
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
