/*
 * The event a task step or trigger waits for. Global, as its callers are. No member is named by
 * the code.
 */
using ProtoBuf;
using System.Xml.Serialization;

[ProtoContract()]
[XmlType("ETriggerEvent")]
public enum ETriggerEvent
{
    [XmlEnum("TE_None")]
    [ProtoEnum(Name = "TE_None", Value = 0)]
    TE_None = 0,
}
