/*
 * Holds two lists, CPU entries and GPU entries, loadable from protobuf tags 11 and 12 or from XML,
 * where each list flattens into repeated CPUHardWare and GPUHardWare elements. ToString prints
 * both through list2string.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - ConfHardWareConfig
	/// </summary>
	[XmlTypeAttribute("ConfHardWareConfig")]
	[ProtoContract()]
	public class ConfHardWareConfig
	{
		
		private List<ConfCPUHardWare> _CPUHardWare = new List<ConfCPUHardWare>();
		
		private List<ConfGPUHardWare> _GPUHardWare = new List<ConfGPUHardWare>();
	
		[XmlElement("CPUHardWare")]
		[ProtoMember(11)]
		public List<ConfCPUHardWare> CPUHardWare
		{
			get	{ return _CPUHardWare; }
			set { _CPUHardWare = value; }
		}
		
		[XmlElement("GPUHardWare")]
		[ProtoMember(12)]
		public List<ConfGPUHardWare> GPUHardWare
		{
			get	{ return _GPUHardWare; }
			set { _GPUHardWare = value; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[ConfHardWareConfig]{{CPUHardWare:{0}, GPUHardWare:{1}}}", list2string(CPUHardWare), list2string(GPUHardWare));
		}
				
		/// <summary>
		/// Formats each item by its own ToString and joins them, e.g. items a and b give "[a, b]";
		/// an empty list gives "[]".
		/// </summary>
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
