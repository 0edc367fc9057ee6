/*
 * One GPU rule: gpu_name, a quality level, whether to change resolution, a max_resolution and an
 * adjust string, read from XML attributes of the same names or protobuf tags 1 to 5.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - ConfGPUHardWare
	/// </summary>
	[XmlTypeAttribute("ConfGPUHardWare")]
	[ProtoContract()]
	public class ConfGPUHardWare
	{
		
		
		private string _gpu_name;
		
		private int _quality;
		
		/// <summary>
		/// As an XML attribute, true, false, 1 or 0 are accepted; when absent the value stays
		/// false.
		/// </summary>
		private bool _change_resolution;
		
		/// <summary>
		/// Sits next to change_resolution, but nothing here ties the two together or bounds this
		/// int.
		/// </summary>
		private int _max_resolution;
		
		private string _adjust;
		
	
		[XmlAttribute("gpu_name")]
		[ProtoMember(1)]
		public string gpu_name
		{
			get	{ return _gpu_name; }
			set { _gpu_name = value; }
		}
		
		[XmlAttribute("quality")]
		[ProtoMember(2)]
		public int quality
		{
			get	{ return _quality; }
			set { _quality = value; }
		}
		
		/// <summary>
		/// 是否修改分辨率
		/// </summary>
		[XmlAttribute("change_resolution")]
		[ProtoMember(3)]
		public bool change_resolution
		{
			get	{ return _change_resolution; }
			set { _change_resolution = value; }
		}
		
		[XmlAttribute("max_resolution")]
		[ProtoMember(4)]
		public int max_resolution
		{
			get	{ return _max_resolution; }
			set { _max_resolution = value; }
		}
		
		[XmlAttribute("adjust")]
		[ProtoMember(5)]
		public string adjust
		{
			get	{ return _adjust; }
			set { _adjust = value; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[ConfGPUHardWare]{{gpu_name:{0}, quality:{1}, change_resolution:{2}, max_resolution:{3}, adjust:{4}}}", gpu_name, quality, change_resolution, max_resolution, adjust);
		}
		
			
	}
}
