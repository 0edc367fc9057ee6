/*
 * What limits a level in the editor's goal setting: nothing yet, seconds or steps.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    [XmlType("ELevelLimit")]
    public enum ELevelLimit
    {
        [XmlEnum("none")]
        [ProtoEnum(Name = "none", Value = 0)]
        none = 0,

        [XmlEnum("limit_seconds")]
        [ProtoEnum(Name = "limit_seconds", Value = 1)]
        limit_seconds = 1,

        [XmlEnum("limit_steps")]
        [ProtoEnum(Name = "limit_steps", Value = 2)]
        limit_steps = 2,
    }
}
