/*
 * Module numbers for protobuf-net, starting at 1, so default(EModuleTypeIndex) names no member.
 * MOD_SceneModule's 4098 breaks the 1 to 3 run.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract(Name = @"EModuleTypeIndex")]
  public enum EModuleTypeIndex
  {

    [global::ProtoBuf.ProtoEnum(Name = @"MOD_Login", Value = 1)]
    MOD_Login = 1,
    [global::ProtoBuf.ProtoEnum(Name = @"MOD_Editor", Value = 2)]
    MOD_Editor = 2,
    [global::ProtoBuf.ProtoEnum(Name = @"MOD_BI", Value = 3)]
    MOD_BI = 3,
    [global::ProtoBuf.ProtoEnum(Name = @"MOD_SceneModule", Value = 4098)]
        MOD_SceneModule = 4098
  }
}
