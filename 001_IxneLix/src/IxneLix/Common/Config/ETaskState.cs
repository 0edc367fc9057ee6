/*
 * Task states numbered 0 to 5 in declaration order for protobuf-net and XML. TS_None is 0 and the
 * default.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute(TypeName = "ETaskState")]
    [global::ProtoBuf.ProtoContract()]
    public enum ETaskState
  {
      
    [XmlEnum("TS_None")]
    [global::ProtoBuf.ProtoEnum(Name = @"TS_None", Value = 0)]
    TS_None = 0,
    [XmlEnum("TS_Appear")]
    [global::ProtoBuf.ProtoEnum(Name = @"TS_Appear", Value = 1)]
    TS_Appear = 1,
    [XmlEnum("TS_Began")]
    [global::ProtoBuf.ProtoEnum(Name = @"TS_Began", Value = 2)]
    TS_Began = 2,
    [XmlEnum("TS_Suspend")]
    [global::ProtoBuf.ProtoEnum(Name = @"TS_Suspend", Value = 3)]
    TS_Suspend = 3,
    /// <summary>
    /// TS_ParallelClose (4) sits between TS_Suspend and TS_Close. A new state needs a fresh number,
    /// because renumbering would change what stored values mean.
    /// </summary>
    [XmlEnum("TS_ParallelClose")]
    [global::ProtoBuf.ProtoEnum(Name = @"TS_ParallelClose", Value = 4)]
    TS_ParallelClose = 4,
    [XmlEnum("TS_Close")]
    [global::ProtoBuf.ProtoEnum(Name = @"TS_Close", Value = 5)]
        TS_Close = 5
  }
}
