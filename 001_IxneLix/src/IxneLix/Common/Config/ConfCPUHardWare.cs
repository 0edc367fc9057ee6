/*
 * One CPU rule: a cpu_name, an int level and an adjust string, read as XML attributes of the same
 * names or protobuf tags 1 to 3.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - ConfCPUHardWare
	/// </summary>
	[ProtoContract()]
	[XmlTypeAttribute("ConfCPUHardWare")]
	public class ConfCPUHardWare
	{
		
		
		private string _cpu_name;
		
		private int _level;
		
		/// <summary>
		/// Kept as raw text; it is not parsed or checked here.
		/// </summary>
		private string _adjust;
		
	
		[XmlAttribute("cpu_name")]
		[ProtoMember(1)]
		public string cpu_name
		{
			get	{ return _cpu_name; }
			set { _cpu_name = value; }
		}
		
		[XmlAttribute("level")]
		[ProtoMember(2)]
		public int level
		{
			get	{ return _level; }
			set { _level = value; }
		}
		
		[XmlAttribute("adjust")]
		[ProtoMember(3)]
		public string adjust
		{
			get	{ return _adjust; }
			set { _adjust = value; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[ConfCPUHardWare]{{cpu_name:{0}, level:{1}, adjust:{2}}}", cpu_name, level, adjust);
		}
		
			
	}
}
