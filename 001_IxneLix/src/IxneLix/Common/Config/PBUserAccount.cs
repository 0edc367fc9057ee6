/*
 * The account part of a player profile. Nothing in the client reads its members.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBUserAccount")]
    [ProtoContract()]
    public class PBUserAccount
    {
    }
}
