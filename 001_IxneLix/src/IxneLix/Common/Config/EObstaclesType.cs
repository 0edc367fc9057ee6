/*
 * Two obstacle kinds, numbered for protobuf-net and named for XML. Cycle is 0, so
 * default(EObstaclesType) is Cycle.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "EObstaclesType")]
    [global::ProtoBuf.ProtoContract()]
    public enum EObstaclesType
    {
        
        [XmlEnum("Cycle")]
        [global::ProtoBuf.ProtoEnum(Name = @"Cycle", Value = 0)]
        Cycle = 0,
        [XmlEnum("Recharge")]
        [global::ProtoBuf.ProtoEnum(Name = @"Recharge", Value = 1)]
        Recharge = 1,
        [XmlEnum("Order")]
        [global::ProtoBuf.ProtoEnum(Name = @"Order", Value = 2)]
        Order = 2
  }
}
