/*
 * One square of the board. Its chips sit in a linked list, top layer first, so the first chip that
 * may be destroyed is the one a hit reaches; walls are kept apart on the four sides. A cell runs
 * its own falling state machine (the CellState* objects, one per eCellState): it fills from the
 * cells gravity links to it, holds its chips once filled, and waits or pauses when nothing can
 * reach it. Locks are counted per source cell, so a match, a bonus or a booster can each hold a
 * cell and release only what it took. Bonus chips are fired from here: rockets along a line,
 * bombs over an area, the rainbow over one colour and the kite onto a target picked by KiteTargets.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public partial class Cell : PBDataHandler<PBCell>, ICell
    {
        /// <summary>
        /// Chips of the cell in layer order, first node on top; each chip keeps its own node
        /// (chip.Node), so RemoveChip can unlink it directly and can tell whether the chip belongs
        /// to this list.
        /// </summary>
        private readonly LinkedList<ICellChip> _chips = new LinkedList<ICellChip>();
        /// <summary>
        /// One state object per eCellState, indexed by the enum value; the constructor fills ten
        /// slots, and a state with no slot (such as None) yields a null action, so EnterState then
        /// skips OnExit and OnEnter.
        /// </summary>
        private readonly ICellStateAction[] _states = new ICellStateAction[(int)eCellState.COUNT];
        private ICellStateAction _currentState;
        /// <summary>
        /// Bit set of eCellFlag values; the wall bits set by SetWall and cleared by OnWallDestroyed
        /// share it with the block flags.
        /// </summary>
        private int _flags;

        // Who holds each lock: a cell locks once however often it asks (the hammer locks its cell when chosen
        // and again when it strikes, and frees it once).
        private readonly HashSet<ICell> _lockFallingBy = new HashSet<ICell>();
        /// <summary>
        /// Swap and match locks keep the same once-per-source rule as the falling lock; Lock and
        /// UnLock change all three sets together.
        /// </summary>
        private readonly HashSet<ICell> _lockSwapBy = new HashSet<ICell>();
        private readonly HashSet<ICell> _lockMatchBy = new HashSet<ICell>();

        /// <summary>
        /// Each block list mirrors one flag: AddBlock sets the flag with the first chip, and
        /// RemoveBlock clears it only when the last chip leaves, so two blocking chips keep the
        /// flag until both are gone.
        /// </summary>
        private readonly List<ICellChip> _blockMatchChips = new List<ICellChip>();
        private readonly List<ICellChip> _blockSwapChips = new List<ICellChip>();
        private readonly List<ICellChip> _blockMoveChips = new List<ICellChip>();
        private readonly List<ICellChip> _blockRainbowSelectChips = new List<ICellChip>();
        private readonly List<ICellChip> _blockDestroyChips = new List<ICellChip>();
        /// <summary>
        /// Chips that count as filling the cell while not on the colour layer; any entry here makes
        /// HasDefaultLayerChips true.
        /// </summary>
        private readonly List<ICellChip> _occupiedChips = new List<ICellChip>();

        public Cell(ChessBoard chessBoard, PBCell data, Position pos) : base(data)
        {
            // The board doubles as the container that GetCell and Cells are read from by the wall
            // checks and the rainbow count.
            Container = chessBoard;
            Pos = pos;
            // A cell with no gravity side in its data falls toward the bottom.
            Gravity = data.gravity_side == ESide.Side_None ? ESide.Side_Bottom : data.gravity_side;
            // State and PreState start as None with no current action, so the first EnterState has
            // nothing to exit.
            State = eCellState.None;
            PreState = eCellState.None;
            FallingProcess = new CellFallingProcess();
            PreCells = new List<ICell>();
            PreDiagonalCells = new List<ICell>();

            _states[(int)eCellState.Wait] = new CellStateWait(this);
            _states[(int)eCellState.Pause] = new CellStatePause(this);
            _states[(int)eCellState.InFilling] = new CellStateInFilling(this);
            _states[(int)eCellState.InFillEnd] = new CellStateInFillEnd(this);
            _states[(int)eCellState.Filled] = new CellStateFilled(this);
            _states[(int)eCellState.Swap] = new CellStateSwap(this);
            _states[(int)eCellState.Lock] = new CellStateLock(this);
            _states[(int)eCellState.FixedLock] = new CellStateFixedLock(this);
            _states[(int)eCellState.SpawnBonus] = new CellStateSpawnBonus(this);
            _states[(int)eCellState.DestroyProtect] = new CellStateDestroyProtect(this);
        }

        #region Board links

        public ICellContainer Container { get; private set; }

        public Position Pos { get; private set; }

        public BirthPoint BirthPoint { get; set; }

        public Portal Portal { get; set; }

        public Collector Collector { get; set; }

        public ESide Gravity { get; private set; }

        public List<ICell> PreCells { get; private set; }

        public List<ICell> PreDiagonalCells { get; private set; }

        public ICell NextStraightPortalCell { get; set; }

        public ICell NextStraightCell { get; set; }

        public ICell PreStraightPortalCell { get; set; }

        public ICell PreStraightCell { get; set; }

        public ICell NextLeftCell { get; set; }

        public ICell NextRightCell { get; set; }

        public ChipWall WallUp { get; private set; }

        public ChipWall WallRight { get; private set; }

        public ChipWall WallDown { get; private set; }

        public ChipWall WallLeft { get; private set; }

        public bool IsBirthPoint { get { return BirthPoint != null; } }

        public bool IsDisableInput { get; set; }

        public bool IsTriggeringBonus { get; set; }

        /// <summary>
        /// Puts a wall on one side; the side's flag is 0x8000 shifted by the side index.
        /// </summary>
        public void SetWall(ChipWall wall, eWallSide side)
        {
            wall.Side = side;
            wall.Cell = this;
            switch (side)
            {
                case eWallSide.Up: WallUp = wall; break;
                case eWallSide.Right: WallRight = wall; break;
                case eWallSide.Down: WallDown = wall; break;
                case eWallSide.Left: WallLeft = wall; break;
            }
            // The wall bit is UpWall moved left by the side index, so each side gets its own bit;
            // OnWallDestroyed clears the same bit.
            _flags |= (int)eCellFlag.UpWall << (int)side;
        }

        /// <summary>
        /// Any value other than the first three sides falls through to the left wall.
        /// </summary>
        private ChipWall GetWall(eWallSide side)
        {
            switch (side)
            {
                case eWallSide.Up: return WallUp;
                case eWallSide.Right: return WallRight;
                case eWallSide.Down: return WallDown;
                default: return WallLeft;
            }
        }

        /// <summary>
        /// True when a wall stands between two neighbouring cells, on either cell's facing side.
        /// </summary>
        public static bool IsPreStraightCellBlockByWall(ICell fromCell, ICell toCell)
        {
            // ICell values that are not Cell count as open, so the method answers false for them.
            var from = fromCell as Cell;
            var to = toCell as Cell;
            if (from == null || to == null)
            {
                return false;
            }
            return IsWallBetween(from, to.Pos);
        }

        /// <summary>
        /// A diagonal step is blocked when both right-angled ways round the corner cross a wall.
        /// </summary>
        public static bool IsPreDiagonalCellBlockByWall(ICell fromCell, ICell toCell)
        {
            var from = fromCell as Cell;
            var to = toCell as Cell;
            if (from == null || to == null)
            {
                return false;
            }
            // The two corners are the cells that share one coordinate with each end; from (0,0) to
            // (1,1) they are (1,0) and (0,1).
            var corner1 = new Position(to.Pos.X, from.Pos.Y);
            var corner2 = new Position(from.Pos.X, to.Pos.Y);
            // One open way round the corner is enough to let the diagonal through.
            return IsPathBlocked(from, corner1, to) && IsPathBlocked(from, corner2, to);
        }

        private static bool IsPathBlocked(Cell from, Position corner, Cell to)
        {
            if (IsWallBetween(from, corner))
            {
                return true;
            }
            // When no cell stands at the corner, only the first leg is checked: a wall there
            // blocks, and otherwise the path counts as open.
            var cornerCell = from.Container.GetCell(corner, false);
            return cornerCell != null && IsWallBetween(cornerCell, to.Pos);
        }

        /// <summary>
        /// Positions that are not one of the four neighbours of from return false, so the call is
        /// only meaningful for adjacent cells.
        /// </summary>
        private static bool IsWallBetween(Cell from, Position toPos)
        {
            eWallSide side;
            if (toPos == from.Pos.Up) side = eWallSide.Up;
            else if (toPos == from.Pos.Right) side = eWallSide.Right;
            else if (toPos == from.Pos.Down) side = eWallSide.Down;
            else if (toPos == from.Pos.Left) side = eWallSide.Left;
            else return false;

            if (from.GetWall(side) != null)
            {
                return true;
            }
            var to = from.Container.GetCell(toPos, false);
            // The neighbour's wall is read on side (side + 2) % 4, the side two steps on; side 1
            // gives 3 and side 2 gives 0.
            return to != null && to.GetWall((eWallSide)(((int)side + 2) % 4)) != null;
        }

        /// <summary>
        /// Bit i of wallMask selects side i; a mask of 5 (binary 0101) hits sides 0 and 2 and
        /// leaves the other two walls alone.
        /// </summary>
        public void DestoryWalls(int wallMask, ICellDestroyParam param)
        {
            for (int side = 0; side < 4; side++)
            {
                var wall = GetWall((eWallSide)side);
                if (wall != null && (wallMask & (1 << side)) != 0)
                {
                    // The wall is handed this cell, and its removal comes back through
                    // OnWallDestroyed with the side index.
                    wall.Destroy(param, this);
                }
            }
        }

        /// <summary>
        /// Clears the wall's slot and its flag bit, so later wall checks and HasFlag both see the
        /// side as open.
        /// </summary>
        public void OnWallDestroyed(ICellChip chip, int side)
        {
            switch ((eWallSide)side)
            {
                case eWallSide.Up: WallUp = null; break;
                case eWallSide.Right: WallRight = null; break;
                case eWallSide.Down: WallDown = null; break;
                case eWallSide.Left: WallLeft = null; break;
            }
            _flags &= ~((int)eCellFlag.UpWall << side);
        }

        #endregion

        #region Chips

        public ICellChip[] Chips
        {
            get
            {
                // A copy, top chip first; callers may add or remove chips while walking it without
                // breaking the enumeration.
                var result = new ICellChip[_chips.Count];
                _chips.CopyTo(result, 0);
                return result;
            }
        }

        /// <summary>
        /// The live first node; walking from it sees changes made to the cell during the walk.
        /// </summary>
        public LinkedListNode<ICellChip> FirstChipNode { get { return _chips.First; } }

        /// <summary>
        /// Chips that have not been destroyed. While a chip blocks destruction (a closed flip
        /// board), only the blocking chips can be hit.
        /// </summary>
        public ICellChip[] DestroyableChips
        {
            get
            {
                var result = new List<ICellChip>();
                for (var node = _chips.First; node != null; node = node.Next)
                {
                    // When blocking chips exist, a blocking chip is returned only while it is
                    // still in this cell and not destroyed.
                    if (!node.Value.Destroyed && (_blockDestroyChips.Count == 0 || _blockDestroyChips.Contains(node.Value)))
                    {
                        result.Add(node.Value);
                    }
                }
                return result.ToArray();
            }
        }

        public LinkedListNode<ICellChip> FirstDestroyableChipNode
        {
            get
            {
                for (var node = _chips.First; node != null; node = node.Next)
                {
                    if (!node.Value.Destroyed && (_blockDestroyChips.Count == 0 || _blockDestroyChips.Contains(node.Value)))
                    {
                        return node;
                    }
                }
                return null;
            }
        }

        public ICellChip FirstDestroyableChip
        {
            get
            {
                var node = FirstDestroyableChipNode;
                return node != null ? node.Value : null;
            }
        }

        public bool HasDestroyableChips { get { return FirstDestroyableChipNode != null; } }

        /// <summary>
        /// Each of these filters starts from DestroyableChips, so a destroy-blocking chip hides the
        /// chips outside it from match, spread and bonus hits alike.
        /// </summary>
        public ICellChip[] DestroyByMatchChips { get { return Array.FindAll(DestroyableChips, c => c.CouldDestroyByMatch); } }

        public bool HasDestroyByMatchChips { get { return DestroyByMatchChips.Length > 0; } }

        public ICellChip[] DestroyByBonusSpreadChips { get { return Array.FindAll(DestroyableChips, c => c.CouldDestroyByBonusSpread); } }

        public bool HasDestroyByBonusSpreadChips { get { return DestroyByBonusSpreadChips.Length > 0; } }

        public ICellChip[] DestroyByBonusChips { get { return Array.FindAll(DestroyableChips, c => c.CouldDestroyByBonus); } }

        public bool HasDestroyByBonusChips { get { return DestroyByBonusChips.Length > 0; } }

        /// <summary>
        /// The chips a player can move (colours and bonuses), whether or not something holds them.
        /// </summary>
        public ICellChip[] CouldSwapChips { get { return FindChips(c => c.CouldInteractive && !c.Destroyed); } }

        public ICellChip[] SwapChips
        {
            // A swap-blocked cell reports no swap chips at all, even though CouldSwapChips still
            // lists them.
            get { return HasFlag(eCellFlag.BlockSwap) ? new ICellChip[0] : CouldSwapChips; }
        }

        public bool HasSwapChips { get { return SwapChips.Length > 0; } }

        public ICellChip FirstSwapChip
        {
            get
            {
                var chips = SwapChips;
                // The top movable chip, or null when the cell has none or is swap-blocked.
                return chips.Length > 0 ? chips[0] : null;
            }
        }

        public LinkedListNode<ICellChip> FirstMatchChipNode
        {
            get
            {
                // BlockMatch and NoMatch stop the whole cell from matching, whatever chips it
                // holds.
                if (HasFlag(eCellFlag.BlockMatch) || HasFlag(eCellFlag.NoMatch))
                {
                    return null;
                }
                for (var node = _chips.First; node != null; node = node.Next)
                {
                    // The first chip from the top that can match and is not destroyed; a
                    // non-matching chip above it does not hide it unless it set BlockMatch.
                    if (node.Value.CouldMatch && !node.Value.Destroyed)
                    {
                        return node;
                    }
                }
                return null;
            }
        }

        public ICellChip FirstMatchChip
        {
            get
            {
                var node = FirstMatchChipNode;
                return node != null ? node.Value : null;
            }
        }

        public bool HasMatchChips { get { return FirstMatchChipNode != null; } }

        public ICellChip[] ReshulffleChips
        {
            // The list ignores the cell flags; HasReshulffleChips adds the flag checks.
            get { return FindChips(c => c.CouldReshulffle && c.CouldInteractive && !c.Destroyed); }
        }

        public bool HasReshulffleChips
        {
            get
            {
                // A reshuffle leaves cells alone that are marked NoReshuffe or that are swap- or
                // move-blocked.
                return !HasFlag(eCellFlag.NoReshuffe) && !HasFlag(eCellFlag.BlockSwap) && !HasFlag(eCellFlag.BlockMove) &&
                       ReshulffleChips.Length > 0;
            }
        }

        public bool HasFallingChips { get { return FallingProcess.HasChips; } }

        /// <summary>
        /// Chips on the colour chips' layer (Match3Config.ColorChipGroupIndex): what fills a cell.
        /// </summary>
        public bool HasDefaultLayerChips
        {
            get
            {
                for (var node = _chips.First; node != null; node = node.Next)
                {
                    if (node.Value.Data.group_index == Match3Config.ColorChipGroupIndex && !node.Value.Destroyed)
                    {
                        return true;
                    }
                }
                // An occupied chip fills the cell even when no chip sits on the colour layer.
                return _occupiedChips.Count > 0;
            }
        }

        public bool CouldBeSwapSource
        {
            // A source must be filled and hold a movable chip, with no swap lock and no disabled
            // input.
            get { return HasSwapChips && !LockSwap && !IsDisableInput && State == eCellState.Filled; }
        }

        public bool CouldBeSwapTarget
        {
            // A target may also be a cell with no colour-layer chip at all, so a chip can be
            // swapped into empty space; only the swap flag, a swap lock or disabled input rule it
            // out.
            get { return (HasSwapChips || !HasDefaultLayerChips) && !HasFlag(eCellFlag.BlockSwap) && !LockSwap && !IsDisableInput; }
        }

        private ICellChip[] FindChips(Predicate<ICellChip> match)
        {
            var result = new List<ICellChip>();
            for (var node = _chips.First; node != null; node = node.Next)
            {
                if (match(node.Value))
                {
                    result.Add(node.Value);
                }
            }
            return result.ToArray();
        }

        public bool HasChipId(uint chipId)
        {
            return GetChipById(chipId) != null;
        }

        /// <summary>
        /// Returns the top chip with that id, including a chip still in the list that is marked
        /// Destroyed.
        /// </summary>
        public ICellChip GetChipById(uint chipId)
        {
            for (var node = _chips.First; node != null; node = node.Next)
            {
                if (node.Value.ChipId == chipId)
                {
                    return node.Value;
                }
            }
            return null;
        }

        public bool HasChipType(EChipType chipType)
        {
            return GetChipByType(chipType) != null;
        }

        public ICellChip GetChipByType(EChipType chipType)
        {
            for (var node = _chips.First; node != null; node = node.Next)
            {
                if (node.Value.ChipType == chipType)
                {
                    return node.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// The layer is compared with group_index, not with show_layer, and destroyed chips are not
        /// skipped.
        /// </summary>
        public ICellChip GetChipByLayer(uint layer)
        {
            for (var node = _chips.First; node != null; node = node.Next)
            {
                if (node.Value.Data.group_index == layer)
                {
                    return node.Value;
                }
            }
            return null;
        }

        public EBonusType GetChipBonusType()
        {
            // Only the top bonus chip is looked at; when it is destroyed the answer is Bonus_None,
            // even if another bonus chip lies below.
            var chip = GetChipByType(EChipType.CT_Bonus);
            return chip != null && !chip.Destroyed ? chip.Data.bonus_type : EBonusType.Bonus_None;
        }

        public EColor GetColor()
        {
            var chip = FirstMatchChip;
            // Color_None when nothing here can match, which includes a cell blocked from matching.
            return chip != null ? chip.Color : EColor.Color_None;
        }

        /// <summary>
        /// The chips a kite landing here would hit: the ones a bonus can destroy.
        /// </summary>
        public List<ICellChip> GetKiteTargetChips()
        {
            // A fresh list, so the caller may change it without touching the cell.
            return new List<ICellChip>(DestroyByBonusChips);
        }

        /// <summary>
        /// The colour a rainbow fired from this cell takes: the colour chip most frequent on the
        /// board among cells a rainbow may pick; ties go to the lower chip id.
        /// </summary>
        public bool GetRainbowSelectChipId(out uint chipId)
        {
            var counts = new Dictionary<uint, int>();
            var cells = Container.Cells;
            for (int i = 0; i < cells.Length; i++)
            {
                var cell = cells[i];
                // The firing cell and cells marked BlockRainbowSelect are left out of the count.
                if (cell == this || cell.HasFlag(eCellFlag.BlockRainbowSelect))
                {
                    continue;
                }
                var chip = cell.FirstMatchChip;
                // Only colour chips are counted; a cell whose top matching chip is a bonus adds
                // nothing.
                if (chip != null && chip.ChipType == EChipType.CT_Color)
                {
                    int count;
                    counts.TryGetValue(chip.ChipId, out count);
                    counts[chip.ChipId] = count + 1;
                }
            }
            chipId = 0;
            int best = 0;
            foreach (var pair in counts)
            {
                // Every count is at least 1, so the first pair always beats the starting best of
                // 0; with ids 3 and 7 both counted four times, 3 is kept in whichever order the
                // dictionary yields them.
                if (pair.Value > best || pair.Value == best && pair.Key < chipId)
                {
                    best = pair.Value;
                    chipId = pair.Key;
                }
            }
            // False with chipId 0 when no cell was counted.
            return best > 0;
        }

        public ICellChip SpawnChip(PBChip data, int grade = 0)
        {
            // The chip is set up before it joins the cell, so AddChip can read its data and
            // abilities.
            var chip = ChipFactory.New(data, grade);
            chip.Setup();
            AddChip(chip);
            // The spawn event is raised only once the chip is linked into this cell.
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipSpawn(this, chip);
            return chip;
        }

        public void AddChip(ICellChip chip, ICellFallingParam param = null)
        {
            // Upper layers first: the show layer grows toward the top.
            var node = _chips.First;
            // The walk skips every chip whose show layer is the same or higher, so a new chip goes
            // below chips of its own layer; with layers 5, 3, 1 a new chip of layer 3 lands
            // between the 3 and the 1.
            while (node != null && node.Value.Data.show_layer >= chip.Data.show_layer)
            {
                node = node.Next;
            }
            chip.Node = node != null ? _chips.AddBefore(node, chip) : _chips.AddLast(chip);
            chip.Cell = this;

            if (chip.CouldBlockSwap) AddBlockSwapChip(chip);
            // A chip that can fall itself does not block movement, and a chip that can match
            // itself does not block matching.
            if (chip.CouldBlockMove && !chip.CouldFalling) AddBlockMoveChip(chip);
            if (chip.CouldBlockMatch && !chip.CouldMatch) AddBlockMatchChip(chip);
            if (chip.CouldBlockRainbowSelect) AddBlockRainbowSelectChip(chip);

            // Only falling chips join the falling process; a given param replaces the process's
            // current one.
            if (chip.CouldFalling)
            {
                FallingProcess.Add(chip);
                if (param != null)
                {
                    FallingProcess.Param = param;
                }
            }
        }

        public void RemoveChip(ICellChip chip, ICellDestroyParam param = null)
        {
            // A chip that is not in this cell's list is ignored, so a second removal of the same
            // chip does nothing.
            if (chip.Node == null || chip.Node.List != _chips)
            {
                return;
            }
            _chips.Remove(chip.Node);
            chip.Node = null;
            // LastCell remembers where the chip was before its cell hook runs.
            chip.LastCell = this;
            chip.OnRemoveFromCell(this);

            // The chip is taken off every block list whether or not it was on them; a flag falls
            // only when its list empties.
            RemoveBlockSwapChip(chip);
            RemoveBlockMoveChip(chip);
            RemoveBlockMatchChip(chip);
            RemoveBlockRainbowSelectChip(chip);
            RemoveBlockDestroyChip(chip);
            FallingProcess.Remove(chip);
        }

        public void AddOccupiedChip(ICellChip chip)
        {
            // Duplicates are ignored, so one RemoveOccupiedChip always frees a chip.
            if (!_occupiedChips.Contains(chip))
            {
                _occupiedChips.Add(chip);
            }
        }

        public void RemoveOccupiedChip(ICellChip chip)
        {
            _occupiedChips.Remove(chip);
        }

        /// <summary>
        /// Whether a birth should drop a second chip into this cell: only when a chip here keeps
        /// an open slot. None of the chips of this board does, so a birth gives one chip.
        /// </summary>
        public bool HasEmptyBlock()
        {
            return false;
        }

        #endregion

        #region Flags and blocks

        public bool HasFlag(eCellFlag flag)
        {
            return (_flags & (int)flag) != 0;
        }

        /// <summary>
        /// The int overloads let callers set or clear raw bits, such as the shifted wall bits, that
        /// have no single eCellFlag name.
        /// </summary>
        public void SetFlag(int flag)
        {
            _flags |= flag;
        }

        public void RemoveFlag(int flag)
        {
            _flags &= ~flag;
        }

        public void SetFlag(eCellFlag flag)
        {
            SetFlag((int)flag);
        }

        public void RemoveFlag(eCellFlag flag)
        {
            RemoveFlag((int)flag);
        }

        private void AddBlock(List<ICellChip> list, ICellChip chip, eCellFlag flag)
        {
            // Adding the same chip twice keeps one entry, but the flag is set again either way.
            if (!list.Contains(chip))
            {
                list.Add(chip);
            }
            SetFlag(flag);
        }

        private void RemoveBlock(List<ICellChip> list, ICellChip chip, eCellFlag flag)
        {
            // Removing a chip that was never added leaves the flag as it was.
            if (list.Remove(chip) && list.Count == 0)
            {
                RemoveFlag(flag);
            }
        }

        public void AddBlockMatchChip(ICellChip blockChip) { AddBlock(_blockMatchChips, blockChip, eCellFlag.BlockMatch); }

        public void AddBlockSwapChip(ICellChip blockChip) { AddBlock(_blockSwapChips, blockChip, eCellFlag.BlockSwap); }

        public void AddBlockMoveChip(ICellChip blockChip) { AddBlock(_blockMoveChips, blockChip, eCellFlag.BlockMove); }

        public void AddBlockRainbowSelectChip(ICellChip blockChip) { AddBlock(_blockRainbowSelectChips, blockChip, eCellFlag.BlockRainbowSelect); }

        public void AddBlockDestroyChip(ICellChip blockChip) { AddBlock(_blockDestroyChips, blockChip, eCellFlag.BlockDestroy); }

        public void RemoveBlockMatchChip(ICellChip blockChip) { RemoveBlock(_blockMatchChips, blockChip, eCellFlag.BlockMatch); }

        public void RemoveBlockSwapChip(ICellChip blockChip) { RemoveBlock(_blockSwapChips, blockChip, eCellFlag.BlockSwap); }

        public void RemoveBlockMoveChip(ICellChip blockChip) { RemoveBlock(_blockMoveChips, blockChip, eCellFlag.BlockMove); }

        public void RemoveBlockRainbowSelectChip(ICellChip blockChip) { RemoveBlock(_blockRainbowSelectChips, blockChip, eCellFlag.BlockRainbowSelect); }

        public void RemoveBlockDestroyChip(ICellChip blockChip) { RemoveBlock(_blockDestroyChips, blockChip, eCellFlag.BlockDestroy); }

        #endregion

        #region Locks

        public bool LockFalling { get { return _lockFallingBy.Count > 0; } }

        public bool LockSwap { get { return _lockSwapBy.Count > 0; } }

        public bool LockMatch { get { return _lockMatchBy.Count > 0; } }

        /// <summary>
        /// A source already in the set is not added twice, so one unlock always frees it.
        /// </summary>
        public void LockFallingBy(ICell srcCell) { _lockFallingBy.Add(srcCell); }

        public void LockSwapBy(ICell srcCell) { _lockSwapBy.Add(srcCell); }

        public void LockMatchBy(ICell srcCell) { _lockMatchBy.Add(srcCell); }

        public void UnLockFallingBy(ICell srcCell) { _lockFallingBy.Remove(srcCell); }

        public void UnLockSwapBy(ICell srcCell) { _lockSwapBy.Remove(srcCell); }

        public void UnLockMatchBy(ICell srcCell) { _lockMatchBy.Remove(srcCell); }

        /// <summary>
        /// Holds the cell against falling, swapping and matching at once, all under the same
        /// source.
        /// </summary>
        public void Lock(ICell srcCell)
        {
            LockFallingBy(srcCell);
            LockSwapBy(srcCell);
            LockMatchBy(srcCell);
        }

        /// <summary>
        /// Frees only what this source took; locks held by other cells remain.
        /// </summary>
        public void UnLock(ICell srcCell)
        {
            UnLockFallingBy(srcCell);
            UnLockSwapBy(srcCell);
            UnLockMatchBy(srcCell);
        }

        #endregion

        #region State

        public eCellState State { get; private set; }

        public eCellState PreState { get; private set; }

        public ICellFallingProcess FallingProcess { get; private set; }

        public ICellStateAction CurrentStateAction { get { return _currentState; } }

        public ICellStateAction GetState(eCellState state)
        {
            // Values outside 0 to COUNT, and states with no registered object, give null.
            return state >= 0 && state < eCellState.COUNT ? _states[(int)state] : null;
        }

        public void EnterState(eCellState state, ICellStateParam param = null)
        {
            // A cell that holds no chip of its own is not filled: it waits for chips. A birth
            // point waits by filling: BirthPoint spawns into it while it is InFilling.
            if (state == eCellState.Filled && !HasDefaultLayerChips && !FallingProcess.HasChips)
            {
                // Filled with no chip of its own and none falling in is turned into Wait, and the
                // next check may then turn it into InFilling.
                state = eCellState.Wait;
            }
            if (state == eCellState.Wait && IsBirthPoint && !HasDefaultLayerChips)
            {
                state = eCellState.InFilling;
                // An empty birth point starts filling straight away, using the straight falling
                // length from the config.
                param = new CellStateInFillingParam { Length = Match3Config.FallingStraightLen };
            }
            if (_currentState != null)
            {
                // The old state exits before State changes, so OnExit still sees its own state as
                // current.
                _currentState.OnExit();
            }
            PreState = State;
            State = state;
            _currentState = GetState(state);

            // Chips, the birth point and the cell event all see the new state before the state's
            // OnEnter runs.
            for (var node = _chips.First; node != null; node = node.Next)
            {
                node.Value.OnCellStateChange(state);
            }
            if (BirthPoint != null)
            {
                BirthPoint.OnCellStateChange(state);
            }
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellStateChange(this);

            if (_currentState != null)
            {
                // OnEnter runs last, so any state it enters in turn follows after all the notices
                // for this one.
                _currentState.OnEnter(param);
            }
        }

        /// <summary>
        /// Chips may move into this cell now: it is empty and nothing holds it.
        /// </summary>
        public bool IsEnableFalling
        {
            get
            {
                // The cell must also have no falling chips and no colour-layer or occupied chip,
                // besides being neither move-blocked nor unreachable by gravity.
                return !HasFlag(eCellFlag.BlockMove) && !HasFlag(eCellFlag.UnReachableByGravity) && !FallingProcess.HasChips && !HasDefaultLayerChips;
            }
        }

        /// <summary>
        /// Holds chips that are free to fall on to the next cell.
        /// </summary>
        public bool IsPreparedFalling
        {
            get
            {
                // InFillEnd counts as well as Filled, so chips can move on as soon as they arrive;
                // a falling lock, a move block, destroy protection or a firing bonus holds them.
                return (State == eCellState.Filled || State == eCellState.InFillEnd) && FallingProcess.HasChips &&
                       !LockFalling && !HasFlag(eCellFlag.BlockMove) && !HasFlag(eCellFlag.DestroyProtect) && !IsTriggeringBonus;
            }
        }

        /// <summary>
        /// May take part in a match now: filled, unlocked and with a chip that matches.
        /// </summary>
        public bool IsPreparedMatch
        {
            // A falling lock also keeps a cell out of matches.
            get { return State == eCellState.Filled && !LockMatch && !LockFalling && !IsTriggeringBonus && HasMatchChips; }
        }

        public bool IsUnReachable { get { return HasFlag(eCellFlag.UnReachable); } }

        public bool IsUnReachableByBlock { get { return HasFlag(eCellFlag.BlockMove); } }

        /// <summary>
        /// Nothing moves in or out of this cell and nothing holds it.
        /// </summary>
        public bool IsStable
        {
            get
            {
                // Pause counts as stable, as Filled does; any lock or a firing bonus makes the
                // cell unstable.
                return (State == eCellState.Filled || State == eCellState.Pause) && !LockFalling && !LockSwap && !LockMatch && !IsTriggeringBonus;
            }
        }

        #endregion

        #region Destroy

        /// <summary>
        /// Hits the first chip a hit can reach; a hit that damages under also reaches the chips
        /// below it unless one of them blocks. A protected cell takes no hit unless told to.
        /// </summary>
        public int Destroy(ICellDestroyParam param, bool ignoreDestroyProtect = false)
        {
            if (!ignoreDestroyProtect && HasFlag(eCellFlag.DestroyProtect))
            {
                return 0;
            }
            // The chip hit is the top chip that may be destroyed, so a destroy-blocking chip takes
            // the hit before the chips below it.
            var node = FirstDestroyableChipNode;
            if (node == null)
            {
                return 0;
            }
            var chip = node.Value;
            // The next node is read before the hit, since a destroyed chip may be taken out of the
            // list through OnCellChipDestoryed, and a removed node no longer leads on.
            var below = node.Next;
            int score = chip.Destroy(param, this);
            if (param.DamageUnder && !chip.CouldBlockDamageUnder)
            {
                while (below != null)
                {
                    var next = below.Next;
                    var under = below.Value;
                    // Chips of the same group as the hit chip are skipped; each other chip below
                    // is hit, and the walk stops after the first of them that blocks damage under.
                    if (!under.Destroyed && under.Data.group_index != chip.Data.group_index)
                    {
                        score += under.Destroy(param, this);
                        if (under.CouldBlockDamageUnder)
                        {
                            break;
                        }
                    }
                    below = next;
                }
            }
            // The sum of the scores of every chip hit, or 0 when the cell is protected or has
            // nothing to hit.
            return score;
        }

        public int OnCellChipDestoryed(ICellDestroyParam param, ICellChip chip)
        {
            // Unlinks the destroyed chip and frees its blocks and its place in the falling
            // process; it adds no score.
            RemoveChip(chip, param);
            return 0;
        }

        public static bool IsMatch(Cell cell1, Cell cell2)
        {
            if (cell1 == null || cell2 == null)
            {
                return false;
            }
            var chip1 = cell1.FirstMatchChip;
            var chip2 = cell2.FirstMatchChip;
            // Only colour chips of the same real colour match; bonus chips and Color_None never
            // match here.
            return chip1 != null && chip2 != null && chip1.ChipType == EChipType.CT_Color && chip2.ChipType == EChipType.CT_Color &&
                   chip1.Color == chip2.Color && chip1.Color != EColor.Color_None;
        }

        #endregion
    }
}
