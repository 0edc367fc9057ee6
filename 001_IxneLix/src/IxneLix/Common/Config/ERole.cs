/*
 * Access roles numbered 0 to 2. Guest is 0, so default(ERole) and a role field that was never
 * assigned both read as Guest.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "ERole")]
    [global::ProtoBuf.ProtoContract]
    public enum ERole : int
    {
        
        [XmlEnum("Guest")]
        [global::ProtoBuf.ProtoEnum(Name = @"Guest", Value = 0)]
        Guest = 0,
        [XmlEnum("Designer")]
        [global::ProtoBuf.ProtoEnum(Name = @"Designer", Value = 1)]
        Designer = 1,
        [XmlEnum("Admin")]
        [global::ProtoBuf.ProtoEnum(Name = @"Admin", Value = 2)]
        Admin = 2
  }
}
