using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using IxneLixLevelServer;
using MatchGame.MatchEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Editor
{
    // The editor's LevelManager against the level server stand-in, started in-process on a free loopback port
    // with a fresh data folder (default accounts admin/admin, designer/designer, guest/123 and six folders).
    [Collection("Engine")]
    public class LevelServerTests
    {
        [Fact]
        public void LoginRefusesAWrongPasswordThenSyncsTheFolders()
        {
            Run(delegate(LevelManager lm, string root)
            {
                Assert.False(Login(lm, "designer", "wrong"));
                Assert.Equal("", lm.GetUsername());
                Assert.Contains("wrong account or password", Tip());

                Assert.True(Login(lm, "designer", "designer"));
                Assert.Equal("designer", lm.GetUsername());
                Assert.Equal("Designer", lm.GetUserRole());
                Assert.Equal(new[] { "main", "main_a", "main_b", "activity", "designer", "test" }, lm.GetFolderKeyList());
                Assert.Equal(new[] { "test" }, lm.GetFolderByFilter(lm.GetFolderKeyList(), new System.Collections.Generic.List<int> { 2 }));
                Assert.Equal("Main levels", lm.GetFolderNameByFolderKey("main"));

                lm.Logout();
                Assert.Equal("", lm.GetUsername());
                Assert.Empty(lm.GetFolderKeyList());
            });
        }

        // New server levels come from the level open in the editor (the import; the editor's blank level cannot be
        // loaded with the chip tables of this repo, see the report).
        [Fact]
        public void ADesignerAddsLevelsToDesignerFoldersOnly()
        {
            Run(delegate(LevelManager lm, string root)
            {
                Assert.True(Login(lm, "designer", "designer"));
                Assert.False(Ask(cb => lm.HasNewLevelPermission("main", cb)));
                Assert.True(Ask(cb => lm.HasNewLevelPermission("designer", cb)));

                lm.SetCurrentFolderKey("main");
                lm.ImportLevel();
                Assert.True(Ask(cb => lm.Sync(cb)));
                Assert.Empty(lm.GetLevelIdList("main"));

                lm.SetCurrentFolderKey("designer");
                lm.ImportLevel();
                Assert.True(WaitFor(() => lm.GetLevelIdList("designer").Count == 1));
                PBLevelDescription des = lm.GetLevelDescription("designer", "D1");
                Assert.Equal("designer", des.Lock);
                Assert.Equal("designer", des.Creator);
                Assert.Equal("D1", lm.GetCurrentLevel().LevelId);
                Assert.True(lm.HasEditPermission());
                Assert.True(File.Exists(Path.Combine(root, "levels", "designer", "D1.xml")));
            });
        }

        [Fact]
        public void ALevelLockedByAnotherAccountIsRefusedAndItsHolderSaves()
        {
            Run(delegate(LevelManager lm, string root)
            {
                Assert.True(Login(lm, "designer", "designer"));
                lm.SetCurrentFolderKey("test");
                lm.ImportLevel();
                Assert.True(WaitFor(() => lm.GetLevelIdList("test").Count == 1));
                string md5 = lm.GetLevelDescription("test", "D1").Md5;
                lm.Logout();

                Assert.True(Login(lm, "admin", "admin"));
                Assert.False(lm.HasEditPermission());
                lm.WithOutUnlockLevel();
                Assert.True(Ask(cb => lm.Sync(cb)));
                Assert.Equal("designer", lm.GetLevelDescription("test", "D1").Lock);
                Assert.Equal(md5, lm.GetLevelDescription("test", "D1").Md5);
                lm.Logout();

                Assert.True(Login(lm, "designer", "designer"));
                Assert.True(lm.HasEditPermission());
                SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_name = "edited";
                lm.WithOutUnlockLevel();
                Assert.True(WaitFor(() => lm.GetLevelDescription("test", "D1").Md5 != md5));
                Assert.Contains("edited", File.ReadAllText(Path.Combine(root, "levels", "test", "D1.xml")));
            });
        }

        [Fact]
        public void SearchByTextAndFolderFindsTheFoldersHoldingMatches()
        {
            Run(delegate(LevelManager lm, string root)
            {
                Assert.True(Login(lm, "admin", "admin"));
                lm.SetCurrentFolderKey("main");
                lm.ImportLevel();
                Assert.True(WaitFor(() => lm.GetLevelIdList("main").Count == 1));

                lm.SetSearchText("a1");
                Assert.True(lm.IsSearch());
                Assert.Equal(new[] { "main" }, lm.GetSearchFolderKeyList());
                lm.SetSearchText("nothing like it");
                Assert.Empty(lm.GetSearchFolderKeyList());
                lm.SetSearchText("");
                lm.SetSearchFolders(new System.Collections.Generic.List<string> { "test" });
                Assert.Empty(lm.GetSearchFolderKeyList());
                lm.SetSearchFolders(new System.Collections.Generic.List<string>());
                Assert.False(lm.IsSearch());
            });
        }

        // Play records: "result steps_left seconds coins reshuffles boosters" (1 won, 2 failed, 3 quit).
        [Fact]
        public void PlayStatisticsAreComputedFromThePlayRecords()
        {
            Run(delegate(LevelManager lm, string root)
            {
                Directory.CreateDirectory(Path.Combine(root, "plays"));
                File.WriteAllText(Path.Combine(root, "plays", "D1.txt"), "1 4 60 10 0 -\n1 2 80 20 2 3:1\n2 0 90 0 1 3:2,4:1\n3 5 30 0 0 -\n");
                Assert.True(Login(lm, "designer", "designer"));
                lm.SetCurrentFolderKey("test");
                lm.ImportLevel();
                Assert.True(WaitFor(() => lm.GetLevelIdList("test").Count == 1));
                PBBIPanelInfoResponse stats = null;
                Action<PBBIPanelInfoResponse> onStats = r => stats = r;
                lm.OnBIUpdateEvent += onStats;
                try
                {
                    lm.SendEditorBIMsg(0, EBIItemUseStatus.ItemUse_All);
                    Assert.True(WaitFor(() => stats != null));
                    Assert.Equal(4, stats.base_info.challenge_cnt);
                    Assert.Equal(0.5f, stats.base_info.sucess_percent);
                    Assert.Equal(70f, stats.success_info.avg_time);
                    Assert.Equal(1, stats.failed_info.quit_cnt);
                    Assert.Equal(2, stats.item_use_status.use_cnt);
                    Assert.Equal(3, stats.item_use_status.item_useinfo_list.Find(i => i.booster_type == 3).num);

                    stats = null;
                    lm.SendEditorBIMsg(1 << 1, EBIItemUseStatus.ItemUse_NotUsed);
                    Assert.True(WaitFor(() => stats != null));
                    Assert.Equal(1, stats.base_info.challenge_cnt);
                    Assert.Equal(4f, stats.success_info.avg_remain_step);
                }
                finally
                {
                    lm.OnBIUpdateEvent -= onStats;
                }
            });
        }

        [Fact]
        public void WithNoServerTheLoginFailsWithATip()
        {
            EditorSession.Start();
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Environment.SetEnvironmentVariable("IXNELIX_LEVEL_SERVER_PORT", closedPort.ToString());
            LevelManager lm = MonoBehaviourSingle<LevelManager>.GetInstance();
            lm.Logout();

            Assert.False(Login(lm, "designer", "designer"));
            Assert.Contains("cannot connect to the level server 127.0.0.1:" + closedPort, Tip());
        }

        private static string Tip()
        {
            EditorSession.Frames(2);
            return GameObject.Find("Canvas_Editor/Canvas2/UITipPanel/Background/Text").GetComponent<Text>().text;
        }

        private static void Run(Action<LevelManager, string> test)
        {
            EditorSession.Start();
            string root = Path.Combine(Path.GetTempPath(), "ixnelix-levels-" + Guid.NewGuid().ToString("N"));
            Server server = new Server(root, 0);
            server.Start();
            Environment.SetEnvironmentVariable("IXNELIX_LEVEL_SERVER_PORT", server.Port.ToString());
            LevelManager lm = MonoBehaviourSingle<LevelManager>.GetInstance();
            try
            {
                test(lm, root);
            }
            finally
            {
                lm.Logout();
                server.Stop();
                Directory.Delete(root, true);
            }
        }

        private static bool Login(LevelManager lm, string user, string password)
        {
            return Ask(cb => lm.Login(user, password, cb));
        }

        // Makes a call with a callback and runs frames until the callback comes.
        private static bool Ask(Action<Action<bool>> call)
        {
            bool? result = null;
            call(ok => result = ok);
            Assert.True(WaitFor(() => result.HasValue), "no answer from the level server");
            return result.Value;
        }

        private static bool WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 5000)
            {
                EditorSession.Frames(1);
                if (done())
                {
                    return true;
                }
                Thread.Sleep(1);
            }
            return false;
        }
    }
}
