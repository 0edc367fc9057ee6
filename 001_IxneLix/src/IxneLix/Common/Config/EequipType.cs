/*
 * Equipment kinds for protobuf-net only, numbered 0 to 9 without gaps. e_Equip_None is 0 and the
 * default.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public enum EequipType
  {
    
    [global::ProtoBuf.ProtoEnum(Name = @"e_Equip_None", Value = 0)]
    e_Equip_None = 0,
    [global::ProtoBuf.ProtoEnum(Name = @"e_Cloth", Value = 1)]
    e_Cloth = 1,
    [global::ProtoBuf.ProtoEnum(Name = @"e_Hair", Value = 2)]
    e_Hair = 2,
    [global::ProtoBuf.ProtoEnum(Name = @"e_Face", Value = 3)]
    e_Face = 3,
    [global::ProtoBuf.ProtoEnum(Name = @"e_Mount", Value = 4)]
    e_Mount = 4,
    [global::ProtoBuf.ProtoEnum(Name = @"e_Wing", Value = 5)]
    e_Wing = 5,
    [global::ProtoBuf.ProtoEnum(Name = @"e_Pet", Value = 6)]
    e_Pet = 6,
    /// <summary>
    /// e_Card, e_Diam and e_Gold share words with EPayType but not numbers: e_Card is 7 here while
    /// EP_Card is 2. Casting values between the two enums therefore changes their meaning.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"e_Card", Value = 7)]
    e_Card = 7,
    [global::ProtoBuf.ProtoEnum(Name = @"e_Diam", Value = 8)]
    e_Diam = 8,
    [global::ProtoBuf.ProtoEnum(Name = @"e_Gold", Value = 9)]
        e_Gold = 9
  }
}
