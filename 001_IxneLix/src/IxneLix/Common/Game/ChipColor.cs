/*
 * Color chip whose damage, outside settlement, first destroys any recycle chip on the same cell
 * with the same parameters, then plays the color sound and runs the base damage.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
	public class ChipColor : ChipBase
	{

		public ChipColor(PBChip data, int grade) : base(data, grade) { }

		protected override int OnDamage(ICellDestroyParam param, ICell fromCell = null)
		{
			if (param.DestroyType != eCellDestroyType.Settlement)
			{
				ICellChip recycle = Cell.GetChipByType(EChipType.CT_Recycle);
				if (recycle != null)
				{
					recycle.Destroy(param);
				}
			}
			Match3Sound.PlayDestroyColorChip();
			return base.OnDamage(param, fromCell);
		}
	}
}
