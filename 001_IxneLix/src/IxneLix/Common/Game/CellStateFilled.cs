/*
 * State for a cell whose chips are at rest. On entry it redirects to Pause if the cell is
 * unreachable and, when the cell arrives from InFillEnd, finishes the fall: it raises the drop-end
 * event, clears each falling chip's LastCell and plays the drop-end sound. Each begin-frame it
 * again checks for unreachability, and on exit it clears the chess board's selection at this
 * cell's position.
 */
namespace IxneLix.Common.Game
{
    public class CellStateFilledParam : ICellStateParam
    {
    }

    /// <summary>
    /// cell填充状态的那个state
    /// </summary>
    public class CellStateFilled : CellStateAction<CellStateFilledParam>
    {
        /// <summary>
        /// 填充好之后，这种应该不能动才对，因为有很多依赖的东西在，可能会导致各种非法
        /// </summary>
        public CellStateFilled(ICell ownerCell) : base(ownerCell)
        {
            State = eCellState.Filled;
            Enter = EnterFilled;
            BeginFrame = BeginFrameFilled;
            Exit = ExitFilled;
        }

        private void EnterFilled()
        {
            // The method does not return after asking for Pause, so the InFillEnd check below
            // still runs.
            if (OwnerCell.HasFlag(eCellFlag.UnReachable))
            {
                OwnerCell.EnterState(eCellState.Pause);
            }

            // Only a cell coming from InFillEnd has just finished a fall; other ways into Filled
            // skip the drop-end event and sound.
            if (OwnerCell.PreState == eCellState.InFillEnd)
            {
                CellLogicDelegate.Inst.RaiseCellChipDropEnd(OwnerCell, OwnerCell.FallingProcess.Chips, FrameSchedule.Inst.FrameCount);
                var chips = OwnerCell.FallingProcess.Chips;
                foreach (var chip in chips)
                {
                    chip.LastCell = null;
                }

                Match3Sound.PlayChipDropEnd();
            }
        }

        private void ExitFilled()
        {
            // Leaving Filled drops any selection the board holds at this position.
            var cb = OwnerCell.Container as ChessBoard;
            cb.ClearSelectedPos(OwnerCell.Pos);
        }

        /// <summary>
        /// The UnReachable flag can be set while the cell is already Filled, so it is checked again
        /// each frame and not only on entry.
        /// </summary>
        private void BeginFrameFilled()
        {
            if (OwnerCell.HasFlag(eCellFlag.UnReachable))
            {
                OwnerCell.EnterState(eCellState.Pause);
            }
        }
    }
}
