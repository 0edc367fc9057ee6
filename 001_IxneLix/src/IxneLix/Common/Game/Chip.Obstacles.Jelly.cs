/*
 * Jelly collects any cherries sharing its cell when it is destroyed, before the base destroy logic
 * runs. At settlement it sets its grade to zero and destroys itself with the Other type.
 */
using IxneLix.Common.Config;
namespace IxneLix.Common.Game
{
    public class ChipJelly : ChipBase
    {
        public ChipJelly(PBChip data, int grade)
            : base(data, grade)
        {
        }

        protected override void OnDestroy(ICellDestroyParam param)
        {
            ICellChip cherries = Cell.GetChipByType(EChipType.CT_Cherries);
            if (cherries != null)
            {
                cherries.Destroy(new CellDestroyParam(eCellDestroyType.Collect), null);
            }
            base.OnDestroy(param);
        }

        public override void OnSettlement()
        {
            Grade = 0;
            Destroy(new CellDestroyParam(eCellDestroyType.Other));
        }
    }
}
