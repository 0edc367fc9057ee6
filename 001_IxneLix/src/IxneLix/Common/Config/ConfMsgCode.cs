/*
 * Defines a message by int id, with its default text and a list of MsgPos entries; each MsgPos
 * gives an action type, replacement text, a position id, a display time limit and an
 * EGameTipState. Both classes are protobuf contracts, and ConfMsgCode.ToString nests each MsgPos's
 * own ToString through list2string.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - ConfMsgCode
	/// </summary>
	[ProtoContract()]
	public class ConfMsgCode
	{
		
		
		private int _id;
		
		private string _default_oupput;
		
		/// <summary>
		/// Created empty at construction and exposed without a setter, so readers get an empty list
		/// rather than null when no entries are sent.
		/// </summary>
		private List<MsgPos> _pos = new List<MsgPos>();
		
	
		/// <summary>
		/// 消息ID
		/// </summary>
		[ProtoMember(1)]
		public int id
		{
			get	{ return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// 消息文字
		/// </summary>
		[ProtoMember(2)]
		public string default_oupput
		{
			get	{ return _default_oupput; }
			set { _default_oupput = value; }
		}
		
		/// <summary>
		/// 消息参数如 道具数量变化
		/// </summary>
		[ProtoMember(3)]
		public List<MsgPos> pos
		{
			get { return _pos; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[ConfMsgCode]{{id:{0}, default_oupput:{1}, pos:{2}}}", id, default_oupput, list2string(pos));
		}
				
		private string list2string(IList list)
		{
			int count = list.Count;
			string[] arr = new string[count];
			for (int i = 0; i < count; i++)
			{
				arr[i] = string.Format("{0}", list[i]);
			}
			
			return "[" + string.Join(", ", arr) + "]"; ;
		}
			
	}
	
	/// <summary>
	/// 配置类 - MsgPos
	/// </summary>
	[ProtoContract()]
	public class MsgPos
	{
		
		
		private int _type;
		
		private string _output;
		
		private int _pos_id;
		
		/// <summary>
		/// Zero means no limit, so e.g. 3.5 caps the display at three and a half seconds.
		/// </summary>
		private float _show_time;
		
		/// <summary>
		/// Stored as the enum; protobuf-net writes it by its underlying integer value.
		/// </summary>
		private EGameTipState _tipstate;
		
	
		/// <summary>
		/// 类型 0 替换  1 加
		/// </summary>
		[ProtoMember(1)]
		public int type
		{
			get	{ return _type; }
			set { _type = value; }
		}
		
		/// <summary>
		/// 替换文字
		/// </summary>
		[ProtoMember(2)]
		public string output
		{
			get	{ return _output; }
			set { _output = value; }
		}
		
		/// <summary>
		/// 位置 0, 等待输入 1, 确定 2, 取消 3, 消息
		/// </summary>
		[ProtoMember(3)]
		public int pos_id
		{
			get	{ return _pos_id; }
			set { _pos_id = value; }
		}
		
		/// <summary>
		/// 上限时间 0 为无限时长 单位是秒
		/// </summary>
		[ProtoMember(4)]
		public float show_time
		{
			get	{ return _show_time; }
			set { _show_time = value; }
		}
		
		/// <summary>
		/// 显示的状态
		/// </summary>
		[ProtoMember(5)]
		public EGameTipState tipstate
		{
			get	{ return _tipstate; }
			set { _tipstate = value; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[MsgPos]{{type:{0}, output:{1}, pos_id:{2}, show_time:{3}, tipstate:{4}}}", type, output, pos_id, show_time, tipstate);
		}
		
			
	}
}
