/*
 * Kinds of scene item, stored in protobuf and XML form, with SceneItem_None as 0 and the default.
 * Npc is 2 here but 3 in ESceneResouceType, so a cast between the two enums changes the meaning.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "ESceneItemType")]
    [global::ProtoBuf.ProtoContract()]
    public enum ESceneItemType
  {
      
    [XmlEnum("SceneItem_None")]
    [global::ProtoBuf.ProtoEnum(Name = @"SceneItem_None", Value = 0)]
    SceneItem_None = 0,
    [XmlEnum("SceneItem_Material")]
    [global::ProtoBuf.ProtoEnum(Name = @"SceneItem_Material", Value = 1)]
    SceneItem_Material = 1,
    [XmlEnum("SceneItem_Npc")]
    [global::ProtoBuf.ProtoEnum(Name = @"SceneItem_Npc", Value = 2)]
        SceneItem_Npc = 2
  }
}
