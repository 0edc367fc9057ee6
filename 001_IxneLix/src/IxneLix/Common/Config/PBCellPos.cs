/*
 * A cell's column and row on the level's board.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// A plain column/row pair with XML attributes x and y and protobuf tags 1 and 2; both read 0
    /// when absent.
    /// </summary>
    [XmlType("PBCellPos")]
    [ProtoContract()]
    public class PBCellPos
    {
        [XmlAttribute("x")]
        [ProtoMember(1)]
        public int x
        {
            get { return _x; }
            set { _x = value; }
        }
        private int _x;
        [XmlAttribute("y")]
        [ProtoMember(2)]
        public int y
        {
            get { return _y; }
            set { _y = value; }
        }
        private int _y;

        /// <summary>
        /// x=3, y=5 prints "[PBCellPos]{x:3, y:5}"; the doubled braces in the format are literal.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBCellPos]{{x:{0}, y:{1}}}", x, y);
        }
    }
}
