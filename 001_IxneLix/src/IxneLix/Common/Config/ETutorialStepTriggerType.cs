/*
 * Tutorial step triggers numbered 1 to 4 for protobuf-net and XML. No member is 0, so
 * default(ETutorialStepTriggerType) matches none of the four triggers.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "ETutorialStepTriggerType")]
    [global::ProtoBuf.ProtoContract()]
    public enum ETutorialStepTriggerType
  {
      
    [XmlEnum("ET_Level")]
    [global::ProtoBuf.ProtoEnum(Name = @"ET_Level", Value = 1)]
    ET_Level = 1,
    [XmlEnum("ET_Task")]
    [global::ProtoBuf.ProtoEnum(Name = @"ET_Task", Value = 2)]
    ET_Task = 2,
    [XmlEnum("ET_Opera")]
    [global::ProtoBuf.ProtoEnum(Name = @"ET_Opera", Value = 3)]
    ET_Opera = 3,
    [XmlEnum("ET_Click")]
    [global::ProtoBuf.ProtoEnum(Name = @"ET_Click", Value = 4)]
        ET_Click = 4
  }
}
