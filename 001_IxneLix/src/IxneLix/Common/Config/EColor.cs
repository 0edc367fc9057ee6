/*
 * Names the tile colours that configuration data refers to. Each member carries both a protobuf
 * wire number and an XML text name, so the same value reads from either format.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config{
	[ProtoContract()]
	[XmlType("EColor")]
	public enum EColor
	{
		
		/// <summary>
		/// Zero doubles as the protobuf default, so an unset colour field reads as Color_None.
		/// </summary>
		[XmlEnum("Color_None")]
		[ProtoEnum(Name="Color_None", Value=0)]
		Color_None = 0,
		
		[XmlEnum("Color_Red")]
		[ProtoEnum(Name="Color_Red", Value=1)]
		Color_Red = 1,
		
		[XmlEnum("Color_Green")]
		[ProtoEnum(Name="Color_Green", Value=2)]
		Color_Green = 2,
		
		[XmlEnum("Color_Yellow")]
		[ProtoEnum(Name="Color_Yellow", Value=3)]
		Color_Yellow = 3,
		
		[XmlEnum("Color_Blue")]
		[ProtoEnum(Name="Color_Blue", Value=4)]
		Color_Blue = 4,
		
		[XmlEnum("Color_Pink")]
		[ProtoEnum(Name="Color_Pink", Value=5)]
		Color_Pink = 5,
		
		[XmlEnum("Color_Purple")]
		[ProtoEnum(Name="Color_Purple", Value=6)]
		Color_Purple = 6,
		
		[XmlEnum("Color_Orange")]
		[ProtoEnum(Name="Color_Orange", Value=7)]
		Color_Orange = 7,
	}
}
