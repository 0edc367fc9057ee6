/*
 * The attach points on an actor's skeleton; the value is the bone's index on the actor.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    [XmlType("EStickBone")]
    public enum EStickBone
    {
        [XmlEnum("fx_Head")]
        [ProtoEnum(Name = "fx_Head", Value = 0)]
        fx_Head = 0,

        [XmlEnum("fx_WeaponL01")]
        [ProtoEnum(Name = "fx_WeaponL01", Value = 1)]
        fx_WeaponL01 = 1,

        [XmlEnum("fx_WeaponR01")]
        [ProtoEnum(Name = "fx_WeaponR01", Value = 2)]
        fx_WeaponR01 = 2,
    }
}
