/*
 * The kind of an actor part in a player template. No member is named by the code.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    [XmlType("EActorElementType")]
    public enum EActorElementType
    {
        [XmlEnum("AE_None")]
        [ProtoEnum(Name = "AE_None", Value = 0)]
        AE_None = 0,
    }
}
