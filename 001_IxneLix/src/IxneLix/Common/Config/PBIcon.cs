/*
 * Maps an integer id to a path string and a comment, all three stored as XML attributes and under
 * protobuf tags 1–3; ToString lists them in one line.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBIcon"), ProtoContract]
    public class PBIcon
    {
        private int _id = default(int);
        [XmlAttribute("id"), ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Both strings start as null; string.Format prints a null value as empty text, so id 4
        /// with no path or comment shows [PBIcon]{id:4, path:, comment:}.
        /// </summary>
        private string _path = default(string);
        [XmlAttribute("path"), ProtoMember(2)]
        public string path
        {
            get { return _path; }
            set { _path = value; }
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
            return string.Format("[PBIcon]{{id:{0}, path:{1}, comment:{2}}}", id, path, comment);
        }
    }
}
