/*
 * One entry of the rewards table (PBRewards). Nothing in the client reads its members.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBReward")]
    [ProtoContract()]
    public class PBReward
    {
    }
}
