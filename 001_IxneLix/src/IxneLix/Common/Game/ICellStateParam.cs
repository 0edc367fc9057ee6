namespace IxneLix.Common.Game
{
    /// <summary>
    /// Marker for the extra data a cell state takes on entry (ICell.EnterState); each CellState*
    /// declares its own parameter class.
    /// </summary>
    public interface ICellStateParam
    {
    }
}
