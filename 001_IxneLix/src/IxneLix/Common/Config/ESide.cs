/*
 * Eight sides plus a none marker, stored as integers by protobuf-net and as names by
 * XmlSerializer.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "ESide")]
    [global::ProtoBuf.ProtoContract()]
    public enum ESide
  {
      
    /// <summary>
    /// Side_None is 8, outside the 0 to 7 run. As a result, default(ESide) is Side_Bottom, not
    /// Side_None, and a new field holds Side_Bottom until it is set.
    /// </summary>
    [XmlEnum("Side_None")]
    [global::ProtoBuf.ProtoEnum(Name = @"Side_None", Value = 8)]
    Side_None = 8,
    /// <summary>
    /// Each side has a fixed value from 0 to 7, and the values do not follow the listing order by
    /// name. Renumbering any of them would change what both stored formats mean.
    /// </summary>
    [XmlEnum("Side_Bottom")]
    [global::ProtoBuf.ProtoEnum(Name = @"Side_Bottom", Value = 0)]
    Side_Bottom = 0,
    [XmlEnum("Side_TopRight")]
    [global::ProtoBuf.ProtoEnum(Name = @"Side_TopRight", Value = 1)]
    Side_TopRight = 1,
    [XmlEnum("Side_Right")]
    [global::ProtoBuf.ProtoEnum(Name = @"Side_Right", Value = 2)]
    Side_Right = 2,
    [XmlEnum("Side_BottomRight")]
    [global::ProtoBuf.ProtoEnum(Name = @"Side_BottomRight", Value = 3)]
    Side_BottomRight = 3,
    [XmlEnum("Side_Top")]
    [global::ProtoBuf.ProtoEnum(Name = @"Side_Top", Value = 4)]
    Side_Top = 4,
    [XmlEnum("Side_BottomLeft")]
    [global::ProtoBuf.ProtoEnum(Name = @"Side_BottomLeft", Value = 5)]
    Side_BottomLeft = 5,
    [XmlEnum("Side_Left")]
    [global::ProtoBuf.ProtoEnum(Name = @"Side_Left", Value = 6)]
    Side_Left = 6,
    [XmlEnum("Side_TopLeft")]
    [global::ProtoBuf.ProtoEnum(Name = @"Side_TopLeft", Value = 7)]
        Side_TopLeft = 7,
    /// <summary>
    /// Another name for Side_Bottom (the game's gravity code says down); not a value of its own in
    /// either format, so data keeps reading and writing Side_Bottom.
    /// </summary>
    [XmlIgnore]
    [global::ProtoBuf.ProtoIgnore]
        Side_Down = Side_Bottom
  }
}
