/*
 * String constants for a Spine skin name and chip animation names. Code that sets skins or plays
 * animations refers to these instead of repeating literals.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game.Display
{
	/// <summary>
	/// 封装骨骼动画Skin名称
	/// </summary>
	public class DisplayChipSkinNames
	{
		public const string Goal = "goal";
	}

	/// <summary>
	/// 封装骨骼动画名称
	/// </summary>
	public class DisplayChipSpineAnimNames
	{
        public const string Fly = "fly";
        public const string FlyStart = "flystart";

        public const string Idle = "idle";
		public const string Change = "change";
		public const string Fire = "fire";
		public const string Click = "click";
	}
}
