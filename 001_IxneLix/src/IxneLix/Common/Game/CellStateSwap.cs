/*
 * Swap state. Each tick it runs whatever action the caller put in CellStateSwapParam.TickFrame, so
 * the swap's frame logic comes from the caller and not from this class. With a null action the
 * ticks do nothing.
 */
using System;

namespace IxneLix.Common.Game
{
    public class CellStateSwapParam : ICellStateParam
    {
        public Action TickFrame;
    }

    /// <summary>
    /// cell交换状态的那个state
    /// </summary>
    public class CellStateSwap : CellStateAction<CellStateSwapParam>
    {
        /// <summary>
        /// cell交换状态的那个state的构造方法
        /// </summary>
        /// <param name="ownerCell">持有的cell</param>
        public CellStateSwap(ICell ownerCell) : base(ownerCell)
        {
            State = eCellState.Swap;
            TickFrame = TickFrameSwap;
        }

        private void TickFrameSwap()
        {
            if (Param.TickFrame != null)
            {
                Param.TickFrame();
            }
        }
    }
}
