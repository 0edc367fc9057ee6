/*
 * The editor's play-statistics query (MSG_M3BIPanelInfo_Request): the level, which results count
 * (bit 1 << result of each result wanted, 0 for all) and the booster-use filter. Answered with
 * PBBIPanelInfoResponse.
 */
namespace IxneLix.Common.Config
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBBIPanelInfoRequest")]
    public class PBBIPanelInfoRequest
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"level_id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
        public string level_id = "";

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"result_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int result_status = default(int);

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"item_use_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(EBIItemUseStatus.ItemUse_All)]
        public EBIItemUseStatus item_use_status = EBIItemUseStatus.ItemUse_All;
    }
}
