/*
 * Final step of a fall into this cell. On entry it records the frame and, if the cell has a
 * collector, lets it collect the cell. At each end of frame it decides whether the chips must keep
 * moving to the next cell down, straight or through a portal. When they need not move, and at
 * least one frame has passed since entry, it resets the falling process and moves the cell to
 * Filled. Otherwise it stays here and checks again next frame.
 */
namespace IxneLix.Common.Game
{
    public class CellStateInFillEndParam : ICellStateParam
    {
    }

    /// <summary>
    /// cell填充结束状态的那个state
    /// </summary>
    public class CellStateInFillEnd : CellStateAction<CellStateInFillEndParam>
    {
        private int _enterInFillEndFrame;

        public CellStateInFillEnd(ICell ownerCell) : base(ownerCell)
        {
            State = eCellState.InFillEnd;
            Enter = EnterInFillEnd;
            BeginFrame = BeginFrameInFillEnd;
            EndFrame = EndFrameInFillEnd;
        }

        private void EnterInFillEnd()
        {
            // Recorded so EndFrameInFillEnd can require FrameCount to have moved past the entry
            // frame before settling.
            _enterInFillEndFrame = FrameSchedule.Inst.FrameCount;
            // Collecting happens once on entry, before any decision about moving on.
            if (OwnerCell.Collector != null)
            {
                OwnerCell.Collector.Collect(OwnerCell);
            }
        }

        private void BeginFrameInFillEnd()
        {
        }

        private void EndFrameInFillEnd()
        {
            var chessBoard = LevelController.Inst.Level.ChessBoard;

            // Because && binds tighter than ||, this reads: (next straight cell exists, links back
            // to this cell as its pre-straight cell, is not stable, is reachable and is not walled
            // off) or (a portal target exists, is not stable and is reachable).
            var mustFilled = OwnerCell.NextStraightCell != null &&
                             OwnerCell.NextStraightCell.PreStraightCell == OwnerCell &&
                             !OwnerCell.NextStraightCell.IsStable &&
                             !OwnerCell.NextStraightCell.HasFlag(eCellFlag.UnReachable) &&
                             !Cell.IsPreStraightCellBlockByWall(OwnerCell, OwnerCell.NextStraightCell)
                             || OwnerCell.NextStraightPortalCell != null &&
                             !OwnerCell.NextStraightPortalCell.IsStable &&
                             !OwnerCell.NextStraightPortalCell.HasFlag(eCellFlag.UnReachable);

            // At the end of a chain the result is cancelled if either route's target is stable,
            // unreachable or a birth point, or the straight route is walled, so the chips stop
            // here even when the other route is open.
            if (mustFilled &&
                OwnerCell.HasFlag(eCellFlag.MarkAsEndOfChain))
            {
                if ((OwnerCell.NextStraightPortalCell != null &&
                     (OwnerCell.NextStraightPortalCell.IsStable ||
                      OwnerCell.NextStraightPortalCell.HasFlag(eCellFlag.UnReachable) ||
                      OwnerCell.NextStraightPortalCell.IsBirthPoint))
                    || (OwnerCell.NextStraightCell != null &&
                        (OwnerCell.NextStraightCell.IsStable ||
                         OwnerCell.NextStraightCell.HasFlag(eCellFlag.UnReachable) ||
                         OwnerCell.NextStraightCell.IsBirthPoint ||
                         Cell.IsPreStraightCellBlockByWall(OwnerCell ,OwnerCell.NextStraightCell)
                        )))
                {
                    mustFilled = false;
                }
            }

            // Example: entered at frame 10; the end-of-frame check at frame 10 never settles, but
            // at frame 11, with nothing open below, the cell resets its fall and becomes Filled.
            if (!mustFilled && FrameSchedule.Inst.FrameCount > _enterInFillEndFrame)
            {
                OwnerCell.FallingProcess.ResetFallingState();
                OwnerCell.EnterState(eCellState.Filled);
            }
        }
    }
}
