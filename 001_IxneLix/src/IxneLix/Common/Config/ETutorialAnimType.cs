/*
 * Tutorial animation kinds, written as integers for protobuf-net and as names for XmlSerializer.
 * TA_Static is 0 and the default.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "ETutorialAnimType")]
    [global::ProtoBuf.ProtoContract()]
    public enum ETutorialAnimType
  {
      
    [XmlEnum("TA_Static")]
    [global::ProtoBuf.ProtoEnum(Name = @"TA_Static", Value = 0)]
    TA_Static = 0,
    [XmlEnum("TA_Left")]
    [global::ProtoBuf.ProtoEnum(Name = @"TA_Left", Value = 1)]
    TA_Left = 1,
    [XmlEnum("TA_Right")]
    [global::ProtoBuf.ProtoEnum(Name = @"TA_Right", Value = 2)]
    TA_Right = 2,
    [XmlEnum("TA_Up")]
    [global::ProtoBuf.ProtoEnum(Name = @"TA_Up", Value = 3)]
    TA_Up = 3,
    [XmlEnum("TA_Down")]
    [global::ProtoBuf.ProtoEnum(Name = @"TA_Down", Value = 4)]
    TA_Down = 4,
    /// <summary>
    /// TA_Rot is 5, after the four directions at 1 to 4. A new kind needs 6 or more so that stored
    /// values keep their meaning.
    /// </summary>
    [XmlEnum("TA_Rot")]
    [global::ProtoBuf.ProtoEnum(Name = @"TA_Rot", Value = 5)]
        TA_Rot = 5
  }
}
