/*
 * Pairs an integer id with an integer count, stored as XML attributes and under protobuf tags 1
 * and 2.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBCommonItem"), ProtoContract]
    public class PBCommonItem
    {
        private int _id = default(int);
        [XmlAttribute("id"), ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _num = default(int);
        [XmlAttribute("num"), ProtoMember(2)]
        public int num
        {
            get { return _num; }
            set { _num = value; }
        }

        public override string ToString()
        {
            // Doubled braces print as literal braces, so id 5 and num 3 give [PBCommonItem]{id:5,
            // num:3}.
            return string.Format("[PBCommonItem]{{id:{0}, num:{1}}}", id, num);
        }
    }
}
