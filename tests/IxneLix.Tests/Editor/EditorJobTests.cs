using System.Collections.Generic;
using System.IO;
using System.Linq;
using IxneLix.Common.Config;
using ReplayLogManager = IxneLix.Common.Game.ReplayLogManager;
using IxneLix.Common.Utility;
using IxneLixHost;
using MatchGame.MatchEditor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Editor
{
    [Collection("Engine")]
    public class EditorJobTests
    {
        // Start: the main and mask panels, one palette button per visible chip of editor_config, the last level
        // reopened (the blank 13 x 9 landscape level).
        [Fact]
        public void StartShowsPanelsPaletteAndReopensLastLevel()
        {
            EditorSession.Start();

            Assert.NotNull(GameObject.Find("Canvas_Editor/Canvas0/EditorMainPanel"));
            Assert.NotNull(GameObject.Find("Canvas_Editor/Canvas1/Editor_Mask_Panel"));
            PBEditorConfig config = AppFacade.Instance.gameConfigManager.GetXmlByName<PBEditorConfig>("editor_config");
            Transform palette = GameObject.Find("Canvas_Editor/Canvas0/EditorMainPanel/ChipMenu/Viewport/Content").transform;
            Assert.Equal(config.chips.Count(c => c.visable), palette.childCount);
            Assert.NotNull(palette.Find("Color_Red"));
            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            Assert.Equal(13 * 9, level.level_chessboard.level_cells.Count);
            Assert.Equal(SceneManager.GetActiveScene().name, "Editor_Landscape");
        }

        // Colour brush: pick the red chip in the palette and press on cell (0,0); the cell gets the chip, the chip
        // becomes a goal, and the statistics panel counts it.
        [Fact]
        public void ColourBrushPaintsACellAndStatisticsCountIt()
        {
            EditorSession.Start();

            EditorSession.Click("Color_Red");
            EditorSession.Press(EditorSession.Cell00);

            Cell cell = EditorSession.CellAt(0, 0);
            Assert.Contains(cell.cell_layers, l => l.chip_id == 1);
            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            Assert.Contains(level.level_goal.collections, c => c.chip_id == 1);

            EditorSession.Click("info");
            GameObject row = GameObject.Find("Canvas_Editor/Canvas2/EditorStatisticsPanel/bg/content/chip_template(Clone)");
            Assert.NotNull(row);
            Assert.Equal("1", row.transform.Find("Text").GetComponent<Text>().text);
            EditorSession.Click("Canvas_Editor/Canvas2/EditorStatisticsPanel/bg/title/close_btn");
            Assert.Null(GameObject.Find("Canvas_Editor/Canvas2/EditorStatisticsPanel"));
        }

        // Save writes the level to its local XML file (the old one kept as .bak); loading that file back gives the
        // painted chip again.
        [Fact]
        public void SaveWritesXmlAndLoadReadsItBack()
        {
            EditorSession.Start();
            EditorSession.Click("Color_Blue");
            EditorSession.Press(EditorSession.Cell00);

            EditorSession.Click("save");

            string saved = MonoBehaviourSingle<LevelManager>.instance.GetCurrentLevelPath();
            Assert.True(File.Exists(saved));
            PBLevelSetting setting = PBUtility.LoadPbFromXmlFile<PBLevelSetting>(saved);
            Assert.Contains(setting.chess_board.cells, c => c.pos.x == 0 && c.pos.y == 0 && c.cell_layer.Any(l => l.chip_id == 3));

            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadFileFromLocal(saved);
            EditorSession.Frames(60);
            Assert.Contains(EditorSession.CellAt(0, 0).cell_layers, l => l.chip_id == 3);
        }

        // Run: a level with no birth point fails its checks; the tip says so and the editor stays.
        [Fact]
        public void RunWithoutBirthPointShowsTipAndStaysInEditor()
        {
            EditorSession.Start();

            EditorSession.Click("enter_game");
            EditorSession.Frames(2);

            Text tip = GameObject.Find("Canvas_Editor/Canvas2/UITipPanel/Background/Text").GetComponent<Text>();
            Assert.Contains("birthpoint", tip.text);
            Assert.Equal("Editor_Landscape", SceneManager.GetActiveScene().name);
            EditorSession.Click("Canvas_Editor/Canvas2/UITipPanel/Background/close");
            Assert.Null(GameObject.Find("Canvas_Editor/Canvas2/UITipPanel"));
        }

        // Run: with a birth point on cell (0,0) and a red chip beside it (which makes red a goal), the checks pass;
        // the level goes to GlobalProfileData for the game and is saved to its file, and the level scene plays it
        // (in the editor's play state, not the player's chapter level) with no exception logged, foam on (2,0)
        // shown as a set.
        [Fact]
        public void LevelThatPassesChecksIsHandedToTheGame()
        {
            EditorSession.Start();
            EditorSession.Click("BirthPoint");
            EditorSession.Press(EditorSession.Cell00);
            Assert.NotNull(EditorSession.CellAt(0, 0).birth_point);
            EditorSession.Click("Color_Red");
            EditorSession.Press(EditorSession.Cell00 + new Vector2(80f, 0f));
            EditorSession.Click("Foam");
            EditorSession.Press(EditorSession.Cell00 + new Vector2(160f, 0f));

            IxneLix.Tests.Level.LevelGame.Prepare();
            List<string> exceptions = new List<string>();
            Application.LogCallback onLog = (message, stack, type) => { if (type == LogType.Exception) exceptions.Add(message + stack); };
            Application.logMessageReceived += onLog;
            EditorSession.Click("enter_game");

            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            Assert.Same(level, SingletonBase<GlobalProfileData>.GetInstance().LevelData);
            Assert.Null(GameObject.Find("Canvas_Editor/Canvas2/UITipPanel"));
            Assert.True(File.Exists(MonoBehaviourSingle<LevelManager>.instance.GetCurrentLevelPath()));

            EditorSession.Frames(30);
            Application.logMessageReceived -= onLog;
            Assert.Empty(exceptions);
            Assert.Equal(GameScene.Name, SceneManager.GetActiveScene().name);
            Assert.Equal(level.LevelId, SingletonBase<GlobalProfileData>.GetInstance().GetData().level_id);
        }

        // Replay list: the level's replay logs (ReplayLog/<level id>/) are listed; pressing a row shows its result
        // and seed.
        [Fact]
        public void ReplayListShowsTheLevelsLogs()
        {
            EditorSession.Start();
            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            string name = "editor-test-" + System.Guid.NewGuid().ToString("N");
            PBReplayLog log = new PBReplayLog { level_setting = new PBLevelSetting { level_id = level.LevelId }, seed = 4242, result = EPlayResult.Success };
            // As after a game of the level: the game starts the log writer, which writes the log on its thread.
            IxneLix.FileWriter.ReplayLogWriter.GetInstance().Start();
            IxneLix.FileWriter.ReplayLogWriter.GetInstance().Resume();
            ReplayLogManager.GetInstance().AddReplayLog(name, log);
            string file = Path.Combine(Application.persistentDataPath, "ReplayLog", level.LevelId, name);
            for (int i = 0; i < 300 && !File.Exists(file); i++)
            {
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(File.Exists(file), file);

            EditorSession.Click("replay");
            EditorSession.Frames(2);

            Transform list = GameObject.Find("Canvas_Editor/Canvas0/UIReplayPanel/bg/list").transform;
            Transform row = null;
            foreach (Transform child in list)
            {
                if (child.GetComponentInChildren<Text>().text == name)
                {
                    row = child;
                }
            }
            Assert.NotNull(row);
            EditorSession.Click(row.gameObject);
            Assert.Contains("4242", GameObject.Find("Canvas_Editor/Canvas0/UIReplayPanel/bg/detail").GetComponent<Text>().text);
        }
    }
}
