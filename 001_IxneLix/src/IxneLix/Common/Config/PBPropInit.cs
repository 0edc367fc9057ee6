/*
 * Pairs an integer id with an initial count and a comment, mapped to XML attributes and protobuf
 * tags 1–3; ToString prints all three.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBPropInit"), ProtoContract]
    public class PBPropInit
    {
        private int _id = default(int);
        [XmlAttribute("id"), ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _init_num = default(int);
        [XmlAttribute("init_num"), ProtoMember(2)]
        public int init_num
        {
            get { return _init_num; }
            set { _init_num = value; }
        }

        /// <summary>
        /// Starts null; when no comment attribute or tag is read, it stays null, and ToString then
        /// prints comment: with nothing after it.
        /// </summary>
        private string _comment = default(string);
        [XmlAttribute("comment"), ProtoMember(3)]
        public string comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        public override string ToString()
        {
            return string.Format("[PBPropInit]{{id:{0}, init_num:{1}, comment:{2}}}", id, init_num, comment);
        }
    }
}
