/*
 * Defines a lock parameter subtype that passes its lock type and locking cell unchanged to its
 * base.
 */
namespace IxneLix.Common.Game
{
    public class CellStateFixedLockParam : CellStateLockParam
    {
        public CellStateFixedLockParam(eCellLockType lockType, ICell lockByBonusCell) : base(lockType, lockByBonusCell)
        {

        }
    }
}
