/*
 * The board of one level: its cells, what the player has selected, and the turn's work on it. It
 * builds the cells from the level's PBChessBoard (chips, walls, birth points, portals, collectors,
 * gravity links) and fills empty cells with colours that make no line. It finds matches with the
 * SwapMatchHelper shapes (the first shape in its list that fits wins, so five beats an L, an L
 * beats four, four beats a square and a square beats three), checks and plays swaps, clears
 * matches and makes their bonuses, fires bonuses alone and in pairs, shuffles through
 * ReshuffleHelper, applies boosters, and runs the end-of-level bonuses. The display follows
 * through the LevelLogicDelegate, CellLogicDelegate and BonusLogicDelegate events raised here
 * and in Cell.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public partial class ChessBoard : PBDataHandler<PBChessBoard>, ICellContainer
    {
        private Cell[,] _grid;
        private bool _isInitializeFalling;
        private readonly Dictionary<Position, ETutorialAnimType> _onlyEnableInputCells = new Dictionary<Position, ETutorialAnimType>();
        private readonly List<Cell> _lockFallingBy = new List<Cell>();

        /// <summary>
        /// Setup must run before any lookup, because GetCell reads the grid that Setup allocates.
        /// The constructor only creates the lists that birth points and other parts fill in later.
        /// </summary>
        public ChessBoard(PBChessBoard data) : base(data)
        {
            // BirthPoints starts empty and is filled from outside. Each birth point adds itself
            // when Setup calls its own Setup.
            BirthPoints = new List<BirthPoint>();
            CheckStables = new List<ICheckStable>();
            HasDropNumDict = new Dictionary<uint, int>();
        }

        #region Grid

        /// <summary>
        /// The real cells in the order the cell data lists them, with holes left out. Loops over
        /// this array also reach cells outside the camera's area, so many of them add a
        /// GetCell(pos) != null test to stay inside the active area.
        /// </summary>
        public Cell[] Cells { get; private set; }

        /// <summary>
        /// The board size in cells. After RuntimePos subtracts the offsets, valid positions run
        /// from 0 to Width - 1 and from 0 to Height - 1.
        /// </summary>
        public int Width { get { return Data.width; } }

        public int Height { get { return Data.height; } }

        /// <summary>
        /// Setup starts with a DefaultMatchCamera. SetCamera replaces it with one of the level's
        /// cameras. Any lookup that leaves inActiveRect at true only sees cells inside the camera's
        /// area.
        /// </summary>
        public MatchCamera Camera { get; private set; }

        /// <summary>
        /// MinPos and MaxPos are the corners of the active area, and both are inclusive.
        /// FindSwapMatch loops from MinPos to MaxPos in each axis.
        /// </summary>
        public Position MinPos { get { return Camera.MinPos; } }

        public Position MaxPos { get { return Camera.MaxPos; } }

        /// <summary>
        /// Setup allocates one count per grid position, Width by Height.
        /// </summary>
        public int[,] RightMatchCounts { get; private set; }

        public int[,] DownMatchCounts { get; private set; }

        public List<BirthPoint> BirthPoints { get; private set; }

        /// <summary>
        /// IsChessboardStable asks these extra checks after the cells. A single one that is not
        /// stable is enough to keep the whole board unstable.
        /// </summary>
        public List<ICheckStable> CheckStables { get; private set; }

        public FoamSet FoamSet { get; set; }

        /// <summary>
        /// How many of each limited chip the birth points have dropped (BirthPatternGroup keeps it).
        /// </summary>
        public Dictionary<uint, int> HasDropNumDict { get; private set; }

        /// <summary>
        /// This only checks array bounds. A position in range can still be a hole with no cell, and
        /// GetCell returns null for it.
        /// </summary>
        public bool IsValidXY(int x, int y)
        {
            return x >= 0 && y >= 0 && x < Width && y < Height;
        }

        /// <summary>
        /// inActiveRect limits the lookup to the current camera's area.
        /// </summary>
        public Cell GetCell(Position pos, bool inActiveRect = true)
        {
            return GetCell(pos.X, pos.Y, inActiveRect);
        }

        /// <summary>
        /// Returns null in three cases: the position is off the grid, it is outside the camera area
        /// and inActiveRect is true, or no cell exists there. While Camera is still null the area
        /// test is skipped.
        /// </summary>
        public Cell GetCell(int x, int y, bool inActiveRect = true)
        {
            if (!IsValidXY(x, y))
            {
                return null;
            }
            // The cell can exist and still be hidden here. Callers that must reach every cell pass
            // false.
            if (inActiveRect && Camera != null && !Camera.ContainPos(x, y))
            {
                return null;
            }
            return _grid[x, y];
        }

        public Position RuntimePos(PBCellPos pos)
        {
            return RuntimePos(pos.x, pos.y);
        }

        /// <summary>
        /// Stored positions count from the board's first cell at (offset_x, offset_y).
        /// </summary>
        public Position RuntimePos(int x, int y)
        {
            // Example: with offset_x = 2 and offset_y = 1, a stored position (5, 3) becomes (3,
            // 2).
            return new Position(x - Data.offset_x, y - Data.offset_y);
        }

        /// <summary>
        /// The index must be a valid index into the level's Cameras list. From this point every
        /// GetCell that uses the active area follows the new camera's area.
        /// </summary>
        public void SetCamera(int index)
        {
            Camera = GameSingletonBase<LevelController>.Inst.Level.Cameras[index];
        }

        /// <summary>
        /// Counts every chip layer of every cell, including cells outside the camera. Example: a
        /// cell holding a colour chip and an ice chip with the same id would count twice, and a
        /// cell holding two layers of other ids counts zero.
        /// </summary>
        public int GetChipCount(uint chipId)
        {
            int count = 0;
            for (int i = 0; i < Cells.Length; i++)
            {
                var chips = Cells[i].Chips;
                for (int j = 0; j < chips.Length; j++)
                {
                    if (chips[j].ChipId == chipId)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// The ways a collection chip in cell falls to a collector, each from cell to the collector.
        /// </summary>
        public List<List<Cell>> GetCollectionCellPaths(Cell cell)
        {
            // Follows a single chain, so the result holds at most one path. At each step a portal
            // exit is taken in preference to the straight next cell.
            var paths = new List<List<Cell>>();
            var path = new List<Cell>();
            ICell current = cell;
            // The Contains test stops the walk when a portal or gravity chain loops back on
            // itself. In that case, and when the chain ends with no collector, the result is an
            // empty list.
            while (current != null && !path.Contains((Cell)current))
            {
                path.Add((Cell)current);
                if (current.Collector != null)
                {
                    paths.Add(path);
                    break;
                }
                current = current.NextStraightPortalCell ?? current.NextStraightCell;
            }
            return paths;
        }

        #endregion

        #region Setup

        /// <summary>
        /// The order of steps matters. The grid and camera come first, then every cell and its
        /// layers, then LinkCells over the complete grid, then birth points, then chip Setup, and
        /// last the optional fill.
        /// </summary>
        public void Setup()
        {
            _grid = new Cell[Width, Height];
            RightMatchCounts = new int[Width, Height];
            DownMatchCounts = new int[Width, Height];
            Camera = new DefaultMatchCamera();
            Camera.Setup(this);

            // Belts, hair balls, henhouses and foam register with the game machine's obstacle state as they are made.
            SingletonDestroyOnLoad<FSMManager>.Inst.GameStateMachine.GetState(GameStateMachine.eStateType.CheckObstacles);
            var chipsManager = SingletonBase<PBChipsManager>.GetInstance();
            var cells = new List<Cell>();
            var newChips = new List<ICellChip>();
            // A resumed level (RecoverManager wrote the board as it was at the last Wait) takes its cells.
            PBRecoverData recover = SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData();
            // When recover data exists, its cell list fully replaces the level's cells. Walls,
            // portals and birth points are then read from those recovered records.
            List<PBCell> cellDatas = recover != null ? recover.cells : Data.cells;
            for (int i = 0; i < cellDatas.Count; i++)
            {
                var cellData = cellDatas[i];
                var pos = RuntimePos(cellData.pos);
                // Records whose shifted position falls off the grid are skipped. Such a cell never
                // enters _grid or Cells.
                if (!IsValidXY(pos.X, pos.Y))
                {
                    continue;
                }
                var cell = new Cell(this, cellData, pos);
                _grid[pos.X, pos.Y] = cell;
                cells.Add(cell);

                for (int j = 0; j < cellData.cell_layer.Count; j++)
                {
                    // Layers are added in data order, so a later layer in the same cell is added
                    // after the earlier ones.
                    AddLayer(cell, cellData.cell_layer[j], chipsManager.GetChipData(cellData.cell_layer[j].chip_id), newChips);
                }
                var wallData = chipsManager.GetChipByType(EChipType.CT_Wall);
                // The right_wall and bottom_wall flags only add a grade 0 wall when no wall layer
                // already set that side. Both are skipped if the chip table has no wall chip.
                if (cellData.right_wall && cell.WallRight == null && wallData != null)
                {
                    cell.SetWall((ChipWall)ChipFactory.New(wallData, 0), eWallSide.Right);
                }
                if (cellData.bottom_wall && cell.WallDown == null && wallData != null)
                {
                    cell.SetWall((ChipWall)ChipFactory.New(wallData, 0), eWallSide.Down);
                }
                if (cellData.collection_point)
                {
                    cell.Collector = new Collector();
                }
                if (cellData.teleporter != null)
                {
                    // The teleporter's stored position is converted through RuntimePos, just like
                    // the cell's own position. LinkCells later resolves it to the destination
                    // cell.
                    cell.Portal = new Portal(RuntimePos(cellData.teleporter)) { Cell = cell };
                    cell.Portal.Setup();
                }
            }
            // Cells is built only after every cell exists. LinkCells needs the whole grid to find
            // neighbours and portal destinations.
            Cells = cells.ToArray();
            LinkCells();

            // Birth points register with the board and the frame clock in their Setup.
            for (int i = 0; i < Cells.Length; i++)
            {
                if (Cells[i].Data.birth_point != null)
                {
                    // Birth points are created after linking, so each one can rely on its cell's
                    // gravity links while it sets up.
                    Cells[i].BirthPoint = new BirthPoint(Cells[i].Data.birth_point) { Cell = Cells[i] };
                    Cells[i].BirthPoint.Setup();
                }
            }

            // Setup on the layer chips runs only once every cell, link and birth point exists. The
            // chips that FillEmptyCells adds are set up there, one at a time.
            for (int i = 0; i < newChips.Count; i++)
            {
                newChips[i].Setup();
            }
            // When falling_init is set, the board starts with its empty cells and birth points
            // fill them by falling after Start. Otherwise they are filled at once, with no ready
            // lines.
            if (!Data.falling_init)
            {
                FillEmptyCells();
            }
        }

        private void AddLayer(Cell cell, PBCellLayer layer, PBChip chipData, List<ICellChip> newChips)
        {
            // Chip ids that the chip manager does not know give null data, and such a layer is
            // ignored.
            if (chipData == null)
            {
                return;
            }
            switch (chipData.chip_type)
            {
                case EChipType.CT_Wall:
                    if (layer.sides != null)
                    {
                        // Side entries are indexed 0 to 3 and cast directly to eWallSide, and any
                        // entries past four are ignored. A negative grade means that side has no
                        // wall.
                        for (int side = 0; side < layer.sides.Count && side < 4; side++)
                        {
                            if (layer.sides[side].grade >= 0)
                            {
                                cell.SetWall((ChipWall)ChipFactory.New(chipData, layer.sides[side].grade), (eWallSide)side);
                            }
                        }
                    }
                    break;
                case EChipType.CT_NoReshuffle:
                    // These layer types only set a flag on the cell and create no chip.
                    cell.SetFlag(eCellFlag.NoReshuffe);
                    break;
                case EChipType.CT_NoMatch:
                    cell.SetFlag(eCellFlag.NoMatch);
                    break;
                case EChipType.CT_NoBoosters:
                    cell.SetFlag(eCellFlag.NoBoosters);
                    break;
                case EChipType.CT_Area:
                    cell.SetFlag(eCellFlag.Area);
                    break;
                // Markers of the editor that describe the cell rather than sit in it.
                case EChipType.CT_None:
                case EChipType.CT_Background:
                case EChipType.CT_Gravity:
                case EChipType.CT_Portal:
                case EChipType.CT_PortalIn:
                case EChipType.CT_PortalOut:
                case EChipType.CT_BirthPoint:
                case EChipType.CT_BirthPointLoop:
                case EChipType.CT_BirthPointWeight:
                case EChipType.CT_InitRandom:
                case EChipType.CT_InitGroup:
                case EChipType.CT_Camera:
                case EChipType.CT_Copy:
                case EChipType.CT_CollectionEntry:
                    break;
                default:
                {
                    // Each remaining type becomes a real chip with the layer's grade, birth
                    // pattern and group info. Its Setup is delayed until the end of board Setup.
                    var chip = ChipFactory.New(chipData, layer.block_grade, layer.birth_pattern_id, layer.group_info);
                    cell.AddChip(chip);
                    newChips.Add(chip);
                    break;
                }
            }
        }

        /// <summary>
        /// Gravity links: each cell's next cell along its gravity (or through its portal), the
        /// straight and other cells that feed it, and the diagonal cells it may take from.
        /// </summary>
        private void LinkCells()
        {
            // The first pass sets only the forward links of each cell. The second pass reads them
            // to build the reverse links, so it can only run after every cell has its forward
            // links.
            for (int i = 0; i < Cells.Length; i++)
            {
                var cell = Cells[i];
                Position np;
                if (GravityHelper.GetStraightFlowNext(cell.Pos, cell.Gravity, out np))
                {
                    // GetCell is called with false so that links reach cells outside the current
                    // camera. Gravity keeps working across the whole board when the camera moves.
                    var next = GetCell(np, false);
                    if (next != null && GravityHelper.IsStraightFlowEnabled(cell.Gravity, next.Gravity))
                    {
                        cell.NextStraightCell = next;
                    }
                }
                if (cell.Portal != null)
                {
                    var dest = GetCell(cell.Portal.DestPos, false);
                    if (dest != null)
                    {
                        // A portal link is recorded on both ends at once: the entrance gets its
                        // exit, and the exit gets its entrance as a feeder.
                        cell.NextStraightPortalCell = dest;
                        dest.PreStraightPortalCell = cell;
                    }
                }
                if (GravityHelper.GetDiagonalFlowNextLeft(cell.Pos, cell.Gravity, out np))
                {
                    var next = GetCell(np, false);
                    if (next != null && GravityHelper.IsDiagonalFlowNextLeftEnabled(cell.Gravity, next.Gravity))
                    {
                        cell.NextLeftCell = next;
                    }
                }
                if (GravityHelper.GetDiagonalFlowNextRight(cell.Pos, cell.Gravity, out np))
                {
                    var next = GetCell(np, false);
                    if (next != null && GravityHelper.IsDiagonalFlowNextRightEnabled(cell.Gravity, next.Gravity))
                    {
                        cell.NextRightCell = next;
                    }
                }
            }
            // Each cell feeds its next cell in one of two ways. It becomes the straight feeder
            // when it sits directly before that cell along the receiver's own gravity. Otherwise,
            // and also when a straight feeder is already set, it goes into PreCells.
            for (int i = 0; i < Cells.Length; i++)
            {
                var cell = Cells[i];
                var next = cell.NextStraightCell as Cell;
                if (next != null)
                {
                    Position np;
                    // The cell straight above (against next's own gravity) is its straight feeder.
                    if (GravityHelper.GetStraightFlowNext(cell.Pos, next.Gravity, out np) && np == next.Pos && next.PreStraightCell == null)
                    {
                        next.PreStraightCell = cell;
                    }
                    else
                    {
                        next.PreCells.Add(cell);
                    }
                }
                if (cell.NextLeftCell != null)
                {
                    // The diagonal links are collected on the receiving cell as well, so that a
                    // cell can look up which neighbours may slide into it.
                    cell.NextLeftCell.PreDiagonalCells.Add(cell);
                }
                if (cell.NextRightCell != null)
                {
                    cell.NextRightCell.PreDiagonalCells.Add(cell);
                }
            }
        }

        /// <summary>
        /// Gives every empty cell that chips can rest in a chip from its init pattern, or a colour
        /// from the birth table that completes no line with the cells already filled.
        /// </summary>
        private void FillEmptyCells()
        {
            var tables = GameSingletonBase<LevelController>.Inst.Level.BirthPatternGroupTables;
            var chipsManager = SingletonBase<PBChipsManager>.GetInstance();
            // Cells are filled row by row from y = 0 and left to right within each row. That way
            // the two cells to the left and the two cells below are already decided, and these are
            // the only ones GetLineColors inspects.
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    var cell = _grid[x, y];
                    // Cells that already hold layer chips are left alone, and so are cells that
                    // chips cannot fall into.
                    if (cell == null || cell.HasDefaultLayerChips || !cell.IsEnableFalling)
                    {
                        continue;
                    }
                    uint chipId = cell.Data.init_chip_id;
                    uint grade = 0;
                    var exclude = GetLineColors(cell);
                    // A fixed init_chip_id is used exactly as given, without the exclude list, so
                    // it may complete a line. Only the pattern and table picks avoid the line
                    // colours.
                    bool found = chipId != 0;
                    if (!found && cell.Data.init_point != null)
                    {
                        // The cell's own init pattern is tried before the level's general birth
                        // table. Both are given the colours to avoid.
                        found = tables.GetChipId(new List<PBBirthPattern> { cell.Data.init_point }, out chipId, out grade, exclude);
                    }
                    if (!found)
                    {
                        found = tables.GetChipId(out chipId, out grade, exclude);
                    }
                    // When neither source gives a chip, or its data is missing, the cell simply
                    // stays empty.
                    var data = found ? chipsManager.GetChipData(chipId) : null;
                    if (data != null)
                    {
                        var chip = ChipFactory.New(data, (int)grade);
                        cell.AddChip(chip);
                        chip.Setup();
                    }
                }
            }
        }

        /// <summary>
        /// Colour chip ids that would make three in a line with the two cells left or below.
        /// </summary>
        private List<uint> GetLineColors(Cell cell)
        {
            var result = new List<uint>();
            // The two pairs checked are the two cells to the left and the two cells below.
            // Example: if both left neighbours hold the same red chip, red's id is excluded; if
            // the pair below is also red, the id is still listed only once.
            Position[][] lines = { new[] { cell.Pos.Left, cell.Pos.Left.Left }, new[] { cell.Pos.Down, cell.Pos.Down.Down } };
            for (int i = 0; i < lines.Length; i++)
            {
                // These lookups ignore the camera, so cells outside the active area also count
                // when lines are avoided.
                var c1 = GetCell(lines[i][0], false);
                var c2 = GetCell(lines[i][1], false);
                if (Cell.IsMatch(c1, c2) && !result.Contains(c1.FirstMatchChip.ChipId))
                {
                    result.Add(c1.FirstMatchChip.ChipId);
                }
            }
            return result;
        }

        public void Start()
        {
            for (int i = 0; i < Cells.Length; i++)
            {
                // Each cell begins as Filled when it holds layer chips and as Wait when it does
                // not.
                Cells[i].EnterState(Cells[i].HasDefaultLayerChips ? eCellState.Filled : eCellState.Wait);
            }
        }

        #endregion

        #region State of the board

        /// <summary>
        /// The board stays locked for as long as any lock entry remains, regardless of which cell
        /// took it.
        /// </summary>
        public bool LockFalling { get { return _lockFallingBy.Count > 0; } }

        public void LockFallingBy(Cell cell)
        {
            // Locks are kept as a list, not a set. Locking twice by the same cell needs two
            // unlocks, because each Remove takes out only one entry.
            _lockFallingBy.Add(cell);
        }

        public void UnLockFallingBy(Cell cell)
        {
            _lockFallingBy.Remove(cell);
        }

        /// <summary>
        /// This is the check for whether the board is still. It returns false on the first thing
        /// that is not stable, testing the falling lock first, then every cell (camera area or
        /// not), then the registered extra checks.
        /// </summary>
        public bool IsChessboardStable()
        {
            if (LockFalling)
            {
                return false;
            }
            for (int i = 0; i < Cells.Length; i++)
            {
                if (!Cells[i].IsStable)
                {
                    return false;
                }
            }
            for (int i = 0; i < CheckStables.Count; i++)
            {
                if (!CheckStables[i].IsStable())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True once the opening fill is over: after the first stable board or the first move.
        /// </summary>
        public bool IsInitializeFalling()
        {
            // The board's stability is only checked until the opening fill ends. After that the
            // method returns true immediately, with no further checks.
            if (!_isInitializeFalling && IsChessboardStable())
            {
                InitializeCellFalling();
            }
            return _isInitializeFalling;
        }

        public void InitializeCellFalling()
        {
            // This runs at most once per board. A second call cannot tell the birth tables again
            // that the fill is complete.
            if (_isInitializeFalling)
            {
                return;
            }
            _isInitializeFalling = true;
            GameSingletonBase<LevelController>.Inst.Level.BirthPatternGroupTables.InitializeComplete();
        }

        public bool HasBonusInChessBoard()
        {
            // Checks every cell, including those outside the camera, and stops at the first one
            // holding a bonus chip.
            for (int i = 0; i < Cells.Length; i++)
            {
                if (Cells[i].GetChipBonusType() != EBonusType.Bonus_None)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A bonus the player can set off by tapping it.
        /// </summary>
        public bool CheckHasTriggerBonus()
        {
            for (int i = 0; i < Cells.Length; i++)
            {
                // Unlike HasBonusInChessBoard, this counts only bonuses inside the active area
                // whose cell holds chips that can be swapped.
                if (Cells[i].GetChipBonusType() != EBonusType.Bonus_None && Cells[i].HasSwapChips && GetCell(Cells[i].Pos) != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A swap of two neighbours that makes a match, by the SwapMatchHelper shapes.
        /// </summary>
        public bool CheckHasSwapMatch()
        {
            return FindSwapMatch() != null;
        }

        /// <summary>
        /// Scans the active area column by column, x first then y. For each cell it tries Right,
        /// Up, Left and Down, and returns the first pair as {source, target}, or null if none
        /// exists.
        /// </summary>
        private Position[] FindSwapMatch()
        {
            Func<Cell, Position, bool> matchFunc = (fromCell, pos) => Cell.IsMatch(fromCell, GetCell(pos));
            for (int x = MinPos.X; x <= MaxPos.X; x++)
            {
                for (int y = MinPos.Y; y <= MaxPos.Y; y++)
                {
                    var pos = new Position(x, y);
                    var cell = GetCell(pos);
                    if (cell == null)
                    {
                        continue;
                    }
                    var targets = new[] { pos.Right, pos.Up, pos.Left, pos.Down };
                    for (int i = 0; i < targets.Length; i++)
                    {
                        var target = GetCell(targets[i]);
                        // The predicate skips pos because after the swap the source cell holds the
                        // target's chip, not the moved one. Cells split by a wall are never tried
                        // as a pair.
                        if (target != null && !Cell.IsPreStraightCellBlockByWall(cell, target) &&
                            SwapMatchHelper.CheckHasSwapMatch(cell, pos, target, targets[i], (fromCell, p) => p != pos && matchFunc(fromCell, p)))
                        {
                            return new[] { pos, targets[i] };
                        }
                    }
                }
            }
            return null;
        }

        #endregion

        #region Matching

        /// <summary>
        /// All lines and shapes on the board among cells that may match now. Cells go to the shape
        /// earliest in SwapMatchHelper.SwapMatchConfigs that fits around some cell; the bonus is
        /// made at that cell. True when any was found.
        /// </summary>
        public bool GetGlobalMatchList(out List<MatchResult> result)
        {
            // Passing null means no position has to be included, so every match on the board is
            // returned and each bonus is made at its anchor cell.
            result = FindMatches(null);
            return result.Count > 0;
        }

        /// <summary>
        /// With mustContain set, only shapes that touch one of those positions are kept, and the
        /// bonus is made at the first of them found in the shape. Both CheckSwapResult and the
        /// global search go through this method.
        /// </summary>
        private List<MatchResult> FindMatches(ICollection<Position> mustContain)
        {
            var result = new List<MatchResult>();
            Func<Cell, Position, bool> matchFunc = (fromCell, pos) =>
            {
                var cell = GetCell(pos);
                // A cell only joins a shape if it is inside the camera area, is ready to match,
                // and matches the anchor's chip.
                return cell != null && cell.IsPreparedMatch && Cell.IsMatch(fromCell, cell);
            };

            // Every cell with the first shape that fits around it, best shapes first.
            var anchors = new List<KeyValuePair<int, Cell>>();
            for (int i = 0; i < Cells.Length; i++)
            {
                var cell = Cells[i];
                // Only a cell whose top matching chip is a colour chip can anchor a shape. Other
                // chips can still join a shape when matchFunc accepts them.
                if (GetCell(cell.Pos) == null || !cell.IsPreparedMatch || !IsColorMatchCell(cell))
                {
                    continue;
                }
                int index = FindShape(cell, matchFunc);
                if (index >= 0)
                {
                    anchors.Add(new KeyValuePair<int, Cell>(index, cell));
                }
            }
            var comparer = new PositionComparer();
            // Anchors are sorted by shape index first, so every earlier and better shape claims
            // its cells before any later shape is looked at. Ties are broken by PositionComparer,
            // which keeps the outcome the same from run to run.
            anchors.Sort((a, b) => a.Key != b.Key ? a.Key.CompareTo(b.Key) : comparer.Compare(a.Value.Pos, b.Value.Pos));

            var used = new HashSet<Position>();
            for (int i = 0; i < anchors.Count; i++)
            {
                var anchor = anchors[i].Value;
                var config = SwapMatchHelper.SwapMatchConfigs[anchors[i].Key];
                var poss = GetShapeCells(anchor, config, matchFunc);
                // A shape that overlaps a claimed cell is dropped whole. Example: in a line of
                // five, only the middle cell fits a shape with two cells on each side. The other
                // cells of the line may fit smaller shapes, but those overlap the five and are
                // skipped.
                if (poss.Exists(p => used.Contains(p)))
                {
                    continue;
                }
                if (mustContain != null && !poss.Exists(p => mustContain.Contains(p)))
                {
                    continue;
                }
                poss.ForEach(p => used.Add(p));
                // Example: after a swap of pos1 and pos2 where only pos2 lies in the shape, the
                // bonus is made at pos2 rather than at the anchor.
                var generatePos = anchor.Pos;
                if (mustContain != null)
                {
                    foreach (var p in mustContain)
                    {
                        if (poss.Contains(p))
                        {
                            generatePos = p;
                            break;
                        }
                    }
                }
                result.Add(new MatchResult { BonusType = config.BonusType, CellPoss = poss.ToArray(), GenerateBonusPos = generatePos });
            }
            return result;
        }

        private static bool IsColorMatchCell(Cell cell)
        {
            var chip = cell.FirstMatchChip;
            return chip != null && chip.ChipType == EChipType.CT_Color;
        }

        /// <summary>
        /// Counts the matching cells on each of the four arms once. It then returns the index of
        /// the first config whose arm minimums and required corners all hold, or -1. Example: a
        /// config that needs two on the left and two on the right fits a cell with counts of 2 and
        /// 3.
        /// </summary>
        private static int FindShape(Cell cell, Func<Cell, Position, bool> matchFunc)
        {
            var pos = cell.Pos;
            int left = SwapMatchHelper.GetLeftMatchCount(cell, pos, pos, matchFunc);
            int right = SwapMatchHelper.GetRightMatchCount(cell, pos, pos, matchFunc);
            int up = SwapMatchHelper.GetUpMatchCount(cell, pos, pos, matchFunc);
            int down = SwapMatchHelper.GetDownMatchCount(cell, pos, pos, matchFunc);
            var configs = SwapMatchHelper.SwapMatchConfigs;
            for (int i = 0; i < configs.Count; i++)
            {
                var config = configs[i];
                if (left >= config.LeftMatchCount && right >= config.RightMatchCount && up >= config.TopMatchCount && down >= config.BottomMatchCount &&
                    (!config.HasLeftTop || SwapMatchHelper.HasLeftUpMatch(cell, pos, pos, matchFunc)) &&
                    (!config.HasRightTop || SwapMatchHelper.HasRightUpMatch(cell, pos, pos, matchFunc)) &&
                    (!config.HasLeftBottom || SwapMatchHelper.HasLeftDownMatch(cell, pos, pos, matchFunc)) &&
                    (!config.HasRightBottom || SwapMatchHelper.HasRightDownMatch(cell, pos, pos, matchFunc)))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The cells of a shape around cell; an arm of two carries on over further matching cells,
        /// so a line of six is cleared whole.
        /// </summary>
        private static List<Position> GetShapeCells(Cell cell, SwapMatchConfig config, Func<Cell, Position, bool> matchFunc)
        {
            // The anchor comes first, then the four arms, then the corners the config asks for.
            // The corners are added without being tested again, since FindShape already checked
            // them.
            var pos = cell.Pos;
            var result = new List<Position> { pos };
            AddArm(result, cell, pos, -1, 0, config.LeftMatchCount, matchFunc);
            AddArm(result, cell, pos, 1, 0, config.RightMatchCount, matchFunc);
            AddArm(result, cell, pos, 0, 1, config.TopMatchCount, matchFunc);
            AddArm(result, cell, pos, 0, -1, config.BottomMatchCount, matchFunc);
            if (config.HasLeftTop) result.Add(pos.UpLeft);
            if (config.HasRightTop) result.Add(pos.UpRight);
            if (config.HasLeftBottom) result.Add(pos.DownLeft);
            if (config.HasRightBottom) result.Add(pos.DownRight);
            return result;
        }

        private static void AddArm(List<Position> result, Cell cell, Position pos, int dx, int dy, int count, Func<Cell, Position, bool> matchFunc)
        {
            // The loop runs while i <= count and, for arms of two or more, carries on while the
            // next cell still matches. Example: count 2 with matches at distances 1 to 4 adds four
            // cells. An arm of 1 stops after one cell, and an arm of 0 adds none.
            for (int i = 1; i <= count || count >= 2 && matchFunc(cell, new Position(pos.X + dx * i, pos.Y + dy * i)); i++)
            {
                result.Add(new Position(pos.X + dx * i, pos.Y + dy * i));
            }
        }

        /// <summary>
        /// Clears matches: a plain line is matched away and hits the obstacles beside it; a shape
        /// with a bonus gathers into its bonus cell, which makes the bonus (CellStateSpawnBonus).
        /// </summary>
        public void ExecuteMatchResultList(List<MatchResult> matchResultList)
        {
            // Order = i hands each match's index to the cells it destroys and to the bonus it
            // spawns.
            var levelGoal = GameSingletonBase<LevelController>.Inst.Level.LevelGoal;
            for (int i = 0; i < matchResultList.Count; i++)
            {
                var matchResult = matchResultList[i];
                int score = 0;
                if (matchResult.BonusType == EBonusType.Bonus_None)
                {
                    for (int j = 0; j < matchResult.CellPoss.Length; j++)
                    {
                        // The lookup ignores the camera, so matched cells are destroyed even if
                        // the camera has moved since the match was found.
                        var cell = GetCell(matchResult.CellPoss[j], false);
                        if (cell != null)
                        {
                            score += cell.Destroy(new CellDestroyParam(eCellDestroyType.Matching) { Order = i });
                        }
                    }
                    score += DamageMatchNeighbours(matchResult.CellPoss);
                }
                else
                {
                    var bonusCell = GetCell(matchResult.GenerateBonusPos, false);
                    for (int j = 0; j < matchResult.CellPoss.Length; j++)
                    {
                        var cell = GetCell(matchResult.CellPoss[j], false);
                        if (cell != null && cell != bonusCell)
                        {
                            // The other cells of the shape are destroyed as devotions to the bonus
                            // cell and protected for CellDestroyProtectFrame frames. The bonus
                            // cell is not destroyed here; it enters SpawnBonus with every cell of
                            // the shape as a source.
                            score += cell.Destroy(new CellDestroyParam(eCellDestroyType.DevoteToSpawnBonus, Match3Config.CellDestroyProtectFrame, bonusCell) { Order = i });
                        }
                    }
                    if (bonusCell != null)
                    {
                        bonusCell.EnterState(eCellState.SpawnBonus, new CellStateSpawnBonusParam
                        {
                            BonusType = matchResult.BonusType,
                            Order = i,
                            MatchGenerateSources = matchResult.CellPoss,
                        });
                    }
                }
                int baseScore;
                // Any bonus type missing from MatchBaseScore gets a base score of 0 from
                // TryGetValue. The total is credited at GenerateBonusPos, which for a plain line
                // is the anchor cell.
                Match3Config.MatchBaseScore.TryGetValue(matchResult.BonusType, out baseScore);
                levelGoal.AddScore(matchResult.GenerateBonusPos, baseScore + score);
            }
        }

        /// <summary>
        /// One hit on each neighbour of a plain match whose top chip a match damages.
        /// </summary>
        private int DamageMatchNeighbours(Position[] poss)
        {
            int score = 0;
            // The set starts with the matched cells, so they are never hit as neighbours. A
            // neighbour that touches several matched cells is hit only once.
            var done = new HashSet<Position>(poss);
            for (int i = 0; i < poss.Length; i++)
            {
                var from = GetCell(poss[i], false);
                var neighbors = poss[i].Neighbors;
                for (int j = 0; j < neighbors.Length; j++)
                {
                    var cell = GetCell(neighbors[j]);
                    // Neighbours outside the camera area, and those split from the matched cell by
                    // a wall, take no hit.
                    if (cell == null || done.Contains(neighbors[j]) || from == null || Cell.IsPreStraightCellBlockByWall(from, cell))
                    {
                        continue;
                    }
                    var chip = cell.FirstDestroyableChip;
                    // Only the top destroyable chip is checked. Colour chips and bonus chips are
                    // never hit by an adjacent match, only by being in one.
                    if (chip != null && chip.CouldDestroyByMatch && chip.ChipType != EChipType.CT_Color && chip.ChipType != EChipType.CT_Bonus)
                    {
                        done.Add(neighbors[j]);
                        score += cell.Destroy(new CellDestroyParam(eCellDestroyType.MatchingCascade));
                    }
                }
            }
            return score;
        }

        public void ResetSequenceMatchTimes()
        {
        }

        #endregion

        #region Swap

        /// <summary>
        /// Whether swapping the chips at pos1 and pos2 does something: makes matches or sets off
        /// bonuses (swapType). Neighbours split by a wall are refused as blocked.
        /// </summary>
        public bool CheckSwapResult(Position pos1, Position pos2, out List<MatchResult> matchResultList, out eSwapType swapType, out bool swapBlocked)
        {
            // Every output is set before the first return, so callers can read them on any path.
            matchResultList = new List<MatchResult>();
            swapType = eSwapType.Normal_Normal;
            swapBlocked = false;
            var cell1 = GetCell(pos1);
            var cell2 = GetCell(pos2);
            // Missing cells and cells that are not direct neighbours return false without being
            // marked as blocked. Only the chip rules and walls below set swapBlocked.
            if (cell1 == null || cell2 == null || Distance.Between(pos1, pos2) != 1)
            {
                return false;
            }
            if (!cell1.CouldBeSwapSource || !cell2.CouldBeSwapTarget)
            {
                swapBlocked = true;
                return false;
            }
            if (Cell.IsPreStraightCellBlockByWall(cell1, cell2))
            {
                swapBlocked = true;
                return false;
            }

            swapType = GetSwapType(cell1.GetChipBonusType(), cell2.GetChipBonusType(), cell2.HasSwapChips);
            // Matches are only tested for a plain swap and for a rainbow with a plain chip. The
            // chips are exchanged, searched with both positions required, and exchanged back, so
            // the board is the same when the method returns.
            if (swapType == eSwapType.Normal_Normal || swapType == eSwapType.Rainbow_Normal)
            {
                ExchangeChips(cell1, cell2);
                matchResultList = FindMatches(new[] { pos1, pos2 });
                ExchangeChips(cell1, cell2);
            }
            // Any bonus swap type other than Normal_Normal counts as a valid swap even when no
            // match forms. A bonus moved into an empty cell is typed Normal_Normal, so it still
            // needs a match.
            return matchResultList.Count > 0 || swapType != eSwapType.Normal_Normal;
        }

        private static eSwapType GetSwapType(EBonusType bonus1, EBonusType bonus2, bool hasChip2)
        {
            if (bonus1 == EBonusType.Bonus_None && bonus2 == EBonusType.Bonus_None)
            {
                return eSwapType.Normal_Normal;
            }
            if (bonus1 == EBonusType.Bonus_None || bonus2 == EBonusType.Bonus_None)
            {
                var bonus = bonus1 == EBonusType.Bonus_None ? bonus2 : bonus1;
                // hasChip2 only matters when the moving chip is the bonus. A plain chip swapped
                // onto a bonus always triggers the bonus.
                if (bonus1 == EBonusType.Bonus_None ? false : !hasChip2)
                {
                    // A bonus moved into an empty cell just moves.
                    return eSwapType.Normal_Normal;
                }
                // Which cell holds the bonus decides between X_Normal and Normal_X. A rainbow
                // gives Rainbow_Normal from either side.
                bool first = bonus1 != EBonusType.Bonus_None;
                switch (bonus)
                {
                    case EBonusType.Bonus_Rainbow: return eSwapType.Rainbow_Normal;
                    case EBonusType.Bonus_Bomb: return first ? eSwapType.Bomb_Normal : eSwapType.Normal_Bomb;
                    case EBonusType.Bonus_HRocket: return first ? eSwapType.HRocket_Normal : eSwapType.Normal_HRocket;
                    case EBonusType.Bonus_VRocket: return first ? eSwapType.VRocket_Normal : eSwapType.Normal_VRocket;
                    // Any other bonus kind is treated as a kite.
                    default: return first ? eSwapType.Kite_Normal : eSwapType.Normal_Kite;
                }
            }
            // Pairs are listed once, in the order Rainbow, Bomb, HRocket, VRocket, Kite.
            int a = BonusOrder(bonus1), b = BonusOrder(bonus2);
            int low = Math.Min(a, b), high = Math.Max(a, b);
            switch (low)
            {
                // This relies on the eSwapType values following each other in the listed order
                // from each pair's start. Example: a bomb (1) with a vertical rocket (3) gives low
                // 1 and high 3, which is Bomb_Bomb + 2, or Bomb_VRocket. The result is the same
                // whichever chip moved.
                case 0: return (eSwapType)((int)eSwapType.Rainbow_Rainbow + high);
                case 1: return (eSwapType)((int)eSwapType.Bomb_Bomb + high - 1);
                case 2: return (eSwapType)((int)eSwapType.HRocket_HRocket + high - 2);
                case 3: return high == 3 ? eSwapType.VRocket_VRocket : eSwapType.VRocket_Kite;
                default: return eSwapType.Kite_Kite;
            }
        }

        private static int BonusOrder(EBonusType bonus)
        {
            switch (bonus)
            {
                case EBonusType.Bonus_Rainbow: return 0;
                case EBonusType.Bonus_Bomb: return 1;
                case EBonusType.Bonus_HRocket: return 2;
                case EBonusType.Bonus_VRocket: return 3;
                // Any kind not named here ranks last, together with kites.
                default: return 4;
            }
        }

        /// <summary>
        /// Moves the swappable chips of two cells into each other.
        /// </summary>
        private static void ExchangeChips(Cell cell1, Cell cell2)
        {
            // Both chip lists are read before any chip is removed, and both cells are emptied
            // before any chip is added. That way neither cell ever holds both sets, and calling
            // the method twice restores the original chips.
            var chips1 = cell1.CouldSwapChips;
            var chips2 = cell2.CouldSwapChips;
            for (int i = 0; i < chips1.Length; i++) cell1.RemoveChip(chips1[i]);
            for (int i = 0; i < chips2.Length; i++) cell2.RemoveChip(chips2[i]);
            for (int i = 0; i < chips1.Length; i++) cell2.AddChip(chips1[i]);
            for (int i = 0; i < chips2.Length; i++) cell1.AddChip(chips2[i]);
        }

        /// <summary>
        /// Plays a swap: a successful one exchanges the chips at once and calls onSwapEnd when
        /// the animation is over; a failed one leaves them and only swings them there and back.
        /// Both cells stay in the Swap state for the animation.
        /// </summary>
        public void PlaySwapAnim(Position pos1, Position pos2, bool isSuccess, Action onSwapEnd, bool isSwapBlocked, bool isForceSwap)
        {
            // If either cell is missing or outside the camera, nothing is played and onSwapEnd is
            // never called.
            var cell1 = GetCell(pos1);
            var cell2 = GetCell(pos2);
            if (cell1 == null || cell2 == null)
            {
                return;
            }
            // A forced swap and a normal successful swap each use their own duration, and a failed
            // swap uses the fail duration.
            int animFrame = isSuccess ? (isForceSwap ? Match3Config.ForceSwapFrame : Match3Config.SuccessSwapFrame) : Match3Config.FailSwapFrame;
            var frameSchedule = GameSingletonBase<FrameSchedule>.Inst;
            // Each cell locks falling on the other, so neither one takes falling chips in the
            // middle of the swap. The delayed action removes both locks.
            cell1.LockFallingBy(cell2);
            cell2.LockFallingBy(cell1);
            cell1.EnterState(eCellState.Swap, new CellStateSwapParam());
            cell2.EnterState(eCellState.Swap, new CellStateSwapParam());
            if (isSuccess)
            {
                // On success the logical chips move right away and the display catches up through
                // the swap event. On failure only the event is raised.
                ExchangeChips(cell1, cell2);
            }
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipSwap(cell1, cell2, isSuccess, frameSchedule.FrameCount, animFrame, isSwapBlocked, isForceSwap);
            frameSchedule.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                cell1.UnLockFallingBy(cell2);
                cell2.UnLockFallingBy(cell1);
                // After the animation each cell is reset by what it now holds. Example: a bonus
                // moved into an empty cell leaves the source cell empty, so that cell returns to
                // Wait.
                cell1.EnterState(cell1.HasDefaultLayerChips ? eCellState.Filled : eCellState.Wait);
                cell2.EnterState(cell2.HasDefaultLayerChips ? eCellState.Filled : eCellState.Wait);
                if (onSwapEnd != null)
                {
                    onSwapEnd();
                }
            }, animFrame);
        }

        #endregion

        #region Bonus

        /// <summary>
        /// Sets off the bonus at pos by itself (a double tap, or a bonus made in settlement).
        /// </summary>
        public void TriggerBonus(Position pos)
        {
            // Nothing happens when no cell exists at pos or the cell is outside the camera area.
            var cell = GetCell(pos);
            if (cell != null)
            {
                cell.TriggerBonus(new BonusTriggerParam());
            }
        }

        /// <summary>
        /// Sets off a swap that involves bonuses. Two rockets fire through BonusRocketRocket; other
        /// pairs fire the bonus of the moved chip as the combination gives (two bombs: the big
        /// bomb; bomb and rocket: three rows and three columns; rainbow and bonus: every chip of
        /// the rainbow's colour fires as that bonus; two rainbows: the whole board).
        /// </summary>
        public void TriggerBonus(eSwapType swapType, Position pos1, Position pos2, EBonusType bonusType)
        {
            var cell1 = GetCell(pos1);
            var cell2 = GetCell(pos2);
            if (cell1 == null || cell2 == null)
            {
                return;
            }
            var bonus1 = cell1.GetChipBonusType();
            var bonus2 = cell2.GetChipBonusType();
            // The trigger list starts with cell2 marked as a swap. Each fire below gets its own
            // clone, so the branches do not share the list they grow.
            var list = new BonusTriggerList().Add(cell2, eBonusTriggerType.Swap);
            switch (swapType)
            {
                case eSwapType.HRocket_HRocket:
                case eSwapType.HRocket_VRocket:
                case eSwapType.VRocket_VRocket:
                    new BonusRocketRocket().Combine(cell1, cell2);
                    break;
                case eSwapType.Bomb_Bomb:
                    // The moved bomb is destroyed as a trigger, and only the bomb at pos2
                    // explodes, with the big radius.
                    cell1.Destroy(new CellDestroyParam(eCellDestroyType.TriggerBonus), true);
                    cell2.TriggerBonus(new BonusTriggerParam { IsBombBigExplode = true }, list);
                    break;
                case eSwapType.Bomb_HRocket:
                case eSwapType.Bomb_VRocket:
                    cell1.Destroy(new CellDestroyParam(eCellDestroyType.TriggerBonus), true);
                    cell2.Destroy(new CellDestroyParam(eCellDestroyType.TriggerBonus), true);
                    SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusBombRocketFire(cell2);
                    // For d from -1 to 1, each row at pos2.Y + d fires a horizontal rocket and
                    // each column at pos2.X + d fires a vertical one: three rows and three columns
                    // centred on pos2. When pos2 is on an edge, the missing row or column is
                    // skipped.
                    for (int d = -1; d <= 1; d++)
                    {
                        var row = GetCell(new Position(pos2.X, pos2.Y + d));
                        var column = GetCell(new Position(pos2.X + d, pos2.Y));
                        var param = new BonusTriggerParam { RocketIncludeSelf = true };
                        if (row != null) row.TriggerHRocketEffect(param, list.Clone());
                        if (column != null) column.TriggerVRocketEffect(param, list.Clone());
                    }
                    break;
                case eSwapType.Rainbow_Rainbow:
                {
                    var chip1 = cell1.GetChipByType(EChipType.CT_Bonus);
                    var chip2 = cell2.GetChipByType(EChipType.CT_Bonus);
                    SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRainbowRainbowFire(cell1, chip1, cell2, chip2);
                    cell1.Destroy(new CellDestroyParam(eCellDestroyType.TriggerBonus), true);
                    cell2.Destroy(new CellDestroyParam(eCellDestroyType.TriggerBonus), true);
                    // Every other cell in the active area is destroyed, with cell2 as the source
                    // and a protect period. The events raised before and after let the display
                    // frame this sweep.
                    for (int i = 0; i < Cells.Length; i++)
                    {
                        if (Cells[i] != cell1 && Cells[i] != cell2 && GetCell(Cells[i].Pos) != null)
                        {
                            Cells[i].Destroy(new CellDestroyParam(eCellDestroyType.DestroyByRainbowRainbow, Match3Config.CellDestroyProtectFrame, cell2));
                        }
                    }
                    SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRainbowRainbowFireEnd(cell1, chip1, cell2, chip2);
                    break;
                }
                case eSwapType.Rainbow_Bomb:
                case eSwapType.Rainbow_HRocket:
                case eSwapType.Rainbow_VRocket:
                case eSwapType.Rainbow_Kite:
                case eSwapType.Rainbow_Normal:
                    // The rainbow cell is chosen by checking cell1. If cell1 is not a rainbow,
                    // cell2 must be, so the partner is the other cell.
                    TriggerRainbowWith(bonus1 == EBonusType.Bonus_Rainbow ? cell1 : cell2, bonus1 == EBonusType.Bonus_Rainbow ? cell2 : cell1, list);
                    break;
                case eSwapType.Bonus_DoubleClick:
                    // The double tap uses the same cell for both positions, so only cell1 fires.
                    cell1.TriggerBonus(new BonusTriggerParam(), list);
                    break;
                default:
                    // One bonus and a plain chip, or a kite paired with a bomb or rocket: each fires.
                    if (bonus2 != EBonusType.Bonus_None) cell2.TriggerBonus(new BonusTriggerParam(), list.Clone());
                    if (bonus1 != EBonusType.Bonus_None) cell1.TriggerBonus(new BonusTriggerParam(), list.Clone());
                    break;
            }
        }

        /// <summary>
        /// A rainbow swapped with another chip takes that chip's colour (a plain chip) or fires
        /// the partner bonus from every cell of the most frequent colour.
        /// </summary>
        private void TriggerRainbowWith(Cell rainbowCell, Cell otherCell, BonusTriggerList list)
        {
            // Picking the colour: a plain partner gives its own top chip id. A bonus partner
            // leaves the choice to the rainbow's own selection, and if that gives nothing, chipId
            // stays 0.
            var otherBonus = otherCell.GetChipBonusType();
            uint chipId = 0;
            var colorChip = otherCell.FirstMatchChip;
            if (otherBonus == EBonusType.Bonus_None && colorChip != null)
            {
                chipId = colorChip.ChipId;
            }
            else if (!rainbowCell.GetRainbowSelectChipId(out chipId))
            {
                chipId = 0;
            }
            var targets = new List<Cell>();
            for (int i = 0; i < Cells.Length; i++)
            {
                var chip = Cells[i].FirstMatchChip;
                // The rainbow cell itself, cells outside the camera, and cells flagged to block
                // rainbow selection are never targeted. A plain partner of the chosen colour is
                // one of the targets.
                if (Cells[i] != rainbowCell && chip != null && chip.ChipId == chipId && GetCell(Cells[i].Pos) != null && !Cells[i].HasFlag(eCellFlag.BlockRainbowSelect))
                {
                    targets.Add(Cells[i]);
                }
            }
            var bonusLogic = SingletonDestroyOnLoad<BonusLogicDelegate>.Inst;
            if (otherBonus == EBonusType.Bonus_None)
            {
                bonusLogic.RaiseBonusRainbowFire(rainbowCell, targets.ToArray());
            }
            else
            {
                bonusLogic.RaiseBonusRainbowFireWithBonus(rainbowCell, otherCell);
            }
            // The rainbow, and a bonus partner, are destroyed before the targets. This way they do
            // not fire again as part of the sweep.
            rainbowCell.Destroy(new CellDestroyParam(eCellDestroyType.TriggerBonus), true);
            if (otherBonus != EBonusType.Bonus_None)
            {
                otherCell.Destroy(new CellDestroyParam(eCellDestroyType.TriggerBonus), true);
            }
            var destroyType = otherBonus == EBonusType.Bonus_None ? eCellDestroyType.DestroyByRainbow : eCellDestroyType.DestroyByRainbowBonus;
            for (int i = 0; i < targets.Count; i++)
            {
                targets[i].Destroy(new CellDestroyParam(destroyType, Match3Config.CellDestroyProtectFrame, rainbowCell), true);
                if (otherBonus != EBonusType.Bonus_None)
                {
                    // Rocket partners alternate by target index. Example: targets 0, 1 and 2 fire
                    // a horizontal, a vertical and then a horizontal rocket. Every other bonus
                    // fires as its own type on each target.
                    var bonusType = otherBonus == EBonusType.Bonus_HRocket || otherBonus == EBonusType.Bonus_VRocket
                        ? (i % 2 == 0 ? EBonusType.Bonus_HRocket : EBonusType.Bonus_VRocket) : otherBonus;
                    targets[i].FireBonus(bonusType, new BonusTriggerParam(), list.Clone());
                }
            }
        }

        #endregion

        #region Reshuffle

        /// <summary>
        /// Deals the movable chips anew through ReshuffleHelper so that no line stands and a move
        /// exists; the board is held still for the animation and onEnd is called after it.
        /// False when no such deal exists.
        /// </summary>
        public bool Reshuffle(Action onEnd)
        {
            Cell[,] reshuffleCells;
            // ReshuffleHelper fills reshuffleCells[x, y] with the cell whose chips should move to
            // (x, y). When it returns false, the board is left untouched.
            if (!ReshuffleHelper.Reshuffle(this, out reshuffleCells))
            {
                return false;
            }
            var moves = new List<ReshuffleChips>();
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    var from = reshuffleCells[x, y];
                    // Only chips that change place are recorded. Each record reads the source
                    // cell's reshuffle chips before any chip moves.
                    if (from != null && from.Pos != new Position(x, y))
                    {
                        moves.Add(new ReshuffleChips { Chips = from.ReshulffleChips, FromPos = from.Pos, ToPos = new Position(x, y) });
                    }
                }
            }
            // Every source cell is emptied before any chips are placed. This way a cell that both
            // gives and receives chips never holds two sets at once.
            for (int i = 0; i < moves.Count; i++)
            {
                var from = GetCell(moves[i].FromPos, false);
                for (int j = 0; j < moves[i].Chips.Length; j++)
                {
                    from.RemoveChip(moves[i].Chips[j]);
                }
            }
            for (int i = 0; i < moves.Count; i++)
            {
                var to = GetCell(moves[i].ToPos, false);
                for (int j = 0; j < moves[i].Chips.Length; j++)
                {
                    to.AddChip(moves[i].Chips[j]);
                }
            }
            var frameSchedule = GameSingletonBase<FrameSchedule>.Inst;
            // The first cell stands in as the holder of the falling lock for the whole board, for
            // ReshuffleFrame frames.
            var holder = Cells.Length > 0 ? Cells[0] : null;
            LockFallingBy(holder);
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseReshuffle(moves, frameSchedule.FrameCount, Match3Config.ReshuffleFrame);
            frameSchedule.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                UnLockFallingBy(holder);
                if (onEnd != null)
                {
                    onEnd();
                }
            }, Match3Config.ReshuffleFrame);
            // This returns before the animation finishes. onEnd is only called once the delayed
            // unlock runs.
            return true;
        }

        #endregion
    }
}
