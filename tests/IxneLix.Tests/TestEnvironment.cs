using System;
using System.IO;

namespace IxneLix.Tests
{
    // One engine and one set of folders for the whole test run (the engine and the config cache are static):
    // Application.dataPath is a temporary folder whose Assets point at the repo's (views and Lua scripts) and
    // whose conf is a copy of the repo's, so a test may add tables of its own; the persistent folder and the
    // PlayerPrefs file are new; the device has a weak GPU (256 MB).
    internal static class TestEnvironment
    {
        static TestEnvironment()
        {
            string repo = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repo, "001_IxneLix", "Assets")))
            {
                repo = Path.GetDirectoryName(repo);
            }
            string root = Path.Combine(Path.GetTempPath(), "ixnelix-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            Directory.CreateSymbolicLink(Path.Combine(root, "Assets"), Path.Combine(repo, "001_IxneLix", "Assets"));
            Copy(Path.Combine(repo, "001_IxneLix", "conf"), Path.Combine(root, "conf"));
            ConfXml = Path.Combine(root, "conf", "data_xml");
            Directory.CreateDirectory(ConfXml);
            string persistent = Path.Combine(root, "Persistent");
            Directory.CreateDirectory(persistent);
            Environment.SetEnvironmentVariable("IXNELIX_DATA_PATH", Path.Combine(root, "Assets"));
            Environment.SetEnvironmentVariable("IXNELIX_PERSISTENT_PATH", persistent);
            Environment.SetEnvironmentVariable("IXNELIX_PLAYERPREFS", Path.Combine(persistent, "PlayerPrefs.txt"));
            Environment.SetEnvironmentVariable("IXNELIX_GPU_MEMORY", "256");
        }

        /// <summary>The run's conf/data_xml folder (GameConfigManager.GetXmlByName reads it).</summary>
        internal static readonly string ConfXml;

        /// <summary>Sets the folders up (once, before the first engine or config call).</summary>
        internal static void Ensure()
        {
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }
    }
}
