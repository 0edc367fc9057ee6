/*
 * State for an empty or unreachable cell that nothing can currently fill. Each tick it leaves
 * Pause once the cell is reachable again: it goes to Filled if the cell already holds
 * default-layer chips. An empty cell goes to Wait once it has an active source above it. A source
 * is active if the cell is a birth point, or if any feeding cell is not paused and not walled off.
 * While the cell is unreachable it never leaves this state here.
 */
namespace IxneLix.Common.Game
{
    public class CellStatePauseParam : ICellStateParam
    {
    }

    /// <summary>
    /// cell暂停状态的那个state
    /// </summary>
    public class CellStatePause : CellStateAction<CellStatePauseParam>
    {
        /// <summary>
        /// pause状态的构造方法
        /// </summary>
        /// <param name="ownerCell">持有的cell</param>
        public CellStatePause(ICell ownerCell) : base(ownerCell)
        {
            State = eCellState.Pause;
            Enter = EnterPause;

            // 注册公共逻辑的接口
            TickFrame = TickFramePause;
        }

        private void EnterPause()
        {
        }

        /// <summary>
        /// cell暂停状态的帧逻辑处理，需要根据不同情况调到wait状态
        /// </summary>
        private void TickFramePause()
        {
            // Both branches require the cell to be reachable; an unreachable cell stays paused
            // whatever it holds.
            if (OwnerCell.HasDefaultLayerChips)
            {
                if (!OwnerCell.HasFlag(eCellFlag.UnReachable))
                {
                    OwnerCell.EnterState(eCellState.Filled, null);
                }
            }
            else
            {
                if (!OwnerCell.HasFlag(eCellFlag.UnReachable))
                {
                    // Sources are tried from most to least direct: birth point, portal, straight
                    // cell above, other upper cells, then diagonal cells. The first one found is
                    // enough.
                    var imOk = false;
                    if (OwnerCell.IsBirthPoint)
                    {
                        imOk = true;
                    }
                    else if (OwnerCell.PreStraightPortalCell != null &&
                             OwnerCell.PreStraightPortalCell.State != eCellState.Pause)
                    {
                        imOk = true;
                    }
                    else if (OwnerCell.PreStraightCell != null &&
                             OwnerCell.PreStraightCell.State != eCellState.Pause &&
                             !Cell.IsPreStraightCellBlockByWall(OwnerCell.PreStraightCell, OwnerCell))
                    {
                        imOk = true;
                    }
                    else
                    {
                        // Reached only when the portal and straight checks fail; the diagonal
                        // cells are checked only if no upper cell qualified.
                        for (int j = 0; j < OwnerCell.PreCells.Count; ++j)
                        {
                            if (OwnerCell.PreCells[j].State != eCellState.Pause && !Cell.IsPreStraightCellBlockByWall(OwnerCell.PreCells[j], OwnerCell))
                            {
                                imOk = true;
                                break;
                            }
                        }

                        if (!imOk)
                        {
                            for (int j = 0; j < OwnerCell.PreDiagonalCells.Count; ++j)
                            {
                                if (OwnerCell.PreDiagonalCells[j].State != eCellState.Pause && !Cell.IsPreDiagonalCellBlockByWall(OwnerCell.PreDiagonalCells[j], OwnerCell))
                                {
                                    imOk = true;
                                    break;
                                }
                            }
                        }
                    }

                    // With no active source the cell stays paused and the search repeats next
                    // tick.
                    if (imOk)
                    {
                        OwnerCell.EnterState(eCellState.Wait, null);
                    }
                }
            }
        }
    }
}
