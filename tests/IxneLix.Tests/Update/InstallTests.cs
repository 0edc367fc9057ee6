/*
 * A throwaway package folder with two bundle files and a file list naming three is built,
 * IXNELIX_STREAMING_PATH is pointed at it and the stored client version is deleted, then the
 * client scene is loaded and run for a few frames. The test then checks the progress reports and
 * slider text, the copied file, the local file list and the mini flag; finally restores the
 * variable, resets the mini tag and deletes the package.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IxneLix.Tests.Client;
using IxneLixHost;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Update
{
    [Collection("Engine")]
    public class InstallTests
    {
        // A first start copies the packed bundle files into the local bundle folder, with the progress on the
        // update screen; a listed file the package lacks is left out of the local list and the client is mini.
        [Fact]
        public void FirstStartCopiesThePackageWithItsProgressShown()
        {
            ClientGame.Start();
            // The GUID keeps each run's package folder apart.
            string package = Path.Combine(Path.GetTempPath(), "ixnelix-package-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(package, "bundle", "lua"));
            File.WriteAllText(Path.Combine(package, "bundle", "lua", "main.bundle"), "main");
            File.WriteAllText(Path.Combine(package, "bundle", "conf.bundle"), "conf");
            // The third entry has no file in the package, so the test can see it left out.
            File.WriteAllText(Path.Combine(package, "bundle", "filelist.txt"), "{\"FileList\":["
                + "{\"DataPath\":\"lua/main.bundle\",\"Hash\":\"a1\",\"FileState\":0},"
                + "{\"DataPath\":\"conf.bundle\",\"Hash\":\"b2\",\"FileState\":0},"
                + "{\"DataPath\":\"ui/home.bundle\",\"Hash\":\"c3\",\"FileState\":0}]}");
            string streaming = Environment.GetEnvironmentVariable("IXNELIX_STREAMING_PATH");
            // The old value is kept for finally, since the variable is process-wide.
            Environment.SetEnvironmentVariable("IXNELIX_STREAMING_PATH", package);
            PlayerPrefs.DeleteKey(ServiceManager.ClientVersionKey);
            try
            {
                PlayerLoop.LoadScene(ClientScene.Name);
                List<string> progress = new List<string>();
                // Registered before the first frame so the first report is caught; reports are
                // trimmed before they are compared.
                UpdateController.instance.AddDownLoadProcessDelegate(p => progress.Add(p.Trim()));
                Text sliderText = UpdateController.instance.transform.Find("Slider/Text").GetComponent<Text>();
                ClientGame.Frames(1);
                // The total is 2, the files the package holds, not the 3 the list names.
                Assert.Equal("0/2", sliderText.text);
                ClientGame.Frames(6);

                // Two reports at 0:2, then one per copied file: 1:2 and 2:2.
                Assert.Equal(new[] { "0:2", "0:2", "1:2", "2:2" }, progress.ToArray());
                Assert.Equal("2/2", sliderText.text);
                Assert.Equal("main", File.ReadAllText(ResourcesPath.localBundlePath + "lua/main.bundle"));
                DataListInfo local = UpdateController.instance.LoadAppFileList(ResourcesPath.localBundlePath + "filelist.txt");
                Assert.NotNull(local.GetDataInfo("conf.bundle"));
                Assert.Null(local.GetDataInfo("ui/home.bundle"));
                Assert.Equal(2, local.FileList.Count);
                Assert.True(LuaHelper.isMini);
                Assert.Equal(1, PlayerPrefs.GetInt(MiniControl.MiniClientKey));
            }
            finally
            {
                Environment.SetEnvironmentVariable("IXNELIX_STREAMING_PATH", streaming);
                // Cleared so later tests do not start as a mini client.
                MiniControl.Instance.SetMiniClientTag(false, true);
                Directory.Delete(package, true);
            }
        }
    }
}
