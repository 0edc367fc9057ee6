/*
 * Names the kinds of move record kept for a match-3 board: a swap, a clear or a replace, readable
 * from protobuf numbers or XML text.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config{
	[global::ProtoBuf.ProtoContract()]
	[global::System.Xml.Serialization.XmlType("EMatch3RecordType")]
	public enum EMatch3RecordType
	{
		
		/// <summary>
		/// MR_Swap at zero is what an unset field reads as.
		/// </summary>
		[global::System.Xml.Serialization.XmlEnum("MR_Swap")]
		[global::ProtoBuf.ProtoEnum(Name="MR_Swap", Value=0)]
		MR_Swap = 0,
		
		[global::System.Xml.Serialization.XmlEnum("MR_Clear")]
		[global::ProtoBuf.ProtoEnum(Name="MR_Clear", Value=1)]
		MR_Clear = 1,
		
		[global::System.Xml.Serialization.XmlEnum("MR_Replace")]
		[global::ProtoBuf.ProtoEnum(Name="MR_Replace", Value=2)]
		MR_Replace = 2,
	}
}
