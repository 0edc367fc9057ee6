/*
 * Buy tags for protobuf-net only. e_Buy_None is 0 and the default, e_Hot is 1 and e_New is 2.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public enum EbuyType
  {
    
    [global::ProtoBuf.ProtoEnum(Name = @"e_Buy_None", Value = 0)]
    e_Buy_None = 0,
    [global::ProtoBuf.ProtoEnum(Name = @"e_Hot", Value = 1)]
    e_Hot = 1,
    [global::ProtoBuf.ProtoEnum(Name = @"e_New", Value = 2)]
        e_New = 2
  }
}
