/*
 * Background colour codes, written as integers by protobuf-net and as the XmlEnum text by
 * XmlSerializer.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "ENameBG")]
    [global::ProtoBuf.ProtoContract]
    public enum ENameBG : int
    {
        
        [XmlEnum("Blue")]
        [global::ProtoBuf.ProtoEnum(Name = @"Blue", Value = 0)]
        Blue = 0,
        [XmlEnum("Purple")]
        [global::ProtoBuf.ProtoEnum(Name = @"Purple", Value = 1)]
        Purple = 1,
        /// <summary>
        /// Value 2 is skipped, so Green is 3. Casting 2 to ENameBG gives an unnamed value.
        /// </summary>
        [XmlEnum("Green")]
        [global::ProtoBuf.ProtoEnum(Name = @"Green", Value = 3)]
        Green = 3
    }
}
