/*
 * Gives an EResourceType an initial count and a comment, stored as XML attributes and under
 * protobuf tags 1–3, and prints all three in one line.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBResource"), ProtoContract]
    public class PBResource
    {
        /// <summary>
        /// Starts at the enum's numeric zero; XmlSerializer writes enum values in the type
        /// attribute by member name, and ToString prints the name as well when the value is a
        /// defined member.
        /// </summary>
        private EResourceType _type = default(EResourceType);
        [XmlAttribute("type"), ProtoMember(1)]
        public EResourceType type
        {
            get { return _type; }
            set { _type = value; }
        }

        private int _init_num = default(int);
        [XmlAttribute("init_num"), ProtoMember(2)]
        public int init_num
        {
            get { return _init_num; }
            set { _init_num = value; }
        }

        private string _comment = default(string);
        [XmlAttribute("comment"), ProtoMember(3)]
        public string comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        public override string ToString()
        {
            return string.Format("[PBResource]{{type:{0}, init_num:{1}, comment:{2}}}", type, init_num, comment);
        }
    }
}
