/*
 * Describes a character template: id, element type, bone, animation controller, mesh and material
 * names, an AttachOffset, display name and description, an EStickBone attach point, a duration, a
 * direction and an fsm_id. AttachOffset is a nested protobuf message of three floats.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - ConfPlayerTemplete
	/// </summary>
	[ProtoContract()]
	public class ConfPlayerTemplete
	{
		
		
		private int _id;
		
		/// <summary>
		/// Carries tag 5 although declared second; the tag, not member order, decides which bytes
		/// fill it, so tags must not be renumbered.
		/// </summary>
		private EActorElementType _actorType;
		
		private string _actorbone;
		
		private string _animcontr;
		
		private string _actormesh;
		
		private string _actormat;
		
		/// <summary>
		/// A reference type: when the message has no offset it stays null, so readers must check it
		/// before using x, y or z.
		/// </summary>
		private AttachOffset _offset;
		
		private string _name;
		
		private string _desc;
		
		private EStickBone _boneinfor;
		
		/// <summary>
		/// duration and drict are floats with no unit or range enforced here.
		/// </summary>
		private float _duration;
		
		private float _drict;
		
		/// <summary>
		/// Same int type as ConfFSMInfo.id; no link between them is made in this class.
		/// </summary>
		private int _fsm_id;
		
	
		/// <summary>
		/// id
		/// </summary>
		[ProtoMember(1)]
		public int id
		{
			get	{ return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// 类型ID
		/// </summary>
		[ProtoMember(5)]
		public EActorElementType actorType
		{
			get	{ return _actorType; }
			set { _actorType = value; }
		}
		
		/// <summary>
		/// 骨骼
		/// </summary>
		[ProtoMember(2)]
		public string actorbone
		{
			get	{ return _actorbone; }
			set { _actorbone = value; }
		}
		
		/// <summary>
		/// 绑定动化系统
		/// </summary>
		[ProtoMember(3)]
		public string animcontr
		{
			get	{ return _animcontr; }
			set { _animcontr = value; }
		}
		
		/// <summary>
		/// 外形资源
		/// </summary>
		[ProtoMember(6)]
		public string actormesh
		{
			get	{ return _actormesh; }
			set { _actormesh = value; }
		}
		
		/// <summary>
		/// 外形材质
		/// </summary>
		[ProtoMember(7)]
		public string actormat
		{
			get	{ return _actormat; }
			set { _actormat = value; }
		}
		
		/// <summary>
		/// 偏移量
		/// </summary>
		[ProtoMember(8)]
		public AttachOffset offset
		{
			get	{ return _offset; }
			set { _offset = value; }
		}
		
		/// <summary>
		/// 名称
		/// </summary>
		[ProtoMember(9)]
		public string name
		{
			get	{ return _name; }
			set { _name = value; }
		}
		
		/// <summary>
		/// 描述
		/// </summary>
		[ProtoMember(10)]
		public string desc
		{
			get	{ return _desc; }
			set { _desc = value; }
		}
		
		/// <summary>
		/// 挂点描述文字
		/// </summary>
		[ProtoMember(12)]
		public EStickBone boneinfor
		{
			get	{ return _boneinfor; }
			set { _boneinfor = value; }
		}
		
		/// <summary>
		/// 持续时间
		/// </summary>
		[ProtoMember(13)]
		public float duration
		{
			get	{ return _duration; }
			set { _duration = value; }
		}
		
		/// <summary>
		/// 方向
		/// </summary>
		[ProtoMember(14)]
		public float drict
		{
			get	{ return _drict; }
			set { _drict = value; }
		}
		
		[ProtoMember(15)]
		public int fsm_id
		{
			get	{ return _fsm_id; }
			set { _fsm_id = value; }
		}
		
		
		/// <summary>
		/// A null offset prints as empty text, since string.Format turns null arguments into empty
		/// strings.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[ConfPlayerTemplete]{{id:{0}, actorType:{1}, actorbone:{2}, animcontr:{3}, actormesh:{4}, actormat:{5}, offset:{6}, name:{7}, desc:{8}, boneinfor:{9}, duration:{10}, drict:{11}, fsm_id:{12}}}", id, actorType, actorbone, animcontr, actormesh, actormat, offset, name, desc, boneinfor, duration, drict, fsm_id);
		}
		
			
	}
	
	/// <summary>
	/// 配置类 - AttachOffset
	/// </summary>
	[ProtoContract()]
	public class AttachOffset
	{
		
		
		/// <summary>
		/// All three components default to 0 when absent from the message.
		/// </summary>
		private float _x;
		
		private float _y;
		
		private float _z;
		
	
		[ProtoMember(1)]
		public float x
		{
			get	{ return _x; }
			set { _x = value; }
		}
		
		[ProtoMember(2)]
		public float y
		{
			get	{ return _y; }
			set { _y = value; }
		}
		
		[ProtoMember(3)]
		public float z
		{
			get	{ return _z; }
			set { _z = value; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[AttachOffset]{{x:{0}, y:{1}, z:{2}}}", x, y, z);
		}
		
			
	}
}
