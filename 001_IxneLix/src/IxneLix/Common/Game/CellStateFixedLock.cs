/*
 * Holds a cell in FixedLock; no delegates are assigned, so only other code's EnterState calls move
 * it out.
 */
namespace IxneLix.Common.Game
{
    /// <summary>
    /// cell固定锁定状态的那个state
    /// </summary>
    public class CellStateFixedLock : CellStateAction<CellStateFixedLockParam>
    {
        public CellStateFixedLock(ICell ownerCell) : base(ownerCell)
        {
            State = eCellState.FixedLock;
        }
    }
}
