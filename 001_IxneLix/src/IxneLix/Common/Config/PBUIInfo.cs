/*
 * Pairs an integer id with a name string, stored as XML attributes and under protobuf tags 1 and
 * 2.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBUIInfo"), ProtoContract]
    public class PBUIInfo
    {
        private int _id = default(int);
        [XmlAttribute("id"), ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name = default(string);
        [XmlAttribute("name"), ProtoMember(2)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// A null name prints as empty text, so id 7 with no name gives [PBUIInfo]{id:7, name:}.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBUIInfo]{{id:{0}, name:{1}}}", id, name);
        }
    }
}
