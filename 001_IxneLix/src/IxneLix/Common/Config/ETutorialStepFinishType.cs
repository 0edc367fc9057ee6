/*
 * Ways a tutorial step finishes, numbered 0 to 3 for both formats. TS_Move is 0, so
 * default(ETutorialStepFinishType) is TS_Move. The TS_ prefix also appears in ETaskState, but the
 * numbers are unrelated.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "ETutorialStepFinishType")]
    [global::ProtoBuf.ProtoContract()]
    public enum ETutorialStepFinishType
  {
      
    [XmlEnum("TS_Move")]
    [global::ProtoBuf.ProtoEnum(Name = @"TS_Move", Value = 0)]
    TS_Move = 0,
    [XmlEnum("TS_Click")]
    [global::ProtoBuf.ProtoEnum(Name = @"TS_Click", Value = 1)]
    TS_Click = 1,
    [XmlEnum("TS_Item")]
    [global::ProtoBuf.ProtoEnum(Name = @"TS_Item", Value = 2)]
    TS_Item = 2,
    [XmlEnum("TS_ItemUse")]
    [global::ProtoBuf.ProtoEnum(Name = @"TS_ItemUse", Value = 3)]
        TS_ItemUse = 3,
    [XmlEnum("tap")]
    [global::ProtoBuf.ProtoEnum(Name = @"tap", Value = 4)]
        tap = 4
  }
}
