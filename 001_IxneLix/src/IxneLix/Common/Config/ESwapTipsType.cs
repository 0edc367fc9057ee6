/*
 * Hint kinds for swaps, stored in protobuf and XML. Numbering begins at 1, so
 * default(ESwapTipsType) is 0 and matches no hint.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "ESwapTipsType")]
    [global::ProtoBuf.ProtoContract()]
    public enum ESwapTipsType
  {
      
    [XmlEnum("Tips_Match3")]
    [global::ProtoBuf.ProtoEnum(Name = @"Tips_Match3", Value = 1)]
    Tips_Match3 = 1,
    [XmlEnum("Tips_BonusActivation")]
    [global::ProtoBuf.ProtoEnum(Name = @"Tips_BonusActivation", Value = 2)]
    Tips_BonusActivation = 2,
    /// <summary>
    /// Tips_BonusFormation is 3, so a new kind needs 4 or more to keep existing values intact.
    /// </summary>
    [XmlEnum("Tips_BonusFormation")]
    [global::ProtoBuf.ProtoEnum(Name = @"Tips_BonusFormation", Value = 3)]
        Tips_BonusFormation = 3
  }
}
