/*
 * Holds a ResolutionOpen flag and a list of ConfCpuInfo entries, read by protobuf-net under tags
 * 11 and 12; ToString prints both, the list through list2string.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - ConfCpuInfoConfig
	/// </summary>
	[ProtoContract()]
	public class ConfCpuInfoConfig
	{
		
		
		private bool _ResolutionOpen;
		
		private List<ConfCpuInfo> _CpuInfo = new List<ConfCpuInfo>();
		
	
		[ProtoMember(11)]
		public bool ResolutionOpen
		{
			get	{ return _ResolutionOpen; }
			set { _ResolutionOpen = value; }
		}
		
		/// <summary>
		/// No setter: protobuf-net adds decoded entries into the list made at construction, so the
		/// property is never null, only empty.
		/// </summary>
		[ProtoMember(12)]
		public List<ConfCpuInfo> CpuInfo
		{
			get { return _CpuInfo; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[ConfCpuInfoConfig]{{ResolutionOpen:{0}, CpuInfo:{1}}}", ResolutionOpen, list2string(CpuInfo));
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
