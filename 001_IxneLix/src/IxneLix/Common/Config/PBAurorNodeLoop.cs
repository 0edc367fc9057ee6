/*
 * The data of a storyline loop node: how many times it loops before it is done.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBAurorNodeLoop")]
    [ProtoContract()]
    public class PBAurorNodeLoop
    {
        [XmlAttribute("count")]
        [ProtoMember(1)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }
        private int _count;

        public override string ToString()
        {
            return string.Format("[PBAurorNodeLoop]{{count:{0}}}", count);
        }
    }
}
