namespace IxneLix.Common.Game
{
    using IxneLix.Common.Config;

	public class MatchResult
	{
		/// <summary>
		/// 消除奖励类型, 奖励合成道具/，集齐奖励合成道具
		/// </summary>
		public EBonusType BonusType;
		/// <summary>
		/// 消除位置数组
		/// </summary>
		public Position[] CellPoss;
		/// <summary>
		/// 生成奖励的位置
		/// </summary>
		public Position GenerateBonusPos;
	}
}
