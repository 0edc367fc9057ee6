/*
 * Holds three float coordinates as XML attributes and under protobuf tags 1–3, and prints them in
 * one line.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBVector3"), ProtoContract]
    public class PBVector3
    {
        private float _x = default(float);
        [XmlAttribute("x"), ProtoMember(1)]
        public float x
        {
            get { return _x; }
            set { _x = value; }
        }

        private float _y = default(float);
        [XmlAttribute("y"), ProtoMember(2)]
        public float y
        {
            get { return _y; }
            set { _y = value; }
        }

        private float _z = default(float);
        [XmlAttribute("z"), ProtoMember(3)]
        public float z
        {
            get { return _z; }
            set { _z = value; }
        }

        /// <summary>
        /// string.Format is called without a format provider, so the coordinates follow the current
        /// culture: 1.5 may print as 1,5 where the decimal separator is a comma, while
        /// XmlSerializer writes the attributes in an invariant form.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBVector3]{{x:{0}, y:{1}, z:{2}}}", x, y, z);
        }
    }
}
