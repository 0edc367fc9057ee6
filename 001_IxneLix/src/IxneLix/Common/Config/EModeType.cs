/*
 * Two mode codes for protobuf-net. Neither is 0, so default(EModeType) is an unnamed value.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public enum EModeType
  {
      
    [global::ProtoBuf.ProtoEnum(Name = @"Mode_Base", Value = 1)]
    Mode_Base = 1,
    [global::ProtoBuf.ProtoEnum(Name = @"Mode_Hard", Value = 2)]
        Mode_Hard = 2
  }
}
