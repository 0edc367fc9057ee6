/*
 * Holds four ConfQualityInfo presets, high, medium, low and very low, each loadable from protobuf
 * tags 1 to 4 or from a same-named XML child element. ToString prints each preset, or empty text
 * for one that is missing.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - ConfQualityInfoConfig
	/// </summary>
	[ProtoContract()]
	[XmlTypeAttribute("ConfQualityInfoConfig")]
	public class ConfQualityInfoConfig
	{
		
		
		/// <summary>
		/// None of the four is created by default: a preset absent from the data stays null, so
		/// callers must check before reading it.
		/// </summary>
		private ConfQualityInfo _HighQualityInfo;
		
		private ConfQualityInfo _MediumQualityInfo;
		
		private ConfQualityInfo _LowQualityInfo;
		
		private ConfQualityInfo _VeryLowQualityInfo;
		
	
		[XmlElement("HighQualityInfo")]
		[ProtoMember(1)]
		public ConfQualityInfo HighQualityInfo
		{
			get	{ return _HighQualityInfo; }
			set { _HighQualityInfo = value; }
		}
		
		[XmlElement("MediumQualityInfo")]
		[ProtoMember(2)]
		public ConfQualityInfo MediumQualityInfo
		{
			get	{ return _MediumQualityInfo; }
			set { _MediumQualityInfo = value; }
		}
		
		[XmlElement("LowQualityInfo")]
		[ProtoMember(3)]
		public ConfQualityInfo LowQualityInfo
		{
			get	{ return _LowQualityInfo; }
			set { _LowQualityInfo = value; }
		}
		
		[XmlElement("VeryLowQualityInfo")]
		[ProtoMember(4)]
		public ConfQualityInfo VeryLowQualityInfo
		{
			get	{ return _VeryLowQualityInfo; }
			set { _VeryLowQualityInfo = value; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[ConfQualityInfoConfig]{{HighQualityInfo:{0}, MediumQualityInfo:{1}, LowQualityInfo:{2}, VeryLowQualityInfo:{3}}}", HighQualityInfo, MediumQualityInfo, LowQualityInfo, VeryLowQualityInfo);
		}
		
			
	}
}
