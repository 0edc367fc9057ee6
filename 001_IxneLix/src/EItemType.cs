/*
 * The kind of an item (PBItemSheet, PBPackedItem, the task rewards). Global, as its callers are.
 * No member is named by the code.
 */
using ProtoBuf;
using System.Xml.Serialization;

[ProtoContract()]
[XmlType("EItemType")]
public enum EItemType
{
    [XmlEnum("IT_None")]
    [ProtoEnum(Name = "IT_None", Value = 0)]
    IT_None = 0,
}
