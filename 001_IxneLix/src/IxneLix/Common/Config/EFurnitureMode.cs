/*
 * Names the edit applied to a furniture item: swapping its prefab, swapping its material or
 * removing the prefab. FurnitureMode_None at zero is the unset state.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config{
	[ProtoContract()]
	[XmlType("EFurnitureMode")]
	public enum EFurnitureMode
	{
		
		[XmlEnum("FurnitureMode_None")]
		[ProtoEnum(Name="FurnitureMode_None", Value=0)]
		FurnitureMode_None = 0,
		
		[XmlEnum("Replace_Prefab")]
		[ProtoEnum(Name="Replace_Prefab", Value=1)]
		Replace_Prefab = 1,
		
		[XmlEnum("Replace_Material")]
		[ProtoEnum(Name="Replace_Material", Value=2)]
		Replace_Material = 2,
		
		[XmlEnum("Delete_Prefab")]
		[ProtoEnum(Name="Delete_Prefab", Value=3)]
		Delete_Prefab = 3,
	}
}
