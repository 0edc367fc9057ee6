/*
 * Chip type with no behaviour beyond ChipBase, built for CT_Block.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
	public class Block : ChipBase
	{
		public Block(PBChip data, int grade) : base(data, grade){}
	}
}
