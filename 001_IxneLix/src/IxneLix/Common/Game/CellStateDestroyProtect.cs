/*
 * Keeps a cell in a protected state for a set number of frames. On entry it copies ProtectFrame
 * into a counter and sets the DestroyProtect flag on the cell. Each tick counts down and, at zero,
 * moves the cell to Filled if it still has default-layer chips, or to Wait if not. Exit removes
 * the flag, so the flag is set exactly while this state is active.
 */
namespace IxneLix.Common.Game
{
    public class CellStateDestroyProtectParam : ICellStateParam
    {
        public int ProtectFrame;
    }

    /// <summary>
    /// cell销毁保护状态的state
    /// </summary>
    public class CellStateDestroyProtect : CellStateAction<CellStateDestroyProtectParam>
    {
        private int m_frameCount;

        /// <summary>
        /// cell销毁保护状态的state的构造函数
        /// </summary>
        /// <param name="ownerCell">持有cell</param>
        public CellStateDestroyProtect(Cell ownerCell) : base(ownerCell)
        {
            State = eCellState.DestroyProtect;

            // 注册公共逻辑的接口
            TickFrame = TickFrameDestroyProtect;
            Enter = EnterDestroyProtect;
            Exit = ExitDestroyProtect;
        }

        private void EnterDestroyProtect()
        {
            // The counter is reloaded from the param on every entry, so re-entering restarts the
            // full protection time.
            m_frameCount = Param.ProtectFrame;

            OwnerCell.SetFlag(eCellFlag.DestroyProtect);
        }

        /// <summary>
        /// cell销毁保护状态的帧处理
        /// </summary>
        private void TickFrameDestroyProtect()
        {
            // A negative ProtectFrame never counts down, so the cell stays protected until some
            // other code changes its state.
            if (Param.ProtectFrame < 0)
            {
                return;
            }

            m_frameCount--;
            // Example: ProtectFrame 3 gives counts 2, 1, 0, so the cell leaves on the third tick;
            // ProtectFrame 0 drops to -1 and leaves on the first tick.
            if (m_frameCount <= 0)
            {
                if (OwnerCell.HasDefaultLayerChips)
                {
                    OwnerCell.EnterState(eCellState.Filled, null);
                }
                else
                {
                    OwnerCell.EnterState(eCellState.Wait, null);
                }
            }
        }

        /// <summary>
        /// cell销毁保护状态退出处理
        /// </summary>
        private void ExitDestroyProtect()
        {
            OwnerCell.RemoveFlag(eCellFlag.DestroyProtect);
        }
    }
}
