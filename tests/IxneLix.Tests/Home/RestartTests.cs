using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace IxneLix.Tests.Home
{
    public class RestartTests
    {
        // A restart is a new client process on the saved data: the host runs host/examples/restart-quit.txt (into
        // the pond, its card paid and the client stopped before the task starts), then restart.txt. The client
        // enters the pond's home with the player's chapter and MP (the paid MP given back once) and the pond's card.
        [Fact]
        public void RestartEntersTheCurrentHomeWithThePlayersValues()
        {
            string save = Path.Combine(Path.GetTempPath(), "ixnelix-restart-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(save);
            Host(save, "restart-quit.txt");
            string screen = Host(save, "restart.txt");

            Assert.Contains("scene Home_Pond", screen);
            Assert.Contains("UIMain/Chapter  text=\"2\"", screen);
            Assert.Contains("UIMain/Mp  text=\"51\"", screen);
            Assert.Contains("txt_taskName  text=\"Wake the pond\"", screen);
        }

        // The host's output for an example input, run in its own process on the save folder.
        static string Host(string save, string example)
        {
            TestEnvironment.Ensure();
            string examples = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(examples, "host", "examples")))
            {
                examples = Path.GetDirectoryName(examples);
            }
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "IxneLixHost.dll game " + Path.Combine(examples, "host", "examples", example));
            start.WorkingDirectory = AppContext.BaseDirectory;
            start.RedirectStandardOutput = true;
            start.Environment["IXNELIX_PERSISTENT_PATH"] = save;
            start.Environment["IXNELIX_PLAYERPREFS"] = Path.Combine(save, "PlayerPrefs.txt");
            using (Process host = Process.Start(start))
            {
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                return output;
            }
        }
    }
}
