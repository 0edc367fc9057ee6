/*
 * Timer kinds for protobuf-net only. TT_None is 0, so a timer type that was never set reads as
 * none.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
  [global::ProtoBuf.ProtoContract()]
  public enum ETimerType
  {
    
    [global::ProtoBuf.ProtoEnum(Name = @"TT_None", Value = 0)]
    TT_None = 0,
    [global::ProtoBuf.ProtoEnum(Name = @"TT_Normal", Value = 1)]
    TT_Normal = 1,
    [global::ProtoBuf.ProtoEnum(Name = @"TT_AutoRestart", Value = 2)]
        TT_AutoRestart = 2
  }
}
