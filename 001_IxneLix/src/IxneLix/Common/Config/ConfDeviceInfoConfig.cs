/*
 * Wraps the device list so it can be read as protobuf under tag 1 or as XML, where each
 * ConfDeviceInfo becomes one repeated DeviceLst element.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - ConfDeviceInfoConfig
	/// </summary>
	[XmlTypeAttribute("ConfDeviceInfoConfig")]
	[ProtoContract()]
	public class ConfDeviceInfoConfig
	{
		
		private List<ConfDeviceInfo> _DeviceLst = new List<ConfDeviceInfo>();
	
		/// <summary>
		/// XmlElement on a list flattens it: items appear as sibling DeviceLst elements directly
		/// under ConfDeviceInfoConfig, with no wrapper element.
		/// </summary>
		[XmlElement("DeviceLst")]
		[ProtoMember(1)]
		public List<ConfDeviceInfo> DeviceLst
		{
			get	{ return _DeviceLst; }
			set { _DeviceLst = value; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[ConfDeviceInfoConfig]{{DeviceLst:{0}}}", list2string(DeviceLst));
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
