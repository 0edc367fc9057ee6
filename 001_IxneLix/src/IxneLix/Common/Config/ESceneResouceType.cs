/*
 * Scene resource kinds numbered 1 to 3 for protobuf-net and XML. No member is 0, so
 * default(ESceneResouceType) names none of them.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "ESceneResouceType")]
    [global::ProtoBuf.ProtoContract()]
    public enum ESceneResouceType
  {
      
    [XmlEnum("SceneRT_GO")]
    [global::ProtoBuf.ProtoEnum(Name = @"SceneRT_GO", Value = 1)]
    SceneRT_GO = 1,
    [XmlEnum("SceneRT_Item")]
    [global::ProtoBuf.ProtoEnum(Name = @"SceneRT_Item", Value = 2)]
    SceneRT_Item = 2,
    [XmlEnum("SceneRT_Npc")]
    [global::ProtoBuf.ProtoEnum(Name = @"SceneRT_Npc", Value = 3)]
        SceneRT_Npc = 3
  }
}
