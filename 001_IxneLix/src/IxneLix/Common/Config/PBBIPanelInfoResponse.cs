/*
 * The level server's answer to a play-statistics query: base figures (version, plays, success rate,
 * reshuffles, quits), the average progress at each step of the goal, booster use, the averages of won
 * plays and of failed plays with the targets left on average.
 */
namespace IxneLix.Common.Config
{
    /// <summary>
    /// Top-level reply whose five parts are each optional sub-messages; a part the server leaves
    /// out stays null after reading, so every one needs a null check before use.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBBIPanelInfoResponse")]
    public class PBBIPanelInfoResponse
    {
        /// <summary>
        /// Tag 1; with DefaultValue(null), a null part is not written and an absent one reads back
        /// as null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"base_info", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
        public PBBIBaseInfo base_info = null;

        /// <summary>
        /// Tag 2; reads as null when the reply leaves it out.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"avg_progress", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
        public PBBIAvgProgress avg_progress = null;

        /// <summary>
        /// Tag 3; shares the name item_use_status with the request's filter field but is a separate
        /// message type, PBBIItemUseStatus.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"item_use_status", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
        public PBBIItemUseStatus item_use_status = null;

        /// <summary>
        /// Tag 4; null when absent, as are tags 3 and 5.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"success_info", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
        public PBBISuccessInfo success_info = null;

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"failed_info", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
        public PBBIFailedInfo failed_info = null;
    }

    /// <summary>
    /// Every field here has a zero or empty default, so a figure the server omits reads as 0 or ""
    /// rather than failing.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBBIBaseInfo")]
    public class PBBIBaseInfo
    {
        /// <summary>
        /// Kept as a string; the empty default is not written on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"level_version", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
        public string level_version = "";

        /// <summary>
        /// Plain varint (TwosComplement, not ZigZag), so a non-negative count is cheap while a
        /// negative value would take ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"challenge_cnt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int challenge_cnt = default(int);

        /// <summary>
        /// The spelling sucess_percent is only the schema name; tag 3 is what goes on the wire, so
        /// the property can be renamed without breaking stored or sent data.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"sucess_percent", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float sucess_percent = default(float);

        /// <summary>
        /// A fixed 32-bit float like every average here; 0 when the field is absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"avg_reshuffle", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float avg_reshuffle = default(float);

        /// <summary>
        /// Tags 5 and 6 follow the same fixed-float rule; the names avg_dispare and fuuu_percent
        /// are schema names only.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"avg_dispare", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float avg_dispare = default(float);

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"fuuu_percent", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float fuuu_percent = default(float);
    }

    /// <summary>
    /// Wraps a single repeated float so the reply can carry the list as one optional part.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBBIAvgProgress")]
    public class PBBIAvgProgress
    {
        /// <summary>
        /// Readonly and pre-created: protobuf-net fills it by adding to this list rather than
        /// replacing it, and without IsPacked each value goes out with its own tag, five bytes per
        /// entry.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"avg_progress_list", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public readonly global::System.Collections.Generic.List<float> avg_progress_list = new global::System.Collections.Generic.List<float>();
    }

    /// <summary>
    /// A total count plus a list of (booster_type, num) pairs.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBBIItemUseStatus")]
    public class PBBIItemUseStatus
    {
        /// <summary>
        /// Varint-encoded; 0 when absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"use_cnt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int use_cnt = default(int);

        /// <summary>
        /// Filled by adding on read, like avg_progress_list; entries arrive in the order the server
        /// wrote them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"item_useinfo_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public readonly global::System.Collections.Generic.List<PBBIItemUseInfo> item_useinfo_list = new global::System.Collections.Generic.List<PBBIItemUseInfo>();
    }

    /// <summary>
    /// One booster line: its type code and its num count, both varints.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBBIItemUseInfo")]
    public class PBBIItemUseInfo
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"booster_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int booster_type = default(int);

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int num = default(int);
    }

    /// <summary>
    /// All three fields are fixed 32-bit floats that read as 0 when the server omits them.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBBISuccessInfo")]
    public class PBBISuccessInfo
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"avg_time", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float avg_time = default(float);

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"avg_remain_step", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float avg_remain_step = default(float);

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"avg_coin_num", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float avg_coin_num = default(float);
    }

    /// <summary>
    /// A quit count as a varint, a quit share as a float, and a list of per-target averages.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBBIFailedInfo")]
    public class PBBIFailedInfo
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"quit_cnt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int quit_cnt = default(int);

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"quit_percent", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float quit_percent = default(float);

        /// <summary>
        /// Readonly list filled by adding; each entry is a nested PBBITargetRemain message written
        /// under tag 3.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"avg_targetremain_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public readonly global::System.Collections.Generic.List<PBBITargetRemain> avg_targetremain_list = new global::System.Collections.Generic.List<PBBITargetRemain>();
    }

    /// <summary>
    /// Pairs a target type code with the average left of it; target_type is a varint int and
    /// avg_remain a fixed float.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PBBITargetRemain")]
    public class PBBITargetRemain
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"target_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int target_type = default(int);

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"avg_remain", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float avg_remain = default(float);
    }
}
