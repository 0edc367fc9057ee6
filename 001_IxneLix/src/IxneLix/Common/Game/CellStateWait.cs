/*
 * Decides when an empty cell receives chips from above. Each tick it first returns early when the
 * cell is a birth point, unreachable, has falling disabled or locked, or the board locks falling,
 * or while a short lock after leaving Filled counts down. It then looks for a source in a fixed
 * order: portal, straight cell above, other upper cells, and last the diagonal cells. It moves
 * chips from the first ready source with FallingFromTo, or waits for a busy source. If no source
 * is active, it goes to Pause.
 */
using System.Collections.Generic;
using System.Linq;

namespace IxneLix.Common.Game
{
    public class CellStateWaitParam : ICellStateParam
    {
    }

    /// <summary>
    /// cell等待状态的那个state
    /// </summary>
    public class CellStateWait : CellStateAction<CellStateWaitParam>
    {
        /// <summary>
        /// Kept as a field and cleared before each use; it holds the diagonal candidates for one
        /// tick only.
        /// </summary>
        private List<ICell> _couldFallingDialognalCells = new List<ICell>();
        private int _lockFrame;

        /// <summary>
        /// cell等待状态的那个state的构造方法
        /// </summary>
        /// <param name="ownerCell">持有的cell</param>
        public CellStateWait(ICell ownerCell) : base(ownerCell)
        {
            State = eCellState.Wait;
            Enter = EnterWait;

            // 注册公共逻辑的接口
            BeginFrame = BeginFrameWait;
            TickFrame = TickFrameWait;

            _lockFrame = 0;
        }

        /// <summary>
        /// A cell that has just emptied from Filled waits CellStateFilledToWaitLockFrame ticks
        /// before pulling chips; cells from any other state can pull at once.
        /// </summary>
        private void EnterWait()
        {
            if (OwnerCell.PreState == eCellState.Filled)
            {
                _lockFrame = Match3Config.CellStateFilledToWaitLockFrame;
            }
            else
            {
                _lockFrame = 0;
            }
        }

        /// <summary>
        /// cell等待状态的帧开始的时候的逻辑处理，各种可能粗问题需要调到特定状态
        /// </summary>
        private void BeginFrameWait()
        {
            // Checked at begin-frame so an unreachable cell pauses before TickFrameWait runs.
            if (OwnerCell.HasFlag(eCellFlag.UnReachable))
            {
                OwnerCell.EnterState(eCellState.Pause);
            }
        }

        /// <summary>
        /// cell等待状态的帧逻辑处理，需要根据不同情况调到不同的状态，比如InFilling状态以及Pause状态等
        /// </summary>
        private void TickFrameWait()
        {
            // Birth points and cells with falling disabled or locked never pull chips here; they
            // simply stay in Wait.
            if (OwnerCell.IsBirthPoint || OwnerCell.HasFlag(eCellFlag.UnReachable) || !OwnerCell.IsEnableFalling || OwnerCell.LockFalling)
            {
                return;
            }

            var chessBoard = LevelController.Inst.Level.ChessBoard;
            if (chessBoard.LockFalling)
            {
                return;
            }

            // Example: lock 3 gives 2 (return), 1 (return), then 0 on the third tick, and that
            // same tick goes on to pull chips.
            if (_lockFrame > 0)
            {
                _lockFrame--;
                if (_lockFrame > 0)
                {
                    return;
                }
            }

            // An active portal source takes priority: the cell either takes its chips or returns
            // to wait for it, and never looks at other sources that tick.
            if (OwnerCell.PreStraightPortalCell != null && OwnerCell.PreStraightPortalCell.State != eCellState.Pause)
            {
                if (OwnerCell.PreStraightPortalCell.IsPreparedFalling)
                {
                    FallingFromTo(OwnerCell.PreStraightPortalCell, OwnerCell, false);
                }

                return;
            }

            // Same rule for the straight cell above, unless a wall separates them.
            if (OwnerCell.PreStraightCell != null &&
                OwnerCell.PreStraightCell.State != eCellState.Pause &&
                !Cell.IsPreStraightCellBlockByWall(OwnerCell.PreStraightCell, OwnerCell))
            {
                if (OwnerCell.PreStraightCell.IsPreparedFalling)
                {
                    FallingFromTo(OwnerCell.PreStraightCell, OwnerCell, false);
                }

                return;
            }

            bool pauseCellFound = false;
            // Among the other upper cells, the active and unwalled ones are collected; if any of
            // them is ready, one is chosen at random with the level's random source.
            var cells = OwnerCell.PreCells.Where(c => c.State != eCellState.Pause && !Cell.IsPreStraightCellBlockByWall(c ,OwnerCell)).ToArray();
            if (cells.Length > 0)
            {
                var preparedCells = cells.Where(c => c.IsPreparedFalling).ToArray();
                if (preparedCells.Length > 0)
                {
                    var index = LevelController.Inst.Random.NextInt((uint) preparedCells.Length);
                    ICell destCell = preparedCells[index];
                    FallingFromTo(destCell, OwnerCell, false);
                    return;
                }

                // Active upper cells exist but none is ready, so the cell waits for them instead
                // of taking chips diagonally.
                pauseCellFound = true;
            }

            if (pauseCellFound)
            {
                return;
            }

            // The diagonal route is used only when no upper source is active.
            if (OwnerCell.PreDiagonalCells.Count > 0)
            {
                var dialognalCells =
                    OwnerCell.PreDiagonalCells.Where(c => c.State != eCellState.Pause && !Cell.IsPreDiagonalCellBlockByWall(c ,OwnerCell)).ToArray();
                if (dialognalCells.Length > 0)
                {
                    _couldFallingDialognalCells.Clear();

                    for (int i = 0; i < dialognalCells.Length; ++i)
                    {
                        var cell = dialognalCells[i];
                        if (cell.IsPreparedFalling)
                        {
                            // 1. A的下一个竖直格子是disable状态；
                            // 2. A的下一个竖直格子是endlock状态；
                            if (cell.NextStraightCell == null ||
                                cell.NextStraightCell.IsStable ||
                                cell.NextStraightCell.HasFlag(eCellFlag.UnReachable)
                                || Cell.IsPreStraightCellBlockByWall(cell , cell.NextStraightCell))
                            {
                                if (cell.NextStraightPortalCell == null ||
                                    cell.NextStraightPortalCell.IsStable ||
                                    cell.NextStraightPortalCell.HasFlag(eCellFlag.UnReachable))
                                {
                                    _couldFallingDialognalCells.Add(cell);
                                }
                            }
                        }
                    }

                    if (_couldFallingDialognalCells.Count > 0)
                    {
                        var index = LevelController.Inst.Random.NextInt((uint) _couldFallingDialognalCells.Count);
                        ICell destCell = _couldFallingDialognalCells[(int)index];
                        FallingFromTo(destCell, OwnerCell, true);
                    }
                }
                else
                {
                    // Diagonal cells exist but all are paused or walled off, so nothing can reach
                    // this cell.
                    OwnerCell.EnterState(eCellState.Pause, null);
                }
            }
            else
            {
                // The cell has no diagonal sources and no usable upper source, so it pauses.
                OwnerCell.EnterState(eCellState.Pause, null);
            }
        }

        /// <summary>
        /// Moves all falling chips from fromCell to toCell and starts the fall in toCell. It does
        /// nothing if the source has no falling process or no chips. toCell's falling process takes
        /// over the source's process before toCell enters InFilling, so EnterInFilling reads the
        /// inherited overshoot. The fall length is FallingDiagonalLen or FallingStraightLen, and a
        /// drop event is raised at the end.
        /// </summary>
        private void FallingFromTo(ICell fromCell, ICell toCell, bool diagonal)
        {
            if (fromCell.FallingProcess == null || !fromCell.FallingProcess.HasChips)
            {
                return;
            }

            var chips = fromCell.FallingProcess.Chips;
            foreach (var chip in chips)
            {
                fromCell.RemoveChip(chip, null);
                toCell.AddChip(chip, null);
            }

            toCell.FallingProcess.FallingFrom(fromCell.FallingProcess, diagonal);

            // Chips that start from rest in a Filled cell begin at ChipFallingSpeed instead of
            // keeping the speed they inherited.
            if (fromCell.State == eCellState.Filled)
            {
                toCell.FallingProcess.Speed = Match3Config.ChipFallingSpeed;
            }

            // The source becomes Wait so it can pull chips itself next, and the target starts its
            // fall.
            fromCell.EnterState(eCellState.Wait);
            toCell.EnterState(eCellState.InFilling, new CellStateInFillingParam{ Length = diagonal ? Match3Config.FallingDiagonalLen : Match3Config.FallingStraightLen });
            CellLogicDelegate.Inst.RaiseCellChipDrop(fromCell, toCell, toCell.FallingProcess.Chips, FrameSchedule.Inst.FrameCount, 1, toCell.FallingProcess);
        }
    }
}
