/*
 * Resource kinds shared by the binary and XML formats. ProtoEnum Value sets the integer on the
 * wire and XmlEnum sets the text in XML, and either can change without the other.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "EResourceType")]
    [global::ProtoBuf.ProtoContract]
    public enum EResourceType : int
    {
        
        [XmlEnum("RT_None")]
        [global::ProtoBuf.ProtoEnum(Name = @"RT_None", Value = 0)]
        RT_None = 0,
        [XmlEnum("RT_Gold")]
        [global::ProtoBuf.ProtoEnum(Name = @"RT_Gold", Value = 1)]
        RT_Gold = 1,
        [XmlEnum("RT_HP")]
        [global::ProtoBuf.ProtoEnum(Name = @"RT_HP", Value = 2)]
        RT_HP = 2,
        [XmlEnum("RT_MP")]
        [global::ProtoBuf.ProtoEnum(Name = @"RT_MP", Value = 3)]
        RT_MP = 3,
        /// <summary>
        /// Keep the XmlEnum string when renaming a member, because saved XML containing
        /// RT_InfiniteHP reads back only while some member carries that text.
        /// </summary>
        [XmlEnum("RT_InfiniteHP")]
        [global::ProtoBuf.ProtoEnum(Name = @"RT_InfiniteHP", Value = 4)]
        RT_InfiniteHP = 4
  }
}
