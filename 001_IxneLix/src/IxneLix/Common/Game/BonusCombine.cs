namespace IxneLix.Common.Game
{
    /// <summary>
    /// Fires two swapped bonus chips together. cell1 is the cell the player moved from and cell2
    /// the one moved into; the combination plays out around cell2.
    /// </summary>
    public abstract class BonusCombine
    {
        public abstract void Combine(Cell cell1, Cell cell2);
    }
}
