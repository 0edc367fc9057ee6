/*
 * Destroys a cell's lone falling chip, with the Collect destroy type, when that chip is of
 * collection type.
 */
namespace IxneLix.Common.Game
{

    public class Collector
    {
        public void Collect(ICell cell)
        {
            var chips = cell.FallingProcess.Chips;
            if (chips.Length == 1 && chips[0].ChipType == Config.EChipType.CT_Collection)
            {
                chips[0].Destroy(new CellDestroyParam(eCellDestroyType.Collect));
            }
        }

    }

}
