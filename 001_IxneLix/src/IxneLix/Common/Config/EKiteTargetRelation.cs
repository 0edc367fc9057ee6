/*
 * Names how kite targets combine or compare: and, or, greater and equal.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config{
	[ProtoContract()]
	[XmlType("EKiteTargetRelation")]
	public enum EKiteTargetRelation
	{
		
		/// <summary>
		/// Numbering starts at 1, so the default 0 of an unset field matches no member.
		/// </summary>
		[XmlEnum("KR_AND")]
		[ProtoEnum(Name="KR_AND", Value=1)]
		KR_AND = 1,
		
		[XmlEnum("KR_OR")]
		[ProtoEnum(Name="KR_OR", Value=2)]
		KR_OR = 2,
		
		[XmlEnum("KR_Greater")]
		[ProtoEnum(Name="KR_Greater", Value=3)]
		KR_Greater = 3,
		
		[XmlEnum("KR_Equal")]
		[ProtoEnum(Name="KR_Equal", Value=4)]
		KR_Equal = 4,
	}
}
