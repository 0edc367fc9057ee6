using System.Collections.Generic;
using IxneLix.Common.Config;
using MatchGame.MatchEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace IxneLix.Tests.Editor
{
    // The level-settings panels, each opened as the user opens it (a button of the main panel, or a right click on
    // a palette chip whose editor_config entry names the panel), set by typed text and clicks, checked in the level.
    [Collection("Engine")]
    public class SettingsPanelTests
    {
        const string Main = "Canvas_Editor/Canvas0/EditorMainPanel/";
        const string Palette = Main + "ChipMenu/Viewport/Content/";

        static LevelData Level
        {
            get { return SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel; }
        }

        static void RightClick(string name)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.button = PointerEventData.InputButton.Right;
            GameObject go = EditorSession.Find(name);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
            EditorSession.Frames(2);
        }

        // A click on a child of a panel (panels are found by name: they hang under the editor's canvases).
        static void Click(string panel, string child)
        {
            EditorSession.Click(EditorSession.Find(panel).transform.Find(child).gameObject);
        }

        static void Type(InputField field, string text)
        {
            field.ActivateInputField();
            field.text = text;
            field.DeactivateInputField();
        }

        // Drop chances: with the plain birth-point brush (while the weighted one is the brush, the same button edits
        // the selected weighted group), the operation panel's chance button lists the level's birth-pattern chips;
        // a typed weight and a click on + land in the level's chip weights, and the share label follows.
        [Fact]
        public void DropChanceTypedLandsInTheBirthPattern()
        {
            EditorSession.Start();
            EditorSession.Click(Palette + "BirthPoint");
            List<PBChipInfo> chips = Level.level_bp.chips;
            EditorSession.Click(Main + "OperationPanel/RightPanel/GlobalChipChance");
            Transform content = EditorSession.Find("UIChanceSetting").transform.Find("bg/Scroll_View/Viewport/Content");
            Assert.Equal(chips.Count, content.childCount);
            Transform first = content.GetChild(0);

            first.Find("InputField").GetComponent<InputField>().text = "300";
            EditorSession.Click(first.Find("add").gameObject);

            Assert.Equal(301u, chips[0].weight);
            uint total = 0;
            chips.ForEach(c => total += c.weight);
            Assert.Equal((301f * 100 / total).ToString("0.00") + "%", first.Find("chance").GetComponent<Text>().text);
            Click("UIChanceSetting", "bg/close_btn");
            Assert.Null(GameObject.Find("UIChanceSetting"));
        }

        // Birth-point weights: a right click on the weighted birth point opens its group panel; a new group, two
        // chips clicked in, and a weight set in the group's chance panel make the level's weighted pattern.
        [Fact]
        public void BirthPointWeightGroupLandsInTheLevel()
        {
            EditorSession.Start();
            RightClick(Palette + "BirthPointWeight");
            Transform panel = EditorSession.Find("brithpoint_weightPanel").transform;
            EditorSession.Click(panel.Find("loop/pattern/Viewport/Content/Button").gameObject);
            EditorSession.Click(panel.Find("loop/chips/Color_Red").gameObject);
            EditorSession.Click(panel.Find("loop/chips/Color_Blue").gameObject);

            PBBirthPattern group = Level.level_weight_bp[0];
            Assert.Equal(EChipType.CT_BirthPointWeight, group.pattern_type);
            Assert.Equal(new uint[] { 1, 3 }, group.chips.ConvertAll(c => c.chip_id).ToArray());
            Assert.Equal(100u, group.chips[1].weight);

            EditorSession.Click(panel.Find("loop/pattern/Viewport/Content").GetChild(1).Find("set_btn").gameObject);
            Transform row = EditorSession.Find("UIChanceSetting").transform.Find("bg/Scroll_View/Viewport/Content").GetChild(1);
            row.Find("InputField").GetComponent<InputField>().text = "40";
            Assert.Equal(40u, group.chips[1].weight);
            Click("UIChanceSetting", "bg/close_btn");
            Assert.Null(GameObject.Find("UIChanceSetting"));
            Assert.Equal(40u, Level.level_weight_bp[0].chips[1].weight);
        }

        // Birth-point groups: with a weighted group made (and so selected) in the open group panel, the loop birth
        // point picked in the palette is the brush; a chip then clicked in the panel goes into no weighted group.
        // With the weighted birth point the brush again, the next chip goes into its selected group.
        [Fact]
        public void ChipAfterBrushChangeGoesIntoTheBrushsGroup()
        {
            EditorSession.Start();
            RightClick(Palette + "BirthPointWeight");
            Transform panel = EditorSession.Find("brithpoint_weightPanel").transform;
            EditorSession.Click(panel.Find("loop/pattern/Viewport/Content/Button").gameObject);

            EditorSession.Click(Palette + "BirthPointLoop");
            EditorSession.Click(panel.Find("loop/chips/Color_Red").gameObject);
            Assert.Empty(Level.level_weight_bp[0].chips);

            EditorSession.Click(Palette + "BirthPointWeight");
            EditorSession.Click(panel.Find("loop/chips/Color_Green").gameObject);
            Assert.Equal(2u, Level.level_weight_bp[0].chips[0].chip_id);
        }

        // Random-chip groups: the same with an init-random group and the init-group chip as the brush.
        [Fact]
        public void RandomChipAfterBrushChangeGoesIntoNoRandomGroup()
        {
            EditorSession.Start();
            RightClick(Palette + "InitRandom");
            Transform panel = EditorSession.Find("random_chipPanel").transform;
            EditorSession.Click(panel.Find("loop/pattern/Viewport/Content/Button").gameObject);

            EditorSession.Click(Palette + "InitGroup");
            EditorSession.Click(panel.Find("loop/chips/Color_Red").gameObject);

            Assert.Empty(SingletonBase<EditorLevelDataMgr>.GetInstance().GetChipTypyList(EChipType.CT_InitRandom)[0].chips);
        }

        // Random-chip groups: a right click on the init-random chip opens its group panel; a new group with the
        // green and yellow chips is the level's random pattern.
        [Fact]
        public void RandomChipGroupLandsInTheLevel()
        {
            EditorSession.Start();
            RightClick(Palette + "InitRandom");
            Transform panel = EditorSession.Find("random_chipPanel").transform;
            Assert.Equal("InitRandomChips", panel.Find("loop/Image/Text").GetComponent<Text>().text);
            EditorSession.Click(panel.Find("loop/pattern/Viewport/Content/Button").gameObject);
            EditorSession.Click(panel.Find("loop/chips/Color_Green").gameObject);
            EditorSession.Click(panel.Find("loop/chips/Color_Yellow").gameObject);

            List<PBBirthPattern> groups = SingletonBase<EditorLevelDataMgr>.GetInstance().GetChipTypyList(EChipType.CT_InitRandom);
            Assert.Single(groups);
            Assert.Equal(new uint[] { 2, 4 }, groups[0].chips.ConvertAll(c => c.chip_id).ToArray());
            EditorSession.Click(panel.Find("loop/close_btn").gameObject);
            Assert.Null(GameObject.Find("random_chipPanel"));
        }

        // Heroes: the hero button opens the hero panel; add makes a hero, the third hero of hero_config picked and
        // a typed start-chip number set it in the level's heroes.
        [Fact]
        public void HeroSetInTheHeroPanelLandsInTheLevel()
        {
            EditorSession.Start();
            EditorSession.Click(Main + "OperationPanel/RightPanel/hero");
            Transform panel = EditorSession.Find("UIHeroSettingPanel").transform;
            EditorSession.Click(panel.Find("heros/content/btns/add_btn").gameObject);
            Assert.Single(Level.level_heros);

            EditorSession.Click(panel.Find("setting_bg/bg/heros/Scroll_View/Viewport/Content").GetChild(3).gameObject);
            Type(panel.Find("setting_bg/bg/chips/InputField").GetComponent<InputField>(), "5");

            PBHero hero = Level.level_heros[0];
            Assert.Equal(3, hero.hero_id);
            Assert.Equal(5, hero.skill.init_item.number);
            Assert.Equal(9u, hero.skill.create_item.chip_id);
            EditorSession.Click(panel.Find("setting_bg/close").gameObject);
            Assert.Null(GameObject.Find("UIHeroSettingPanel"));
        }

        // Mailbox: picking the mailbox brush opens the door panel; with "door" on, a mailbox painted on a cell has a
        // door.
        [Fact]
        public void MailboxDoorChosenIsPainted()
        {
            EditorSession.Start();
            EditorSession.Click(Palette + "Mailbox");
            Click("UIMailBoxPanel", "bg/door");
            Assert.True(SingletonBase<EditorLevelDataMgr>.GetInstance().m_havedoor);

            EditorSession.Press(EditorSession.Cell00);

            PBCellLayer layer = EditorSession.CellAt(0, 0).cell_layers.Find(l => l.chip_id == 119);
            Assert.True(layer.havedoor);
        }

        // Case apples: a right click on a case chip opens the case panel; 9 chosen is the editor's apple count.
        [Fact]
        public void CaseApplesChosenInTheCasePanel()
        {
            EditorSession.Start();
            RightClick(Palette + "Case2x2");
            Click("UICaseSetPanel", "bg/num/Toggle_2");
            Assert.Equal(9, SingletonBase<EditorLevelDataMgr>.GetInstance().m_Collect_Apples);
            Click("UICaseSetPanel", "bg/Button");
            Assert.Null(GameObject.Find("UICaseSetPanel"));
        }

        // Background: the board's background list holds editor_config's backgrounds; the second one chosen is the
        // level's background, saved with it and read back when the level loads again.
        [Fact]
        public void BackgroundChosenIsTheLevels()
        {
            EditorSession.Start();
            Dropdown list = EditorSession.Find(Main + "ChessBoardPanel/BackGround/Dropdown").GetComponent<Dropdown>();
            Assert.Equal("1:bg_kitchen", list.options[1].text);

            list.value = 1;
            EditorSession.Frames(5);

            Assert.Equal("bg_kitchen", Level.level_background);

            EditorSession.Click("save");
            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadFileFromLocal(Level.FullPath);
            EditorSession.Frames(5);
            Assert.Equal("bg_kitchen", Level.level_background);
        }

        // Tutorial steps: the tutorial button opens the tutorial panel; a step with typed index and moves and a
        // cell (typed, then picked on the board) is the level's tutorial when the panel closes.
        [Fact]
        public void TutorialStepLandsInTheLevel()
        {
            EditorSession.Start();
            EditorSession.Click(Main + "OperationPanel/RightPanel/TutorialSet");
            Transform panel = EditorSession.Find("Editor_Tutorial_panel").transform;
            EditorSession.Click(panel.Find("bg/steps_set/add_btn").gameObject);
            Transform step = panel.Find("bg/steps_set/step_root/Viewport/Content").GetChild(0);
            Type(step.Find("Step/input").GetComponent<InputField>(), "1");
            Type(step.Find("step_info/move/input").GetComponent<InputField>(), "3");
            EditorSession.Click(step.Find("step_info/cell_info/cells/add_cell_btn").gameObject);
            Transform cell = step.Find("step_info/cell_info/cells").GetChild(0);
            Type(cell.Find("cell_x/pos").GetComponent<InputField>(), "2");
            Type(cell.Find("cell_y/pos").GetComponent<InputField>(), "4");

            // The cell picker hides the panels until a board cell is pressed, then shows the picked cell.
            EditorSession.Click(cell.Find("pick_btn").gameObject);
            Assert.False(panel.gameObject.activeSelf);
            EditorSession.Press(EditorSession.Cell00 + new Vector2(80f, 0f));
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("1", cell.Find("cell_x/pos").GetComponent<InputField>().text);
            EditorSession.Click(panel.Find("bg/close_btn").gameObject);

            PBTutorialSteps saved = Level.tutorial.steps[0];
            Assert.Equal(1u, saved.index);
            Assert.Equal(3u, saved.move);
            Assert.Equal(1, saved.cells[0].cell_x);
            Assert.Equal(0, saved.cells[0].cell_y);
        }

        // Tutorial kites: two steps with a kite each; the first step's kite removed, the second keeps its own.
        [Fact]
        public void KiteRemovedFromOneStepLeavesTheOthers()
        {
            EditorSession.Start();
            EditorSession.Click(Main + "OperationPanel/RightPanel/TutorialSet");
            Transform panel = EditorSession.Find("Editor_Tutorial_panel").transform;
            Transform steps = panel.Find("bg/steps_set/step_root/Viewport/Content");
            EditorSession.Click(panel.Find("bg/steps_set/add_btn").gameObject);
            EditorSession.Click(panel.Find("bg/steps_set/add_btn").gameObject);
            for (int i = 0; i < 2; i++)
            {
                Transform kites = steps.GetChild(i).Find("step_info/kiteflys/kitefly_root");
                EditorSession.Click(kites.Find("add_kitefly_btn").gameObject);
                Type(kites.GetChild(0).Find("start_x/pos").GetComponent<InputField>(), (i + 1).ToString());
            }

            EditorSession.Click(steps.GetChild(0).Find("step_info/kiteflys/kitefly_root").GetChild(0).Find("del_btn").gameObject);
            EditorSession.Click(panel.Find("bg/close_btn").gameObject);

            Assert.Null(Level.tutorial.steps[0].kiteflys);
            Assert.Equal(2, Level.tutorial.steps[1].kiteflys[0].start_x);
        }
    }
}
