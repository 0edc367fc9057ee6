/*
 * The bonus a chip is: none for ordinary chips, else a rocket, the bomb, the kite or the rainbow.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    [XmlType("EBonusType")]
    public enum EBonusType
    {
        [XmlEnum("Bonus_None")]
        [ProtoEnum(Name = "Bonus_None", Value = 0)]
        Bonus_None = 0,

        [XmlEnum("Bonus_HRocket")]
        [ProtoEnum(Name = "Bonus_HRocket", Value = 1)]
        Bonus_HRocket = 1,

        [XmlEnum("Bonus_VRocket")]
        [ProtoEnum(Name = "Bonus_VRocket", Value = 2)]
        Bonus_VRocket = 2,

        [XmlEnum("Bonus_Bomb")]
        [ProtoEnum(Name = "Bonus_Bomb", Value = 3)]
        Bonus_Bomb = 3,

        [XmlEnum("Bonus_Kite")]
        [ProtoEnum(Name = "Bonus_Kite", Value = 4)]
        Bonus_Kite = 4,

        [XmlEnum("Bonus_Rainbow")]
        [ProtoEnum(Name = "Bonus_Rainbow", Value = 5)]
        Bonus_Rainbow = 5,
    }
}
