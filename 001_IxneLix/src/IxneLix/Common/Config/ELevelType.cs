/*
 * Names the level categories main, activity and week. E_Main at zero is the value an unset
 * protobuf field reads as.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config{
	[ProtoContract()]
	[XmlType("ELevelType")]
	public enum ELevelType
	{
		
		[XmlEnum("E_Main")]
		[ProtoEnum(Name="E_Main", Value=0)]
		E_Main = 0,
		
		[XmlEnum("E_Activity")]
		[ProtoEnum(Name="E_Activity", Value=1)]
		E_Activity = 1,
		
		[XmlEnum("E_Week")]
		[ProtoEnum(Name="E_Week", Value=2)]
		E_Week = 2,
	}
}
