/*
 * Names the kinds of kite target that configuration can set, each readable from protobuf by number
 * or from XML by its XmlEnum text.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config{
	[ProtoContract()]
	[XmlType("EKiteTargetType")]
	public enum EKiteTargetType
	{
		
		/// <summary>
		/// KT_None at zero is what an unset protobuf field reads as.
		/// </summary>
		[XmlEnum("KT_None")]
		[ProtoEnum(Name="KT_None", Value=0)]
		KT_None = 0,
		
		[XmlEnum("KT_Chips")]
		[ProtoEnum(Name="KT_Chips", Value=1)]
		KT_Chips = 1,
		
		[XmlEnum("KT_Collection")]
		[ProtoEnum(Name="KT_Collection", Value=2)]
		KT_Collection = 2,
		
		[XmlEnum("KT_Goal")]
		[ProtoEnum(Name="KT_Goal", Value=3)]
		KT_Goal = 3,
		
		[XmlEnum("KT_ChipsInPath")]
		[ProtoEnum(Name="KT_ChipsInPath", Value=4)]
		KT_ChipsInPath = 4,
		
		[XmlEnum("KT_Kite")]
		[ProtoEnum(Name="KT_Kite", Value=5)]
		KT_Kite = 5,
		
		[XmlEnum("KT_SuperHairBall")]
		[ProtoEnum(Name="KT_SuperHairBall", Value=6)]
		KT_SuperHairBall = 6,
	}
}
