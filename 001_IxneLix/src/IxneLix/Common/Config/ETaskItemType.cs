/*
 * Task item kinds numbered 0 to 4 for protobuf-net and XML. Scenario is 0 and the default.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "ETaskItemType")]
    [global::ProtoBuf.ProtoContract()]
    public enum ETaskItemType
  {
      
    [XmlEnum("Scenario")]
    [global::ProtoBuf.ProtoEnum(Name = @"Scenario", Value = 0)]
    Scenario = 0,
    [XmlEnum("Exploration")]
    [global::ProtoBuf.ProtoEnum(Name = @"Exploration", Value = 1)]
    Exploration = 1,
    [XmlEnum("ExplorationKey")]
    [global::ProtoBuf.ProtoEnum(Name = @"ExplorationKey", Value = 2)]
    ExplorationKey = 2,
    [XmlEnum("ExplorationCamera")]
    [global::ProtoBuf.ProtoEnum(Name = @"ExplorationCamera", Value = 3)]
    ExplorationCamera = 3,
    /// <summary>
    /// The XML text for 4 is exactly "Desgin", taken from XmlEnum. Renaming the member without
    /// keeping that string would stop saved XML from loading.
    /// </summary>
    [XmlEnum("Desgin")]
    [global::ProtoBuf.ProtoEnum(Name = @"Desgin", Value = 4)]
        Desgin = 4
  }
}
