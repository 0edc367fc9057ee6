/*
 * The booster-use filter of the editor's play statistics query, in the order of its dropdown: all plays,
 * plays that used boosters, plays that did not.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    [XmlType("EBIItemUseStatus")]
    public enum EBIItemUseStatus
    {
        [XmlEnum("ItemUse_All")]
        [ProtoEnum(Name = "ItemUse_All", Value = 0)]
        ItemUse_All = 0,

        [XmlEnum("ItemUse_Used")]
        [ProtoEnum(Name = "ItemUse_Used", Value = 1)]
        ItemUse_Used = 1,

        [XmlEnum("ItemUse_NotUsed")]
        [ProtoEnum(Name = "ItemUse_NotUsed", Value = 2)]
        ItemUse_NotUsed = 2,
    }
}
