/*
 * Outcome of a play, stored in protobuf and XML. None is 0, so default(EPlayResult) means None
 * rather than Fail.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "EPlayResult")]
    [global::ProtoBuf.ProtoContract()]
    public enum EPlayResult
  {
      
    [XmlEnum("None")]
    [global::ProtoBuf.ProtoEnum(Name = @"None", Value = 0)]
    None = 0,
    [XmlEnum("Success")]
    [global::ProtoBuf.ProtoEnum(Name = @"Success", Value = 1)]
    Success = 1,
    [XmlEnum("Fail")]
    [global::ProtoBuf.ProtoEnum(Name = @"Fail", Value = 2)]
        Fail = 2
  }
}
