/*
 * Numbers every request, response and notice message, and protobuf-net writes each one as the
 * integer in its ProtoEnum Value, not by its position in the list. The values follow plain
 * arithmetic. Each response is its request plus 4096, so MSG_M3LevelSync_Request 131072 pairs with
 * 135168. Requests sit in blocks of 65536 whose multiplier equals an EModuleTypeIndex value: 65536
 * × 1 for MOD_Login, × 2 for MOD_Editor and × 3 for MOD_BI. Declaration order does not matter, but
 * a new value has to keep these steps and stay distinct.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// The wire carries only the member integers. Renaming a member leaves stored messages
    /// readable, but changing a Value breaks both ends.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"EMessageId")]
  public enum EMessageId
  {
      
    /// <summary>
    /// Login block: the request is 65536 and the response is 65536 + 4096 = 69632.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_EditorLogin_Request", Value = 65536)]
    MSG_EditorLogin_Request = 65536,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_EditorLogin_Response", Value = 69632)]
    MSG_EditorLogin_Response = 69632,
    /// <summary>
    /// Offsets inside a block count up from zero. JoinGame uses offset 3 on both sides, giving
    /// 65539 and 69635.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_JoinGame_Request", Value = 65539)]
    MSG_JoinGame_Request = 65539,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_JoinGame_Response", Value = 69635)]
    MSG_JoinGame_Response = 69635,
    /// <summary>
    /// Level operations start at 131072 and use offsets 0 to 15, which are listed out of numeric
    /// order. For example, Create (131074) and Copy (131075) come after Unlock (131076).
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelSync_Request", Value = 131072)]
    MSG_M3LevelSync_Request = 131072,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelSync_Response", Value = 135168)]
    MSG_M3LevelSync_Response = 135168,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelLock_Request", Value = 131073)]
    MSG_M3LevelLock_Request = 131073,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelLock_Response", Value = 135169)]
    MSG_M3LevelLock_Response = 135169,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelUnlock_Request", Value = 131076)]
    MSG_M3LevelUnlock_Request = 131076,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelUnlock_Response", Value = 135172)]
    MSG_M3LevelUnlock_Response = 135172,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelCreate_Request", Value = 131074)]
    MSG_M3LevelCreate_Request = 131074,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelCreate_Response", Value = 135170)]
    MSG_M3LevelCreate_Response = 135170,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelCopy_Request", Value = 131075)]
    MSG_M3LevelCopy_Request = 131075,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelCopy_Response", Value = 135171)]
    MSG_M3LevelCopy_Response = 135171,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LeveDelete_Request", Value = 131077)]
    MSG_M3LeveDelete_Request = 131077,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LeveDelete_Response", Value = 135173)]
    MSG_M3LeveDelete_Response = 135173,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LeveMove_Request", Value = 131078)]
    MSG_M3LeveMove_Request = 131078,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LeveMove_Response", Value = 135174)]
    MSG_M3LeveMove_Response = 135174,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelVerify_Request", Value = 131079)]
    MSG_M3LevelVerify_Request = 131079,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelVerify_Response", Value = 135175)]
    MSG_M3LevelVerify_Response = 135175,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelSetting_Request", Value = 131080)]
    MSG_M3LevelSetting_Request = 131080,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelSetting_Response", Value = 135176)]
    MSG_M3LevelSetting_Response = 135176,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelImport_Request", Value = 131081)]
    MSG_M3LevelImport_Request = 131081,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelImport_Response", Value = 135177)]
    MSG_M3LevelImport_Response = 135177,
    /// <summary>
    /// Offset 10. No member of this enum takes the matching response value 135178.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelCopyLock_Request", Value = 131082)]
    MSG_M3LevelCopyLock_Request = 131082,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelBatchDelete_Request", Value = 131083)]
    MSG_M3LevelBatchDelete_Request = 131083,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelBatchDelete_Response", Value = 135179)]
    MSG_M3LevelBatchDelete_Response = 135179,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelBatchUnlock_Request", Value = 131084)]
    MSG_M3LevelBatchUnlock_Request = 131084,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelBatchUnlock_Response", Value = 135180)]
    MSG_M3LevelBatchUnlock_Response = 135180,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LeveBatchMove_Request", Value = 131085)]
    MSG_M3LeveBatchMove_Request = 131085,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LeveBatchMove_Response", Value = 135181)]
    MSG_M3LeveBatchMove_Response = 135181,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelBatchCopy_Request", Value = 131086)]
    MSG_M3LevelBatchCopy_Request = 131086,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelBatchCopy_Response", Value = 135182)]
    MSG_M3LevelBatchCopy_Response = 135182,
    /// <summary>
    /// Offset 15. No member takes 135183.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3LevelModifySync_Request", Value = 131087)]
    MSG_M3LevelModifySync_Request = 131087,
    /// <summary>
    /// Third block: 196608 = 3 × 65536, with its response at 200704.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3BIPanelInfo_Request", Value = 196608)]
    MSG_M3BIPanelInfo_Request = 196608,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_M3BIPanelInfo_Response", Value = 200704)]
    MSG_M3BIPanelInfo_Response = 200704,
    /// <summary>
    /// 268566530 equals 4098 × 65536 + 2, the same multiplier-plus-offset form using
    /// MOD_SceneModule's 4098. The response adds the usual 4096 to give 268570626.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_Ping_Request", Value = 268566530)]
    MSG_Ping_Request = 268566530,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_Ping_Response", Value = 268570626)]
    MSG_Ping_Response = 268570626,
    /// <summary>
    /// 251658240 is 0x0F000000, so only the top byte is set. The two notices below are this value
    /// plus 1 and plus 2.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_ClientInternal_Mask", Value = 251658240)]
    MSG_ClientInternal_Mask = 251658240,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_NetConnectFail_Notice", Value = 251658241)]
    MSG_NetConnectFail_Notice = 251658241,
    [global::ProtoBuf.ProtoEnum(Name = @"MSG_NetDisconnected_Notice", Value = 251658242)]
    MSG_NetDisconnected_Notice = 251658242
  }
}
