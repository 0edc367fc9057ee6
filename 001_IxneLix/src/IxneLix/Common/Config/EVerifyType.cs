/*
 * Verification kinds named after the create, move, copy and lock operations, numbered 0 to 3 for
 * protobuf-net and XML.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "EVerifyType")]
    [global::ProtoBuf.ProtoContract()]
    public enum EVerifyType
  {
      
    /// <summary>
    /// E_Verify_Create is 0 and so also the default, which means a verify type that was never set
    /// reads as Create.
    /// </summary>
    [XmlEnum("E_Verify_Create")]
    [global::ProtoBuf.ProtoEnum(Name = @"E_Verify_Create", Value = 0)]
    E_Verify_Create = 0,
    [XmlEnum("E_Verify_Move")]
    [global::ProtoBuf.ProtoEnum(Name = @"E_Verify_Move", Value = 1)]
    E_Verify_Move = 1,
    [XmlEnum("E_Verify_Copy")]
    [global::ProtoBuf.ProtoEnum(Name = @"E_Verify_Copy", Value = 2)]
    E_Verify_Copy = 2,
    [XmlEnum("E_Verify_Lock")]
    [global::ProtoBuf.ProtoEnum(Name = @"E_Verify_Lock", Value = 3)]
        E_Verify_Lock = 3
  }
}
