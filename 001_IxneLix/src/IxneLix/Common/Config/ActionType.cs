/*
 * The kind of a character action (PBCharacterAction.type). No member is named by the code.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    [XmlType("ActionType")]
    public enum ActionType
    {
        [XmlEnum("AT_None")]
        [ProtoEnum(Name = "AT_None", Value = 0)]
        AT_None = 0,
    }
}
