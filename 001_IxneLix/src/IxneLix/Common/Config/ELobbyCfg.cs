/*
 * Names six lobby tiers in rising numeric order from 0 to 5, which protobuf carries as those
 * integers.
 */
using ProtoBuf;
namespace IxneLix.Common.Config{
	[global::ProtoBuf.ProtoContract()]
	public enum ELobbyCfg
	{
		
		/// <summary>
		/// e_CaiNiao holds zero, the value an unset field reads as.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name="e_CaiNiao", Value=0)]
		e_CaiNiao = 0,
		
		[global::ProtoBuf.ProtoEnum(Name="e_PingMin", Value=1)]
		e_PingMin = 1,
		
		[global::ProtoBuf.ProtoEnum(Name="e_FuShang", Value=2)]
		e_FuShang = 2,
		
		[global::ProtoBuf.ProtoEnum(Name="e_TuHao", Value=3)]
		e_TuHao = 3,
		
		[global::ProtoBuf.ProtoEnum(Name="e_ZunJue", Value=4)]
		e_ZunJue = 4,
		
		[global::ProtoBuf.ProtoEnum(Name="e_DiWang", Value=5)]
		e_DiWang = 5,
	}
}
