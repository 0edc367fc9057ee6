/*
 * Kinds of replay log entry for protobuf-net and XML. Numbering starts at 1, so
 * default(EReplayLogType) is 0 and matches none of Swap, Booster or Cheat.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "EReplayLogType")]
    [global::ProtoBuf.ProtoContract()]
    public enum EReplayLogType
  {
      
    [XmlEnum("RT_Swap")]
    [global::ProtoBuf.ProtoEnum(Name = @"RT_Swap", Value = 1)]
    RT_Swap = 1,

    [XmlEnum("RT_Booster")]
	[global::ProtoBuf.ProtoEnum(Name = @"RT_Booster", Value = 2)]
	RT_Booster = 2,

    [XmlEnum("RT_Cheat")]
	[global::ProtoBuf.ProtoEnum(Name = @"RT_Cheat", Value = 3)]
        RT_Cheat = 3
  }
}
