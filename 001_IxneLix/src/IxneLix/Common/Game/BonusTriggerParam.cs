/*
 * Carries options into a bonus trigger. By default the trigger unlocks falling and swapping and
 * destroys its own cell, the other flags start off, and there is no spawn parameter.
 */
namespace IxneLix.Common.Game
{
	public class BonusTriggerParam
	{
		public bool UnLockFalling                             = true;
		public bool UnLockSwap                                = true;
		public bool DestroySelf                               = true;
		public bool IsBombBigExplode                          = false;
		public bool RocketIncludeSelf                         = false;
		public bool IsKiteFlyHit                              = false;
		public bool NoneCellDestroyProtectFrame               = false;
		public SwapRainbowSpawnBonusParam SwapRainbowSpawnBonusParam = null;
	}
}
