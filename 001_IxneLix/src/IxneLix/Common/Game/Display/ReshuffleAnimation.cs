using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    [System.Serializable]
	public class ReshuffleAnimation
	{
		/// <summary>
		/// 重力方向
		/// </summary>
		public ESide Side;

		/// <summary>
		/// 重力方向下文字动画
		/// </summary>
		public AnimationClip Animation;
	}
}
