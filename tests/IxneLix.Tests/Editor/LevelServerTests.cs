/*
 * Each test here goes through Run, which starts the editor, starts an in-process Server on a fresh
 * temp folder with port 0, publishes the port it got through the IXNELIX_LEVEL_SERVER_PORT
 * environment variable, and hands the LevelManager singleton and the folder to the test body.
 * Afterwards Run logs out, stops the server and deletes the folder, even when the body throws. The
 * bodies use only EditorSession clicks and presses plus the helpers at the end, which type into
 * input fields, read Text components and poll with WaitFor. Server replies come back over a
 * socket, so WaitFor steps frames for up to five seconds. The checks look both at the UI
 * hierarchy, where rows are named by level id under folder nodes, and at the files under
 * <root>/levels/<folder>/<id>.xml.
 */
using System;
using System.Collections.Generic;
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
    // The level-server jobs as the user runs them in the editor (login button, login panel, level list and its
    // panels) against the level server stand-in, started in-process on a free loopback port with a fresh data
    // folder (default accounts admin/admin, designer/designer, guest/123 and six folders). The level reopened at
    // start (EditorSession) is the one imported.
    [Collection("Engine")]
    public class LevelServerTests
    {
        /// <summary>
        /// Every panel of the server jobs sits under Canvas2, so paths are built by concatenation;
        /// a renamed node makes GameObject.Find return null, or makes EditorSession.Find throw
        /// InvalidOperationException.
        /// </summary>
        const string Canvas = "Canvas_Editor/Canvas2/";
        const string Login = Canvas + "UILoginPanel/bg/";
        const string List = Canvas + "LevelListPanel/bg/";
        /// <summary>
        /// The control buttons of the main panel, where the previous and next level buttons are.
        /// </summary>
        const string Buttons = "Canvas_Editor/Canvas0/EditorMainPanel/OperationPanel/LeftPanel/ControlBtns/";

        /// <summary>
        /// The refused login is checked twice: by the tip text and by GetUsername staying empty.
        /// The guest button then logs in with no typing.
        /// </summary>
        [Fact]
        public void AWrongPasswordIsRefusedAndTheGuestLogsInAndOut()
        {
            Run(delegate(LevelManager lm, string root)
            {
                EditorSession.Click("login");
                Type(Login + "username", "designer");
                Type(Login + "password", "wrong");
                EditorSession.Click(Login + "okBtn");
                WaitForTip("wrong account or password");
                Assert.Equal("", lm.GetUsername());

                EditorSession.Click(Login + "guestBtn");
                // WaitFor returns as soon as the list exists, so one more frame is stepped before
                // checking that the login panel has gone.
                Assert.True(WaitFor(() => GameObject.Find(Canvas + "LevelListPanel") != null));
                EditorSession.Frames(1);
                Assert.Null(GameObject.Find(Canvas + "UILoginPanel"));
                EditorSession.Click(List + "left/logoutBtn");
                // The logout panel names the account and its permission; confirming it clears the
                // username and closes the level list too.
                Assert.Equal("guest", Text(Canvas + "UILogoutPanel/BG/username"));
                Assert.Equal("Guest", Text(Canvas + "UILogoutPanel/BG/permission"));
                EditorSession.Click(Canvas + "UILogoutPanel/BG/logoutBtn");
                Assert.Equal("", lm.GetUsername());
                Assert.Null(GameObject.Find(Canvas + "LevelListPanel"));
            });
        }

        /// <summary>
        /// The filter toggles are checked one at a time, each clicked again to untick it before the
        /// next: Toggle0 keeps the designer folder, Toggle1 the main, A, B and activity folders,
        /// Toggle2 the test folder.
        /// </summary>
        [Fact]
        public void TheFoldersAreListedByEachFilterAndSynced()
        {
            Run(delegate(LevelManager lm, string root)
            {
                LogIn("designer");
                Assert.Equal(new[] { "main", "main_a", "main_b", "activity", "designer", "test" }, Folders());
                EditorSession.Click(List + "right/filter/Toggle0");
                Assert.Equal(new[] { "designer" }, Folders());
                EditorSession.Click(List + "right/filter/Toggle0");
                EditorSession.Click(List + "right/filter/Toggle1");
                Assert.Equal(new[] { "main", "main_a", "main_b", "activity" }, Folders());
                EditorSession.Click(List + "right/filter/Toggle1");
                EditorSession.Click(List + "right/filter/Toggle2");
                Assert.Equal(new[] { "test" }, Folders());
                Assert.Equal("Test levels", Text(List + "right/list/test/title/Text"));

                // Another editor adds a level to the test folder; the sync button brings it into the list.
                LevelServerConnection other = new LevelServerConnection();
                // A second raw connection acts as another editor; it reads the port from the
                // variable Run set.
                Assert.True(other.Connect("127.0.0.1", int.Parse(Environment.GetEnvironmentVariable("IXNELIX_LEVEL_SERVER_PORT"))));
                PBEditorLoginRequest login = new PBEditorLoginRequest();
                login.account = "admin";
                login.passwd = "admin";
                // The login reply is never waited for; the loop below reads and skips any message
                // until the import response arrives.
                other.Send(EMessageId.MSG_EditorLogin_Request, login);
                PBM3LevelImportRequest import = new PBM3LevelImportRequest();
                import.dir = "test";
                import.desc = new PBLevelDescription();
                import.desc.Title = "from elsewhere";
                import.setting = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.SaveToPB();
                other.Send(EMessageId.MSG_M3LevelImport_Request, import);
                int id;
                byte[] body;
                // Each TryReceive call takes one message, so a non-matching id just makes WaitFor
                // poll again.
                Assert.True(WaitFor(() => other.TryReceive(out id, out body) && id == (int)EMessageId.MSG_M3LevelImport_Response));
                other.Close();
                // As with the admin imports in the export test, the level gets id A1; the list
                // doesn't show it until the sync button is pressed.
                Assert.Null(GameObject.Find(List + "right/list/test/levels/A1"));
                EditorSession.Click(List + "left/syncBtn");
                Assert.True(WaitFor(() => GameObject.Find(List + "right/list/test/levels/A1") != null));
                Assert.Equal("from elsewhere", Text(List + "right/list/test/levels/A1/Text"));

                // Closed, and opened again with the login button: the list shows with its levels.
                EditorSession.Click(List + "left/exitBtn");
                Assert.Null(GameObject.Find(Canvas + "LevelListPanel"));
                // Still logged in, so the login button goes straight to the level list, no login
                // panel.
                EditorSession.Click("login");
                Assert.True(WaitFor(() => GameObject.Find(List + "right/list/test/levels/A1") != null));
            });
        }

        /// <summary>
        /// Text search matches the level id, chip search matches the painted chip, and a folder
        /// toggle matches only folders that hold levels.
        /// </summary>
        [Fact]
        public void SearchByTextFoldersAndChipsKeepsTheFoldersHoldingMatches()
        {
            Run(delegate(LevelManager lm, string root)
            {
                // Painted before login, so the copy imported into main carries the red chip; no
                // level holds blue.
                EditorSession.Click("Color_Red");
                EditorSession.Press(EditorSession.Cell00);
                LogIn("admin");
                Import("main", "A1");

                Type(List + "right/search/input", "A1");
                Assert.Equal(new[] { "main" }, Folders());
                Type(List + "right/search/input", "nothing like it");
                Assert.Empty(Folders());
                Type(List + "right/search/input", "");
                // Empty search text brings back all six default folders.
                Assert.Equal(6, Folders().Count);

                Search("Color_Blue");
                Assert.Empty(Folders());
                SearchClear();
                Search("Color_Red");
                Assert.Equal(new[] { "main" }, Folders());
                // Ticks the toggle labelled with the test folder's title; that folder holds no
                // level, so nothing matches.
                Search("Test levels");
                Assert.Empty(Folders());
                SearchClear();
                Assert.False(lm.IsSearch());
                Assert.Equal(6, Folders().Count);
            });
        }

        /// <summary>
        /// The designer is refused in main, then creates D1 in the designer folder; the new level
        /// becomes the open level and is written to the server folder.
        /// </summary>
        [Fact]
        public void ADesignerCreatesLevelsInDesignerFoldersOnly()
        {
            Run(delegate(LevelManager lm, string root)
            {
                LogIn("designer");
                SelectFolder("main");
                EditorSession.Click(List + "left/newBtn");
                WaitForTip("no permission to create levels in Main levels");
                // The tip is closed before going on, since Tip reads whichever tip panel is shown.
                EditorSession.Click(Canvas + "UITipPanel/Background/close");

                SelectFolder("designer");
                EditorSession.Click(List + "left/newBtn");
                Assert.True(WaitFor(() => GameObject.Find(List + "right/list/designer/levels/D1") != null));
                Assert.Equal("new level", Text(List + "right/list/designer/levels/D1/Text"));
                Assert.Equal("D1", SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.LevelId);
                Assert.True(File.Exists(Path.Combine(root, "levels", "designer", "D1.xml")));
            });
        }

        [Fact]
        public void TheOpenLevelIsImportedIntoTheSelectedFolder()
        {
            Run(delegate(LevelManager lm, string root)
            {
                LogIn("designer");
                Import("test", "D1");
                // The row shows the title taken from the open level's name; the import also sets
                // the lock to the importing account.
                Assert.Equal("default_landscape", Text(List + "right/list/test/levels/D1/Text"));
                Assert.Equal("designer", lm.GetLevelDescription("test", "D1").Lock);
                Assert.True(File.Exists(Path.Combine(root, "levels", "test", "D1.xml")));
            });
        }

        [Fact]
        public void ALevelOpensFromTheList()
        {
            Run(delegate(LevelManager lm, string root)
            {
                LogIn("designer");
                Import("test", "D1");
                // Import leaves test selected, so the new level goes there as D2 and becomes the
                // open level.
                EditorSession.Click(List + "left/newBtn");
                Assert.True(WaitFor(() => GameObject.Find(List + "right/list/test/levels/D2") != null));
                Assert.Equal("new level", SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_name);

                // A row click loads the level into the editor; 20 frames let it load and redraw
                // before the checks.
                EditorSession.Click(List + "right/list/test/levels/D1");
                EditorSession.Frames(20);
                LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
                Assert.Equal("D1", level.LevelId);
                Assert.Equal("default_landscape", level.level_name);
                Assert.Equal("D1", Text("Canvas_Editor/Canvas0/EditorMainPanel/FeaturePanel/LevelId/Text"));
            });
        }

        /// <summary>
        /// The designer who imported D1 holds its lock and can save. The admin who opens it later
        /// has no edit permission and is refused with a tip.
        /// </summary>
        [Fact]
        public void TheLockHolderSavesAndAnotherAccountIsRefused()
        {
            Run(delegate(LevelManager lm, string root)
            {
                LogIn("designer");
                Import("test", "D1");
                string file = Path.Combine(root, "levels", "test", "D1.xml");
                Type("Canvas_Editor/Canvas0/EditorMainPanel/FeaturePanel/Moves/InputField", "25");
                EditorSession.Click("save");
                WaitForTip("level saved");
                // The moves field is saved as limit_steps in the server's XML file.
                Assert.Contains("limit_steps=\"25\"", File.ReadAllText(file));
                EditorSession.Click(Canvas + "UITipPanel/Background/close");
                EditorSession.Click(List + "left/logoutBtn");
                EditorSession.Click(Canvas + "UILogoutPanel/BG/logoutBtn");

                LogIn("admin");
                SelectFolder("test");
                EditorSession.Click(List + "right/list/test/levels/D1");
                EditorSession.Frames(20);
                Assert.False(lm.HasEditPermission());
                string saved = File.ReadAllText(file);
                Type("Canvas_Editor/Canvas0/EditorMainPanel/FeaturePanel/Moves/InputField", "30");
                EditorSession.Click("save");
                Assert.Contains("current level mask be lock", Tip());
                // The sleep and two frames give a late write time to land before the file is
                // compared with the copy read before the save.
                Thread.Sleep(100);
                EditorSession.Frames(2);
                Assert.Equal(saved, File.ReadAllText(file));
            });
        }

        /// <summary>
        /// After D1 and D2 are in the test folder, the open level is D2. Previous opens D1,
        /// previous again gives a tip, and next returns to D2.
        /// </summary>
        [Fact]
        public void PreviousAndNextStepThroughTheFolder()
        {
            Run(delegate(LevelManager lm, string root)
            {
                LogIn("designer");
                Import("test", "D1");
                EditorSession.Click(List + "left/newBtn");
                Assert.True(WaitFor(() => GameObject.Find(List + "right/list/test/levels/D2") != null));
                EditorSession.Click(List + "left/exitBtn");

                EditorSession.Click(Buttons + "pre");
                EditorSession.Frames(20);
                Assert.Equal("D1", SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.LevelId);
                EditorSession.Click(Buttons + "pre");
                Assert.Contains("no previous level", Tip());
                EditorSession.Click(Canvas + "UITipPanel/Background/close");
                EditorSession.Click(Buttons + "next");
                EditorSession.Frames(20);
                Assert.Equal("D2", SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.LevelId);
            });
        }

        [Fact]
        public void TheBatchPanelDeletesTheTickedLevels()
        {
            Run(delegate(LevelManager lm, string root)
            {
                LogIn("designer");
                Import("test", "D1");
                EditorSession.Click(List + "left/newBtn");
                Assert.True(WaitFor(() => GameObject.Find(List + "right/list/test/levels/D2") != null));

                EditorSession.Click(List + "left/multiBtn");
                const string Batch = Canvas + "UIMultipleSelectPanel/bg/";
                Assert.Equal("Test levels", Text(Batch + "title"));
                // Batch rows are labelled as position, lock holder in brackets, then title: D2 is
                // the second level of the folder, locked by designer.
                Assert.Equal("2.[designer]new level", Text(Batch + "list/D2/Label"));
                EditorSession.Click(Batch + "list/D2");
                EditorSession.Click(Batch + "deleteBtn");
                // Deleting is checked on every side: the batch list, the server's id list, the
                // folder row and the XML file.
                Assert.True(WaitFor(() => GameObject.Find(Batch + "list/D2") == null));
                Assert.NotNull(GameObject.Find(Batch + "list/D1"));
                Assert.Equal(new[] { "D1" }, lm.GetLevelIdList("test"));
                Assert.Null(GameObject.Find(List + "right/list/test/levels/D2"));
                Assert.False(File.Exists(Path.Combine(root, "levels", "test", "D2.xml")));
            });
        }

        // The details' statistics button asks the server for the level's play statistics and shows its answer (one
        // play record: "result steps_left seconds coins reshuffles boosters dispares fuuu progress targets_left").
        [Fact]
        public void TheDetailsShowTheServerLevelAndItsPlayStatistics()
        {
            Run(delegate(LevelManager lm, string root)
            {
                // The play file goes in before login, as one line in the record format above; the
                // wait ends when the first base-info field reads "1".
                Directory.CreateDirectory(Path.Combine(root, "plays"));
                File.WriteAllText(Path.Combine(root, "plays", "D1.txt"), "1 4 60 10 0 - 0 0 2,5,9,12,16 -\n");
                LogIn("designer");
                Import("test", "D1");
                EditorSession.Click("details");
                string info = Text(Canvas + "LevelDetailPanel/bg/info");
                // The info text starts with the id and the title on separate lines, then shows
                // creator and lock.
                Assert.StartsWith("D1\ndefault_landscape", info);
                Assert.Contains("creator: designer", info);
                Assert.Contains("lock: designer", info);
                EditorSession.Click(Canvas + "LevelDetailPanel/bg/biBtn");
                EditorSession.Click(Canvas + "UIEditorBIPanel/bg/searchPanel/Button");
                Assert.True(WaitFor(() => Text(Canvas + "UIEditorBIPanel/bg/InfoPanel/baseInfoPanel/LevelInfo1/LevelInfoDes") == "1"));
                EditorSession.Click(Canvas + "LevelDetailPanel/bg/closeBtn");
                Assert.Null(GameObject.Find(Canvas + "LevelDetailPanel"));
            });
        }

        // The export writes into the test run's conf/data_xml: the levels folder and the list files the test
        // touches are put back afterwards.
        [Fact]
        public void TheMainABAndActivityFoldersAreExportedIntoTheConfig()
        {
            // conf comes from TestEnvironment. Its levels folder is copied to a temp folder first;
            // the finally block deletes the four level folders and the four list files, then
            // copies levels back.
            string conf = TestEnvironment.ConfXml;
            string kept = Path.Combine(Path.GetTempPath(), "ixnelix-levels-kept-" + Guid.NewGuid().ToString("N"));
            CopyDir(Path.Combine(conf, "levels"), kept);
            try
            {
                Run(delegate(LevelManager lm, string root)
                {
                    // The A, B and activity exports number a level by its title's leading number.
                    SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_name = "1-first";
                    LogIn("admin");
                    Import("main", "A1");
                    Import("main_a", "A2");
                    Import("main_b", "A3");
                    Import("activity", "A4");

                    SelectFolder("main");
                    EditorSession.Click(List + "left/mergeBtn");
                    // Cancelling the confirm writes nothing: level100001.xml is absent and the
                    // existing level_1.xml is still there.
                    Assert.Equal("确定要拷贝 main 到游戏里", Text(Canvas + "UIConfirmPanel/bg/desc"));
                    EditorSession.Click(Canvas + "UIConfirmPanel/bg/cancel");
                    EditorSession.Frames(2);
                    Assert.False(File.Exists(Path.Combine(conf, "levels", "level100001.xml")));
                    Assert.True(File.Exists(Path.Combine(conf, "levels", "level_1.xml")));

                    Export("main");
                    Assert.True(File.Exists(Path.Combine(conf, "levels", "level100001.xml")));
                    Assert.Contains("LevelId=\"level100001\"", File.ReadAllText(Path.Combine(conf, "level_list.xml")));
                    Export("main_a");
                    Assert.True(File.Exists(Path.Combine(conf, "levels_a", "level200001.xml")));
                    Assert.Contains("LevelId=\"level200001\"", File.ReadAllText(Path.Combine(conf, "level_a_list.xml")));
                    Export("main_b");
                    Assert.True(File.Exists(Path.Combine(conf, "levels_b", "level300001.xml")));
                    Assert.Contains("LevelId=\"level300001\"", File.ReadAllText(Path.Combine(conf, "level_b_list.xml")));
                    Export("activity");
                    Assert.True(File.Exists(Path.Combine(conf, "levels_active", "level500001.xml")));
                    Assert.Contains("LevelId=\"level500001\"", File.ReadAllText(Path.Combine(conf, "active_level_list.xml")));
                });
            }
            finally
            {
                foreach (string dir in new[] { "levels", "levels_a", "levels_b", "levels_active" })
                {
                    if (Directory.Exists(Path.Combine(conf, dir)))
                    {
                        Directory.Delete(Path.Combine(conf, dir), true);
                    }
                }
                foreach (string list in new[] { "level_list", "level_a_list", "level_b_list", "active_level_list" })
                {
                    // File.Delete throws nothing when the file is absent, so list files an export
                    // never wrote pass.
                    File.Delete(Path.Combine(conf, list + ".xml"));
                }
                CopyDir(kept, Path.Combine(conf, "levels"));
                Directory.Delete(kept, true);
            }
        }

        /// <summary>
        /// No server: a probe listener binds port 0 to get a free port, then stops, so nothing
        /// listens there.
        /// </summary>
        [Fact]
        public void WithNoServerTheLoginFailsWithATip()
        {
            EditorSession.Start();
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Environment.SetEnvironmentVariable("IXNELIX_LEVEL_SERVER_PORT", closedPort.ToString());
            // Logging out first makes the login button open the login panel instead of the level
            // list.
            MonoBehaviourSingle<LevelManager>.GetInstance().Logout();

            EditorSession.Click("login");
            Type(Login + "username", "designer");
            Type(Login + "password", "designer");
            EditorSession.Click(Login + "okBtn");
            // The tip names the address and the closed port, and the login panel stays open for
            // another try.
            Assert.Contains("cannot connect to the level server 127.0.0.1:" + closedPort, Tip());
            Assert.NotNull(GameObject.Find(Canvas + "UILoginPanel"));
        }

        /// <summary>
        /// The port goes into the environment before the body runs, since login reads it. In the
        /// finally block, logout comes before the server stops, and the temp folder is deleted with
        /// everything in it.
        /// </summary>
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

        // The login button, the account (its password is its name) and ok; the level list opens.
        private static void LogIn(string account)
        {
            EditorSession.Click("login");
            Type(Login + "username", account);
            Type(Login + "password", account);
            EditorSession.Click(Login + "okBtn");
            // Polled, since the login reply comes over the socket; the extra frame lets the login
            // panel close.
            Assert.True(WaitFor(() => GameObject.Find(Canvas + "LevelListPanel") != null), "the level list did not open");
            EditorSession.Frames(1);
        }

        private static void SelectFolder(string folder)
        {
            // Clicking a folder title selects it; a wait panel shows while the server answers, so
            // the helper waits until it has gone.
            EditorSession.Click(List + "right/list/" + folder + "/title");
            Assert.True(WaitFor(() => GameObject.Find(Canvas + "Editor_WaitPanel") == null));
        }

        // Imports the open level into the folder; its row appears as levelId.
        private static void Import(string folder, string levelId)
        {
            SelectFolder(folder);
            EditorSession.Click(List + "left/importBtn");
            // The expected id is given by the caller, since the server assigns it.
            Assert.True(WaitFor(() => GameObject.Find(List + "right/list/" + folder + "/levels/" + levelId) != null), "no level " + levelId);
            // The list reselects the folder of the new level (an event, delivered in a later frame).
            EditorSession.Frames(2);
        }

        /// <summary>
        /// Selects the folder, confirms the copy into the game config, checks the tip's done text,
        /// and closes the tip so the next export starts with no tip open.
        /// </summary>
        private static void Export(string folder)
        {
            SelectFolder(folder);
            EditorSession.Click(List + "left/mergeBtn");
            EditorSession.Click(Canvas + "UIConfirmPanel/bg/ok");
            EditorSession.Frames(2);
            Assert.Contains("复制完毕", Tip());
            EditorSession.Click(Canvas + "UITipPanel/Background/close");
        }

        // Opens the search panel, ticks the folder or chip toggle with that label, and confirms.
        private static void Search(string label)
        {
            EditorSession.Click(List + "right/search/Button");
            // Folder and chip toggles share the search panel; every toggle whose first Text equals
            // the label is clicked.
            foreach (Toggle toggle in GameObject.Find(Canvas + "LevelSearchPanel").GetComponentsInChildren<Toggle>())
            {
                if (toggle.GetComponentInChildren<Text>().text == label)
                {
                    EditorSession.Click(toggle.gameObject);
                }
            }
            EditorSession.Click(Canvas + "LevelSearchPanel/bg/okBtn");
        }

        private static void SearchClear()
        {
            EditorSession.Click(List + "right/search/Button");
            EditorSession.Click(Canvas + "LevelSearchPanel/bg/clearBtn");
        }

        // The folders the level list shows, in order.
        private static List<string> Folders()
        {
            // Filters and search hide folder nodes instead of removing them, so only active
            // children count; names are folder keys, in hierarchy order.
            List<string> keys = new List<string>();
            foreach (Transform child in GameObject.Find(List + "right/list").transform)
            {
                if (child.gameObject.activeSelf)
                {
                    keys.Add(child.name);
                }
            }
            return keys;
        }

        private static void Type(string path, string text)
        {
            InputField field = EditorSession.Find(path).GetComponent<InputField>();
            field.ActivateInputField();
            // Setting text raises the field's value-changed event; one frame is then stepped
            // before the caller reads the result.
            field.text = text;
            field.DeactivateInputField();
            EditorSession.Frames(1);
        }

        private static string Text(string path)
        {
            return EditorSession.Find(path).GetComponent<Text>().text;
        }

        private static void WaitForTip(string part)
        {
            // On failure the message quotes the tip last shown, or empty text when none is open.
            Assert.True(WaitFor(() => Tip().Contains(part)), "the tip says \"" + Tip() + "\", not \"" + part + "\"");
        }

        private static string Tip()
        {
            // Two frames first, so a tip opened by the last click is drawn; with no tip panel the
            // result is empty, so a Contains check fails instead of throwing.
            EditorSession.Frames(2);
            GameObject tip = GameObject.Find(Canvas + "UITipPanel/Background/Text");
            return tip == null ? "" : tip.GetComponent<Text>().text;
        }

        private static void CopyDir(string from, string to)
        {
            // Copies the top-level files only, with no overwrite, so the target must not already
            // hold them.
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
        }

        private static bool WaitFor(Func<bool> done)
        {
            // Wall-clock limit of five seconds. A frame is stepped before each check, so even a
            // condition that already holds gets one frame. The 1 ms sleep lets server threads run,
            // and false on timeout is left to the caller's Assert.True.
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
