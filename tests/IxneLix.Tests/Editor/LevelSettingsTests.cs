using System.IO;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using MatchGame.MatchEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Editor
{
    [Collection("Engine")]
    public class LevelSettingsTests
    {
        const string Feature = "Canvas_Editor/Canvas0/EditorMainPanel/FeaturePanel/";

        // Moves and seed typed into the feature panel land in the current level (the reopened one; a word typed
        // as moves sets 0), and after another level loads, in that one.
        [Fact]
        public void MovesAndSeedTypedLandInTheLevel()
        {
            EditorSession.Start();
            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            InputField moves = EditorSession.Find(Feature + "Moves/InputField").GetComponent<InputField>();
            InputField seed = EditorSession.Find(Feature + "Seed/InputField").GetComponent<InputField>();

            moves.text = "25";
            seed.text = "777";

            Assert.Equal(25u, level.level_goal.limit_steps);
            Assert.Equal(777u, level.level_seeds[0].seed);
            moves.text = "many";
            Assert.Equal(0u, level.level_goal.limit_steps);

            // After another level loads, the fields show it and write into it, not into the previous one.
            string other = Path.Combine(EditorSession.LevelFolder, "other.xml");
            File.Copy(Application.streamingAssetsPath + "/default_portrait.xml", other);
            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadFileFromLocal(other);
            EditorSession.Frames(2);
            LevelData loaded = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            Assert.NotSame(level, loaded);
            Assert.Equal("20", moves.text);
            moves.text = "31";
            Assert.Equal(31u, loaded.level_goal.limit_steps);
            Assert.Equal(0u, level.level_goal.limit_steps);
        }

        // A level file that does not parse leaves the open level in place.
        [Fact]
        public void BrokenLevelFileLeavesTheOpenLevel()
        {
            EditorSession.Start();
            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            int cells = level.level_chessboard.level_cells.Count;
            string broken = Path.Combine(EditorSession.LevelFolder, "broken.xml");
            File.WriteAllText(broken, "<PBLevelSetting level_id=");

            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadFileFromLocal(broken);
            EditorSession.Frames(2);

            Assert.Same(level, SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel);
            Assert.Equal(cells, level.level_chessboard.level_cells.Count);
        }

        // The seed panel (opened by the feature panel's seed button) saves its 30 seeds and the number used into
        // the level and writes the level to LocalPath/<folder key>/<level id>.xml.
        [Fact]
        public void RandomSeedsSaveIntoTheLevelAndItsFile()
        {
            EditorSession.Start();
            EditorSession.Click(Feature + "Seed/btnSeed");
            EditorSession.Frames(1);
            Transform panel = EditorSession.Find("UIRandomSeedPanel").transform;
            Assert.Equal("1", panel.Find("seedlist/SeedItem0/InputField").GetComponent<InputField>().text);
            panel.Find("number/SeedNumInput").GetComponent<InputField>().text = "12";
            panel.Find("seedlist/SeedItem0/InputField").GetComponent<InputField>().text = "9001";

            EditorSession.Click(panel.Find("btnSure").gameObject);

            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            Assert.Equal(12u, level.seed_num);
            Assert.Equal(30, level.level_seeds.Count);
            Assert.Equal(9001u, level.level_seeds[0].seed);
            Assert.Equal(30u, level.level_seeds[29].seed);
            LevelManager manager = MonoBehaviourSingle<LevelManager>.instance;
            string file = Path.Combine(manager.LocalPath, manager.GetCurrentFolderKey() + "/" + level.LevelId + ".xml");
            PBLevelSetting saved = PBUtility.LoadPbFromXmlFile<PBLevelSetting>(file);
            Assert.Equal(12u, saved.seed_info.seed_num);
            Assert.Equal(9001u, saved.seed_info.alternative_seed[0].seed);
        }

        // Targets: the target panel's add button opens the target setting panel; picking the red chip with number
        // 12 makes it a level target, shown with its number in the target panel.
        [Fact]
        public void TargetSetInTheTargetPanelLandsInTheLevel()
        {
            EditorSession.Start();
            EditorSession.Click("Canvas_Editor/Canvas0/EditorMainPanel/TargetPanel/Scroll_View/Viewport/root/add_btn");
            EditorSession.Frames(1);
            Transform panel = EditorSession.Find("CollectionSettingPanel").transform;
            EditorSession.Click(panel.Find("bg/chips_menu/Viewport/Content/1").gameObject);
            panel.Find("bg/InputField").GetComponent<InputField>().text = "12";
            panel.Find("bg/weightinput").GetComponent<InputField>().text = "80";

            EditorSession.Click(panel.Find("bg/enter_btn").gameObject);

            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            PBCollection target = level.level_goal.collections.Find(c => c.chip_id == 1);
            Assert.Equal(12u, target.number);
            Assert.Null(GameObject.Find("CollectionSettingPanel"));
            Transform root = EditorSession.Find("Canvas_Editor/Canvas0/EditorMainPanel/TargetPanel/Scroll_View/Viewport/root").transform;
            Assert.Equal("12", root.GetChild(0).Find("number").GetComponent<Text>().text);

            // The new target has its weight; the target's button reopens the panel on it, and enter sets a new one.
            Assert.Equal(80u, target.weight);
            EditorSession.Click(root.GetChild(0).gameObject);
            EditorSession.Frames(1);
            panel = EditorSession.Find("CollectionSettingPanel").transform;
            panel.Find("bg/weightinput").GetComponent<InputField>().text = "60";
            EditorSession.Click(panel.Find("bg/enter_btn").gameObject);
            Assert.Equal(60u, target.weight);
            Assert.Equal(12u, target.number);
        }

        // Star scores: the operation panel's star button (wired in the view to OnClickStarScoreSetting) opens the
        // score panel with the level's three scores; an edited score, once its edit ends, is the level's.
        [Fact]
        public void StarScoresEditedInTheScorePanelLandInTheLevel()
        {
            EditorSession.Start();
            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            EditorSession.Click("Canvas_Editor/Canvas0/EditorMainPanel/OperationPanel/RightPanel/star_score");
            EditorSession.Frames(1);
            Transform panel = EditorSession.Find("UIScorePanel").transform;
            InputField third = panel.Find("bg/input_3").GetComponent<InputField>();
            Assert.Equal(level.level_goal.star_scores[2].ToString(), third.text);

            third.ActivateInputField();
            third.text = "9000";
            third.DeactivateInputField();

            Assert.Equal(9000u, level.level_goal.star_scores[2]);
            EditorSession.Click(panel.Find("bg/close_btn").gameObject);
            Assert.Null(GameObject.Find("UIScorePanel"));
        }

        // Init falling: the blank level falls in at start and the feature panel's toggle shows it; a click turns
        // the level's falling_init off, which the saved file keeps; loading that file back sets the toggle to it.
        [Fact]
        public void InitFallingToggleIsSavedAndShownOnLoad()
        {
            EditorSession.Start();
            Toggle toggle = EditorSession.Find(Feature + "InitFalling").GetComponent<Toggle>();
            Assert.True(toggle.isOn);

            EditorSession.Click(toggle.gameObject);

            LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            Assert.False(level.level_chessboard.falling_init);
            EditorSession.Click("save");
            string saved = MonoBehaviourSingle<LevelManager>.instance.GetCurrentLevelPath();
            Assert.False(PBUtility.LoadPbFromXmlFile<PBLevelSetting>(saved).chess_board.falling_init);
            toggle.isOn = true;
            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadFileFromLocal(saved);
            EditorSession.Frames(2);
            Assert.False(toggle.isOn);
        }

        // Walls of an opened level stay in the file it is saved to.
        [Fact]
        public void WallsOfAnOpenedLevelAreSavedBack()
        {
            EditorSession.Start();
            string file = Path.Combine(EditorSession.LevelFolder, "walls.xml");
            string xml = File.ReadAllText(Application.streamingAssetsPath + "/default_landscape.xml");
            int at = xml.IndexOf("right_wall=\"false\"");
            File.WriteAllText(file, xml.Substring(0, at) + "right_wall=\"true\"" + xml.Substring(at + "right_wall=\"false\"".Length));
            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadFileFromLocal(file);
            EditorSession.Frames(2);

            EditorSession.Click("save");

            string saved = MonoBehaviourSingle<LevelManager>.instance.GetCurrentLevelPath();
            Assert.Contains(PBUtility.LoadPbFromXmlFile<PBLevelSetting>(saved).chess_board.cells, c => c.right_wall);
        }

        // A level with three targets hides the target panel's add button; a level with none, loaded next, shows it.
        [Fact]
        public void AddTargetButtonShowsAgainForALevelWithNoTargets()
        {
            const string Add = "Canvas_Editor/Canvas0/EditorMainPanel/TargetPanel/Scroll_View/Viewport/root/add_btn";
            EditorSession.Start();
            string file = Path.Combine(EditorSession.LevelFolder, "targets.xml");
            string xml = File.ReadAllText(Application.streamingAssetsPath + "/default_landscape.xml");
            File.WriteAllText(file, xml.Replace("</level_goal>", "<collections chip_id=\"1\" number=\"4\" />"
                + "<collections chip_id=\"2\" number=\"4\" /><collections chip_id=\"3\" number=\"4\" /></level_goal>"));
            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadFileFromLocal(file);
            EditorSession.Frames(2);
            Assert.Null(GameObject.Find(Add));

            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadFileFromLocal(EditorSession.LevelFolder + "/test_1.xml");
            EditorSession.Frames(2);

            Assert.NotNull(GameObject.Find(Add));
        }
    }
}
