/*
 * Lock state. Its param carries the lock type and the bonus cell that caused the lock. The state
 * assigns no delegates, so entering it only stores the param, and the cell stays locked until
 * other code calls EnterState.
 */
namespace IxneLix.Common.Game
{
    public class CellStateLockParam : ICellStateParam
    {
        public eCellLockType LockType;

        public ICell LockByBonusCell;

        public CellStateLockParam(eCellLockType lockType, ICell lockByBonusCell)
        {
            LockType = lockType;
            LockByBonusCell = lockByBonusCell;
        }
    }

    /// <summary>
    /// cell锁定状态的那个state
    /// </summary>
    public class CellStateLock : CellStateAction<CellStateLockParam>
    {
        /// <summary>
        /// lock状态的构造方法
        /// </summary>
        /// <param name="ownerCell">持有的cell</param>
        public CellStateLock(ICell ownerCell) : base(ownerCell)
        {
            State = eCellState.Lock;
        }
    }
}
