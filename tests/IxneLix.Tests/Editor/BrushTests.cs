using System.Linq;
using IxneLix.Common.Config;
using MatchGame.MatchEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace IxneLix.Tests.Editor
{
    // Painting with the brush kinds beyond cell, colour, block, wall, gravity, jelly and birth point: pick the brush
    // in the palette, then press or drag on the board (cells are 80 px apart, (0,0) at the board's centre, y up).
    [Collection("Engine")]
    public class BrushTests
    {
        static Vector2 At(int x, int y)
        {
            return EditorSession.Cell00 + new Vector2(80f * x, 80f * y);
        }

        // A right click on the init-random chip picks the brush and opens its group panel.
        static Transform OpenRandomPanel()
        {
            PointerEventData right = new PointerEventData(EventSystem.current);
            right.button = PointerEventData.InputButton.Right;
            ExecuteEvents.ExecuteHierarchy(EditorSession.Find("InitRandom"), right, ExecuteEvents.pointerDownHandler);
            EditorSession.Frames(2);
            return EditorSession.Find("random_chipPanel").transform;
        }

        static void Drag(params Vector2[] path)
        {
            PlayerLoop.Mouse(0, true, path[0].x, path[0].y);
            EditorSession.Frames(1);
            for (int i = 1; i < path.Length; i++)
            {
                PlayerLoop.Mouse(0, null, path[i].x, path[i].y);
                EditorSession.Frames(1);
            }
            Vector2 last = path[path.Length - 1];
            PlayerLoop.Mouse(0, false, last.x, last.y);
            EditorSession.Frames(2);
        }

        static bool Has(int x, int y, EChipType type)
        {
            PBChip chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(type);
            return EditorSession.CellAt(x, y).cell_layers.Any(l => l.chip_id == chip.chip_id);
        }

        static LevelData Level
        {
            get { return SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel; }
        }

        // Portal: a drag from (0,0) to (2,0) links the entry cell to the exit cell; saving writes the link into the
        // level file.
        [Fact]
        public void PortalDragLinksEntryToExitAndIsSaved()
        {
            EditorSession.Start();
            EditorSession.Click("Portal");
            Drag(At(0, 0), At(1, 0), At(2, 0));

            Cell entry = EditorSession.CellAt(0, 0);
            Assert.Equal(2, entry.teleporter.x);
            Assert.Same(EditorSession.CellAt(2, 0), Level.level_portaldata[entry]);

            EditorSession.Click("save");

            string saved = IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.instance.GetCurrentLevelPath();
            PBLevelSetting setting = PBUtility.LoadPbFromXmlFile<PBLevelSetting>(saved);
            PBCell cell = setting.chess_board.cells.Single(c => c.pos.x == 0 && c.pos.y == 0);
            Assert.Equal(2, cell.teleporter.x);
            Assert.Equal(0, cell.teleporter.y);
        }

        // Conveyor belt: each drag lays one belt; the link brush, dragged from the end of the first belt to the
        // start of the second, joins them.
        [Fact]
        public void ConveyorBeltDragsLayBeltsAndLinkJoinsThem()
        {
            EditorSession.Start();
            EditorSession.Click("ConveyorBelt");
            Drag(At(0, 0), At(1, 0), At(2, 0));
            Drag(At(0, 2), At(1, 2), At(2, 2));
            Assert.True(Has(0, 0, EChipType.CT_ConveyorBelt));
            Assert.True(Has(2, 2, EChipType.CT_ConveyorBelt));

            EditorSession.Click("ConveyorBeltLink");
            Drag(At(2, 0), At(0, 2));
            PBCellPos link = EditorSession.CellAt(2, 0).BeltTranslatePos;
            Assert.Equal(0, link.x);
            Assert.Equal(2, link.y);
        }

        // Gnomes: a drag over two neighbouring cells makes one gnome group of two pieces.
        [Fact]
        public void GnomesDragMakesAGroup()
        {
            EditorSession.Start();
            EditorSession.Click("Gnomes");
            Drag(At(0, 0), At(0, 1));

            Assert.True(Has(0, 0, EChipType.CT_Gnomes));
            Assert.True(Has(0, 1, EChipType.CT_Gnomes));
            Assert.Equal(1, SingletonBase<EditorLevelDataMgr>.GetInstance().GetGnomesGroupCount());
        }

        // Gnomes: a drag that jumps two cells diagonally breaks the path, so the gnome pieces are taken away.
        [Fact]
        public void GnomesDragJumpingDiagonallyIsTakenAway()
        {
            EditorSession.Start();
            EditorSession.Click("Gnomes");
            Drag(At(0, 0), At(2, 2));

            Assert.False(Has(2, 2, EChipType.CT_Gnomes));
        }

        // Path group (fox path): a drag over four cells lays the path in order, with the fox (chip 73) at its head
        // and the end piece (chip 76) at its end; a path shorter than four cells is taken away again.
        [Fact]
        public void PathGroupDragLaysAFoxPath()
        {
            EditorSession.Start();
            EditorSession.Click("FoxPath");
            Drag(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
            Drag(At(0, 2), At(1, 2));

            Assert.True(Has(1, 0, EChipType.CT_FoxPath));
            Assert.Equal(3, EditorSession.CellAt(3, 0).cell_layers.First(l => l.chip_id == 129).group_info.index);
            Assert.Contains(EditorSession.CellAt(0, 0).cell_layers, l => l.chip_id == 73);
            Assert.Contains(EditorSession.CellAt(3, 0).cell_layers, l => l.chip_id == 76);
            Assert.False(Has(0, 2, EChipType.CT_FoxPath));
        }

        // Case 2x2: one press covers four cells, and the apples (chip 47) in it become a goal.
        [Fact]
        public void CasePressCoversItsFootprint()
        {
            EditorSession.Start();
            EditorSession.Click("Case2x2");
            EditorSession.Press(At(0, 0));

            Assert.True(Has(0, 0, EChipType.CT_Case2x2));
            Assert.Same(EditorSession.CellAt(0, 0), EditorSession.CellAt(1, 1).mastercell);
            Assert.True(SingletonBase<EditorLevelDataMgr>.GetInstance().CheckAppleCollect() > 0);
        }

        // Case 2x2: with two cases painted, erasing one (right press) leaves the other's apples as the editor's count.
        [Fact]
        public void CaseErasedLeavesTheOthersApples()
        {
            EditorSession.Start();
            EditorSession.Click("Case2x2");
            EditorSession.Press(At(0, 0));
            int one = SingletonBase<EditorLevelDataMgr>.GetInstance().m_Collect_Apples;
            EditorSession.Press(At(3, 0));
            PlayerLoop.Mouse(1, true, At(3, 0).x, At(3, 0).y);
            EditorSession.Frames(1);
            PlayerLoop.Mouse(1, false, At(3, 0).x, At(3, 0).y);
            EditorSession.Frames(2);

            Assert.False(Has(3, 0, EChipType.CT_Case2x2));
            Assert.Equal(one, SingletonBase<EditorLevelDataMgr>.GetInstance().m_Collect_Apples);
        }

        // Letters: pick the 2 x 3 letter in the multi-grid strip, then a press places it over six cells and makes it
        // a goal.
        [Fact]
        public void LetterPressPlacesTheChosenSize()
        {
            EditorSession.Start();
            EditorSession.Click("Letter");
            EditorSession.Click("Canvas_Editor/Canvas0/EditorMainPanel/MultiGridTool/Viewport/Content/e_2x3");
            EditorSession.Press(At(0, 0));

            Assert.Contains(EditorSession.CellAt(0, 0).cell_layers, l => l.chip_id == 128);
            Assert.Same(EditorSession.CellAt(0, 0), EditorSession.CellAt(1, 2).mastercell);
            Assert.Contains(Level.level_goal.collections, c => c.chip_id == 128);
        }

        // Collection: the collectable on (0,0) (it becomes a goal) and the exit on (1,0).
        [Fact]
        public void CollectionAndEntryArePlaced()
        {
            EditorSession.Start();
            EditorSession.Click("Collection");
            EditorSession.Press(At(0, 0));
            EditorSession.Click("CollectionEntry");
            EditorSession.Press(At(1, 0));

            Assert.True(Has(0, 0, EChipType.CT_Collection));
            Assert.Contains(Level.level_goal.collections, c => c.chip_id == 50);
            Assert.True(EditorSession.CellAt(1, 0).collection_point);
        }

        // Random chip: a right click on the init-random chip picks the brush and opens its group panel; with a group
        // added there, a press on the board marks the cell with that group.
        [Fact]
        public void RandomChipMarksACellWithTheGroup()
        {
            EditorSession.Start();
            Transform panel = OpenRandomPanel();
            EditorSession.Click(panel.Find("loop/pattern/Viewport/Content/Button").gameObject);
            EditorSession.Click(panel.Find("loop/chips/Color_Green").gameObject);
            EditorSession.Click(panel.Find("loop/close_btn").gameObject);

            EditorSession.Press(At(2, 2));

            PBCellLayer layer = EditorSession.CellAt(2, 2).cell_layers.Single(l => l.chip_id == 108);
            Assert.Equal(0u, layer.birth_pattern_id);
        }

        // Random chip: with a chip of group 1 on (1,0) and one of group 0 on (0,0) (the group picked in the random-chip
        // strip), deleting group 0 in the group panel takes its chip away and moves the other down to index 0, its
        // label too; deleting group 0 again takes that one away.
        [Fact]
        public void RandomChipGroupDeletedMovesTheLaterChipDown()
        {
            EditorSession.Start();
            Transform panel = OpenRandomPanel();
            EditorSession.Click(panel.Find("loop/pattern/Viewport/Content/Button").gameObject);
            EditorSession.Click(panel.Find("loop/pattern/Viewport/Content/Button").gameObject);
            EditorSession.Click(panel.Find("loop/close_btn").gameObject);
            EditorSession.Press(At(1, 0));
            EditorSession.Click("CT_InitRandom0");
            EditorSession.Press(At(0, 0));

            Transform rows = OpenRandomPanel().Find("loop/pattern/Viewport/Content");
            EditorSession.Click(rows.GetChild(1).Find("delete_btn").gameObject);
            EditorSession.Frames(1);

            ContentGridPanel board = Object.FindObjectOfType<ContentGridPanel>();
            Assert.False(board.ECells[new Pos(0, 0)].grid_chips.ContainsKey(108));
            EditorGridChip later = board.ECells[new Pos(1, 0)].grid_chips[108];
            Assert.Equal(0, later.brithpoint_indx);
            Assert.Equal("0", later.transform.Find("numText").GetComponent<TextMesh>().text);

            EditorSession.Click(rows.GetChild(1).Find("delete_btn").gameObject);
            Assert.False(board.ECells[new Pos(1, 0)].grid_chips.ContainsKey(108));
        }

        // Copy and paste: C + press copies a painted cell, V + press pastes its chips on another.
        [Fact]
        public void CopyAndPasteWithKeys()
        {
            EditorSession.Start();
            EditorSession.Click("Color_Green");
            EditorSession.Press(At(0, 0));

            EditorSession.Click("Copy");
            PlayerLoop.Key(KeyCode.C, true);
            EditorSession.Press(At(0, 0));
            PlayerLoop.Key(KeyCode.C, false);
            PlayerLoop.Key(KeyCode.V, true);
            EditorSession.Press(At(3, 1));
            PlayerLoop.Key(KeyCode.V, false);
            EditorSession.Frames(1);

            Assert.Contains(EditorSession.CellAt(3, 1).cell_layers, l => l.chip_id == 2);
        }

        // Camera: a press adds a camera area (9 x 5 cells) centred on the cell, drawn on the board's camera layer; save
        // writes it into the level's file.
        [Fact]
        public void CameraPressAddsAnArea()
        {
            EditorSession.Start();
            EditorSession.Click("Camera");
            EditorSession.Press(At(4, 2));

            CameraInfo camera = Assert.Single(SingletonBase<CameraMgr>.GetInstance().GetAllCamera());
            int maxX, maxY, minX, minY;
            camera.GetCameraData(out maxX, out maxY, out minX, out minY);
            Assert.Equal(new[] { 8, 4, 0, 0 }, new[] { maxX, maxY, minX, minY });
            Assert.NotNull(GameObject.Find("Canvas_Editor/Canvas0/EditorMainPanel/ChessBoardPanel/root/chessboard/cameras/cameracontroller(Clone)"));

            EditorSession.Click("save");
            PBLevelSetting saved = PBUtility.LoadPbFromXmlFile<PBLevelSetting>(IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.instance.GetCurrentLevelPath());
            PBCameraInfo area = Assert.Single(saved.cameras);
            Assert.Equal(new[] { 8, 4, 0, 0 }, new[] { area.pos_max.x, area.pos_max.y, area.pos_min.x, area.pos_min.y });
        }
    }
}
