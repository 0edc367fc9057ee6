/*
 * Pairs an EResourceType with a count under XML attributes and protobuf tags 1 and 2; PBProp keeps
 * a list of these as its resources.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBResourceItem"), ProtoContract]
    public class PBResourceItem
    {
        private EResourceType _type = default(EResourceType);
        [XmlAttribute("type"), ProtoMember(1)]
        public EResourceType type
        {
            get { return _type; }
            set { _type = value; }
        }

        private int _num = default(int);
        [XmlAttribute("num"), ProtoMember(2)]
        public int num
        {
            get { return _num; }
            set { _num = value; }
        }

        /// <summary>
        /// The {0} placeholder prints a defined enum value by name and any other value as its
        /// number.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBResourceItem]{{type:{0}, num:{1}}}", type, num);
        }
    }
}
