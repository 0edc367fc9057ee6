/*
 * Bonus chip adding a settable generation frame, starting at 0, and a source position array.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
	public class ChipBonus : ChipBase
	{
		public ChipBonus(PBChip data, int grade) : base(data, grade) {
			MatchGenerateFrame = 0;
		}

		public int MatchGenerateFrame { get; set; }
		public Position[] MatchGenerateSources { get; set; }
	}
}
