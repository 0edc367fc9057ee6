/*
 * Names the kinds of entity that configuration can refer to, and carries only protobuf attributes.
 */
using ProtoBuf;
namespace IxneLix.Common.Config{
	/// <summary>
	/// With no XmlType or XmlEnum attributes, XmlSerializer uses the type and member names as
	/// written, which match the protobuf names.
	/// </summary>
	[global::ProtoBuf.ProtoContract()]
	public enum EEntityType
	{
		
		[global::ProtoBuf.ProtoEnum(Name="ET_None", Value=0)]
		ET_None = 0,
		
		[global::ProtoBuf.ProtoEnum(Name="ET_Player", Value=1)]
		ET_Player = 1,
		
		[global::ProtoBuf.ProtoEnum(Name="ET_NPC", Value=2)]
		ET_NPC = 2,
		
		[global::ProtoBuf.ProtoEnum(Name="ET_Pet", Value=3)]
		ET_Pet = 3,
		
		[global::ProtoBuf.ProtoEnum(Name="ET_Wing", Value=4)]
		ET_Wing = 4,
		
		[global::ProtoBuf.ProtoEnum(Name="ET_Mount", Value=5)]
		ET_Mount = 5,
		
		[global::ProtoBuf.ProtoEnum(Name="ET_Weapon", Value=6)]
		ET_Weapon = 6,
		
		[global::ProtoBuf.ProtoEnum(Name="ET_ObjectsWithBones", Value=7)]
		ET_ObjectsWithBones = 7,
		
		[global::ProtoBuf.ProtoEnum(Name="ET_ObjectsWithoutBones", Value=8)]
		ET_ObjectsWithoutBones = 8,
		
		/// <summary>
		/// ET_User takes 9, the highest value, so a new member needs an unused number.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name="ET_User", Value=9)]
		ET_User = 9,
	}
}
