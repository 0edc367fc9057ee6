/*
 * Declares protobuf-net message contracts for an editor login reply and a ping exchange. Every
 * member is optional and tagged by a fixed field number, so renaming a C# field keeps the wire
 * format but changing a number breaks it.
 */
namespace IxneLix.Common.Config
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;

    [ProtoContract(Name = "PBEditorLoginResponse")]
    [Serializable]
	public class PBEditorLoginResponse
	{ 
        /// <summary>
        /// protobuf-net skips writing a member whose value equals its DefaultValue, so an empty
        /// token goes out as absent and reads back as empty.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = "token", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string token = string.Empty;

        [ProtoMember(2, IsRequired = false, Name="role", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(ERole.Guest)]
		public ERole role;

        [ProtoMember(3, IsRequired = false, Name="id_prefix", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string id_prefix = string.Empty;

        [ProtoMember(4, IsRequired = false, Name="account", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string account = string.Empty;
	}

    [ProtoContract(Name = "PBPingMessage")]
    [Serializable]
    public class PBPingMessage
    {
        /// <summary>
        /// TwosComplement writes plain varints, so a negative time costs ten bytes on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = "send_time", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(0)]
        public int send_time;

        [ProtoMember(2, IsRequired = false, Name = "recv_time", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(0)]
        public int recv_time;
	}
}
