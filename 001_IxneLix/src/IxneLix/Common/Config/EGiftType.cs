/*
 * Classifies a gift as good or bad, with e_Gift_None at zero for an unset field.
 */
using ProtoBuf;
namespace IxneLix.Common.Config{
	[global::ProtoBuf.ProtoContract()]
	public enum EGiftType
	{
		
		[global::ProtoBuf.ProtoEnum(Name="e_Gift_None", Value=0)]
		e_Gift_None = 0,
		
		[global::ProtoBuf.ProtoEnum(Name="e_Gift_Good", Value=1)]
		e_Gift_Good = 1,
		
		[global::ProtoBuf.ProtoEnum(Name="e_Gift_Bad", Value=2)]
		e_Gift_Bad = 2,
	}
}
