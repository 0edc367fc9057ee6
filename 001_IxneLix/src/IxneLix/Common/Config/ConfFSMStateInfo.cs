/*
 * Describes one state: an int state_type, the animation to play, an alternate mount_animation and
 * a crossFadeTime, under protobuf tags 1 to 4.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - FSMStateInfo
	/// </summary>
	[ProtoContract()]
	public class ConfFSMStateInfo
	{
		
		
		private int _state_type;
		
		private string _animation;
		
		/// <summary>
		/// A string that stays null when the message omits it.
		/// </summary>
		private string _mount_animation;
		
		/// <summary>
		/// An int, so the cross-fade time is kept in whole units; the unit is not fixed here.
		/// </summary>
		private int _crossFadeTime;
		
	
		[ProtoMember(1)]
		public int state_type
		{
			get	{ return _state_type; }
			set { _state_type = value; }
		}
		
		[ProtoMember(2)]
		public string animation
		{
			get	{ return _animation; }
			set { _animation = value; }
		}
		
		[ProtoMember(3)]
		public string mount_animation
		{
			get	{ return _mount_animation; }
			set { _mount_animation = value; }
		}
		
		[ProtoMember(4)]
		public int crossFadeTime
		{
			get	{ return _crossFadeTime; }
			set { _crossFadeTime = value; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[ConfFSMStateInfo]{{state_type:{0}, animation:{1}, mount_animation:{2}, crossFadeTime:{3}}}", state_type, animation, mount_animation, crossFadeTime);
		}
		
			
	}
}
