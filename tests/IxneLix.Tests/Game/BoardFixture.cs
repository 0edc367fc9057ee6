// Builds a level in code and runs it through LevelController, Level and the state machines, with the
// client's managers up (AppFacade.StartUp), on the game's chip tables (conf/data_xml/chips_*: colours 1-6,
// bonuses 7-11, block 20, wall 30, fox 40 and 41, collection 50).
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using UnityEngine;
using Position = IxneLix.Common.Game.Position;

namespace IxneLix.Tests.Game
{
    /// <summary>
    /// All state is static and shared by every test; Board, Chip, ChipAt and Swap read
    /// LevelController.Inst, so they work only after Start has built a level.
    /// </summary>
    public class BoardFixture
    {
        /// <summary>
        /// MakeLevel turns 'a'..'f' into ids by arithmetic ('a' is 1), so the colour constants must
        /// stay 1-6 in this order.
        /// </summary>
        public const uint Red = 1, Green = 2, Blue = 3, Yellow = 4, Purple = 5, Orange = 6;
        public const uint Rainbow = 7, Bomb = 8, HRocket = 9, VRocket = 10, Kite = 11, BlockId = 20, WallId = 30, Fox = 40, FoxEnergy = 41;

        /// <summary>
        /// Set before the startup work, so every call after the first returns at once and the
        /// managers start once per test process.
        /// </summary>
        static bool _tablesReady;
        /// <summary>
        /// Root objects present after startup; Start destroys every other root, so one level's
        /// objects do not carry into the next.
        /// </summary>
        static readonly List<GameObject> _keep = new List<GameObject>();

        public static void RegisterTables()
        {
            if (_tablesReady) return;
            _tablesReady = true;
            TestEnvironment.Ensure();
            AppFacade.Instance.StartUp();
            PlayerLoop.Step(1f / 60);
            foreach (var obj in PlayerLoop.RootObjects) _keep.Add(obj);
        }

        /// <summary>
        /// rows: top row first; a-f colours 1-6, R/B/H/V/K bonuses, X block (grade given), . empty, # no cell.
        /// Every top-row cell is a birth point dropping the birthColors.
        /// </summary>
        public static PBLevelSetting MakeLevel(string[] rows, uint steps, uint goalChip, uint goalNum, uint[] birthColors, int blockGrade = 1, Position[] bottomWalls = null)
        {
            // Width comes from the first row: every row must be at least that long, or rows[r][x]
            // throws.
            int height = rows.Length, width = rows[0].Length;
            // The one drop pattern has id 0, the id each top-row birth point names below; each
            // birth colour gets weight 1.
            var birth = new PBBirthPattern { pattern_id = 0, pattern_type = EChipType.CT_BirthPoint };
            foreach (var c in birthColors) birth.chips.Add(new PBChipInfo { chip_id = c, weight = 1 });
            var board = new PBChessBoard { width = width, height = height };
            for (int r = 0; r < height; r++)
            {
                for (int x = 0; x < width; x++)
                {
                    char ch = rows[r][x];
                    if (ch == '#') continue;
                    // Rows run top down but y runs up: with four rows, r 0 gives y 3 and r 3 gives
                    // y 0.
                    int y = height - 1 - r;
                    var cell = new PBCell { pos = new PBCellPos { x = x, y = y } };
                    uint id = 0;
                    // 'c' gives 'c' - 'a' + 1 = 3, Blue; '.' and any unlisted letter keep id 0 and
                    // leave a cell with no layer.
                    if (ch >= 'a' && ch <= 'f') id = (uint)(ch - 'a' + 1);
                    else if (ch == 'R') id = Rainbow; else if (ch == 'B') id = Bomb; else if (ch == 'H') id = HRocket;
                    else if (ch == 'V') id = VRocket; else if (ch == 'K') id = Kite; else if (ch == 'X') id = BlockId;
                    if (id != 0) cell.cell_layer.Add(new PBCellLayer { chip_id = id, block_grade = id == BlockId ? blockGrade : 0 });
                    if (r == 0) cell.birth_point = new PBBirthPattern { pattern_id = 0, pattern_type = EChipType.CT_BirthPoint };
                    // bottomWalls are in board coordinates, not row order: Position(0, 2) on a
                    // three-row board is the top-left cell.
                    if (bottomWalls != null && Array.IndexOf(bottomWalls, new Position(x, y)) >= 0) cell.bottom_wall = true;
                    board.cells.Add(cell);
                }
            }
            // Every level gets fixed_seed 7 unless a test replaces seed_info, as
            // SingleSpareSeedIsUsed does.
            var level = new PBLevelSetting
            {
                level_id = "test",
                level_goal = new PBLevelGoal { limit_steps = steps },
                seed_info = new PBSeedInfo { fixed_seed = 7 },
                chess_board = board,
            };
            level.level_goal.collections.Add(new PBCollection { chip_id = goalChip, number = goalNum });
            level.drop_table.Add(birth);
            return level;
        }

        public static void Start(PBLevelSetting level)
        {
            RegisterTables();
            foreach (var root in PlayerLoop.RootObjects)
            {
                // Object.Destroy is deferred to the end of the frame, so the frame stepped next
                // removes the previous level before new objects with the same names are made.
                if (!_keep.Contains(root)) UnityEngine.Object.Destroy(root);
            }
            PlayerLoop.Step(1f / 60);
            GlobalProfileData.GetInstance().SetLevelData(level);
            GlobalProfileData.GetInstance().GameState = GlobalProfileData.PlayState.E_Game;
            new GameObject("FrameSchedule").AddComponent<FrameSchedule>();
            new GameObject("GeneralInput").AddComponent<IxneLix.Common.Game.Display.GeneralInput>();
            new GameObject("LevelController").AddComponent<LevelController>();
            MakeUIRoot();
            LevelController.Inst.Setup();
            FSMManager.Inst.Setup();
            LevelController.Inst.OnStart();
            FSMManager.Inst.Start();
        }

        /// <summary>The UI root the level's panels open under (UIManager's layer canvases and GuiRoot).</summary>
        static void MakeUIRoot()
        {
            new GameObject("GuiRoot");
            var uiRoot = new GameObject("UIRoot");
            uiRoot.AddComponent<UnityEngine.UI.CanvasScaler>();
            foreach (var layer in new[] { "Canvas0", "Canvas1", "Canvas2", "Canvas3" })
            {
                new GameObject(layer).transform.SetParent(uiRoot.transform, false);
            }
            var managerObject = new GameObject("UIManager");
            // The object is inactive while UIManager is added, so Unity holds back its Awake until
            // SetActive(true), after UIRoot has been assigned.
            managerObject.SetActive(false);
            managerObject.AddComponent<IxneLix.UI.UIManager>().UIRoot = uiRoot.transform;
            managerObject.SetActive(true);
        }

        public static ChessBoard Board { get { return LevelController.Inst.Level.ChessBoard; } }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) PlayerLoop.Step(1f / 60);
        }

        /// <summary>Steps until the game machine waits for input again (or frames run out).</summary>
        public static void RunUntilWait(int maxFrames = 600)
        {
            // Two frames run before the check, so a wait state left from before the caller's move
            // does not end the loop at once; when maxFrames run out it returns without failing and
            // callers assert the state themselves.
            Run(2);
            for (int i = 0; i < maxFrames && !FSMManager.Inst.IsWaitState(); i++) PlayerLoop.Step(1f / 60);
        }

        /// <summary>Picks two cells and plays the turn out until the board waits again.</summary>
        public static void Swap(int x1, int y1, int x2, int y2)
        {
            // A cell and then a neighbour swaps them; the same cell twice, as Swap(1, 1, 1, 1)
            // does, taps the chip there.
            Board.SetSelectedPos(new Position(x1, y1));
            Board.SetSelectedPos(new Position(x2, y2));
            // Steps past Match3Config.FailSwapFrame before waiting, so a refused swap has its
            // frames to go back first.
            Run(Match3Config.FailSwapFrame + 2);
            RunUntilWait();
        }

        public static ICellChip Chip(int x, int y)
        {
            var cell = Board.GetCell(x, y, false);
            // Null where there is no cell (a '#') or no destroyable chip; ChipAt gives 0 in both
            // cases.
            return cell == null ? null : cell.FirstDestroyableChip;
        }

        public static uint ChipAt(int x, int y)
        {
            var cell = Board.GetCell(x, y, false);
            var chip = cell == null ? null : cell.FirstDestroyableChip;
            return chip == null ? 0 : chip.ChipId;
        }
    }
}
