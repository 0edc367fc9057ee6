/*
 * Holds one swap-tips config entry for XmlSerializer and protobuf-net: a string level_id, an
 * ESwapTipsType, and two unsigned values named priority and weight. All four map to XML attributes
 * and to protobuf tags 1 to 4, and ToString prints them on one line.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;


namespace IxneLix.Common.Config
{
	[Serializable, ProtoBuf.ProtoContract(Name=@"PBSwapTipsInfo")]
	[XmlTypeAttribute(TypeName="PBSwapTipsInfo")]
	public class PBSwapTipsInfo
	{
		
		[global::System.Xml.Serialization.XmlAttributeAttribute("level_id")]
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"level_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string level_id
		{
			get { return _level_id; }
			set { _level_id = value; }
		}
		private string _level_id = default(string);

		[global::System.Xml.Serialization.XmlAttributeAttribute("type")]
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public ESwapTipsType type
		{
			get { return _type; }
			set { _type = value; }
		}
		/// <summary>
		/// Starts at Tips_Match3, so an entry whose input omits type keeps that member.
		/// </summary>
		private ESwapTipsType _type = ESwapTipsType.Tips_Match3;

		[global::System.Xml.Serialization.XmlAttributeAttribute("priority")]
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"priority", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint priority
		{
			get { return _priority; }
			set { _priority = value; }
		}
		/// <summary>
		/// Stored as a uint varint, so priority and weight cannot be negative. A value such as 200
		/// takes two bytes after its one-byte key.
		/// </summary>
		private uint _priority = default(uint);

		[global::System.Xml.Serialization.XmlAttributeAttribute("weight")]
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"weight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint weight
		{
			get { return _weight; }
			set { _weight = value; }
		}
		private uint _weight = default(uint);

		public override string ToString()
		{
			return string.Format("[PBSwapTipsInfo]{{level_id:{0}, type:{1}, priority:{2}, weight:{3}}}", level_id, type, priority, weight);
		}
	}
}
