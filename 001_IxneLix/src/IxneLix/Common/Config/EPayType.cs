/*
 * Payment kinds for protobuf-net only. With no XmlEnum attributes, XmlSerializer would write the
 * member names themselves. EP_None is 0 and therefore the default.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract]
  public enum EPayType
  {
    
    [global::ProtoBuf.ProtoEnum(Name = @"EP_None", Value = 0)]
    EP_None = 0,
    [global::ProtoBuf.ProtoEnum(Name = @"EP_Gold", Value = 1)]
    EP_Gold = 1,
    [global::ProtoBuf.ProtoEnum(Name = @"EP_Card", Value = 2)]
    EP_Card = 2,
    [global::ProtoBuf.ProtoEnum(Name = @"EP_Diam", Value = 3)]
    EP_Diam = 3,
    [global::ProtoBuf.ProtoEnum(Name = @"EP_Score", Value = 4)]
    EP_Score = 4,
    [global::ProtoBuf.ProtoEnum(Name = @"EP_Rmb", Value = 5)]
        EP_Rmb = 5
  }
}
