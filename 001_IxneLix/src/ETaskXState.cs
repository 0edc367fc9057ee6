/*
 * The state of a task record (PBTaskRecord). Global, as its callers are. No member is named by the
 * code.
 */
using ProtoBuf;
using System.Xml.Serialization;

[ProtoContract()]
[XmlType("ETaskXState")]
public enum ETaskXState
{
    [XmlEnum("TXS_None")]
    [ProtoEnum(Name = "TXS_None", Value = 0)]
    TXS_None = 0,
}
