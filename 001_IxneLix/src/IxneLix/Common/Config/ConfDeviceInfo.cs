/*
 * One device row: a name, a quality level and a maximum resolution in percent, read as XML
 * attributes or protobuf tags 1 to 3.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - ConfDeviceInfo
	/// </summary>
	[ProtoContract()]
	[XmlTypeAttribute("ConfDeviceInfo")]
	public class ConfDeviceInfo
	{
		
		
		private string _DeviceName;
		
		/// <summary>
		/// Quality is a plain int; its range is not checked here.
		/// </summary>
		private int _Quality;
		
		/// <summary>
		/// A percentage, so 100 is full resolution; when the XML attribute is absent the value
		/// stays 0.
		/// </summary>
		private int _MaxResolution;
		
	
		/// <summary>
		/// 设备名
		/// </summary>
		[XmlAttribute("DeviceName")]
		[ProtoMember(1)]
		public string DeviceName
		{
			get	{ return _DeviceName; }
			set { _DeviceName = value; }
		}
		
		/// <summary>
		/// 画质
		/// </summary>
		[XmlAttribute("Quality")]
		[ProtoMember(2)]
		public int Quality
		{
			get	{ return _Quality; }
			set { _Quality = value; }
		}
		
		/// <summary>
		/// 最大分辨率,单位是百分比
		/// </summary>
		[XmlAttribute("MaxResolution")]
		[ProtoMember(3)]
		public int MaxResolution
		{
			get	{ return _MaxResolution; }
			set { _MaxResolution = value; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[ConfDeviceInfo]{{DeviceName:{0}, Quality:{1}, MaxResolution:{2}}}", DeviceName, Quality, MaxResolution);
		}
		
			
	}
}
