/*
 * Groups the state entries of one state machine under an int id, with protobuf tags 1 and 2;
 * ToString prints the id and every state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - ConfFSMInfo
	/// </summary>
	[ProtoContract()]
	public class ConfFSMInfo
	{
		
		
		private int _id;
		
		private List<ConfFSMStateInfo> _stateList = new List<ConfFSMStateInfo>();
		
	
		[ProtoMember(1)]
		public int id
		{
			get	{ return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// No setter: deserialization appends into the list made at construction, so a message
		/// without states gives an empty list, not null.
		/// </summary>
		[ProtoMember(2)]
		public List<ConfFSMStateInfo> stateList
		{
			get { return _stateList; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[ConfFSMInfo]{{id:{0}, stateList:{1}}}", id, list2string(stateList));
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
}
