/*
 * One cell of a level's board: its position, the chip layers on it, its gravity side, walls, birth and
 * drop points, portal exit (teleporter) and conveyor-belt link.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Each scalar maps to an XML attribute and each nested object or list to child elements, and
    /// every property also carries a fixed protobuf tag 1–12, so the same class reads from XML or
    /// binary.
    /// </summary>
    [XmlType("PBCell")]
    [ProtoContract()]
    public class PBCell
    {
        /// <summary>
        /// Null until set; an XML cell without a pos element leaves it null.
        /// </summary>
        [XmlElement("pos")]
        [ProtoMember(1)]
        public PBCellPos pos
        {
            get { return _pos; }
            set { _pos = value; }
        }
        private PBCellPos _pos;
        [XmlAttribute("init_chip_id")]
        [ProtoMember(2)]
        public uint init_chip_id
        {
            get { return _init_chip_id; }
            set { _init_chip_id = value; }
        }
        private uint _init_chip_id;
        /// <summary>
        /// XmlElement on a list writes each layer as its own cell_layer child with no wrapper
        /// element, so layers sit directly inside the cell.
        /// </summary>
        [XmlElement("cell_layer")]
        [ProtoMember(3)]
        public List<PBCellLayer> cell_layer
        {
            get { return _cell_layer; }
            set { _cell_layer = value; }
        }
        /// <summary>
        /// Created empty so a cell with no layers gives an empty list rather than null, which
        /// list2string in ToString needs.
        /// </summary>
        private List<PBCellLayer> _cell_layer = new List<PBCellLayer>();
        [XmlAttribute("gravity_side")]
        [ProtoMember(4)]
        public ESide gravity_side
        {
            get { return _gravity_side; }
            set { _gravity_side = value; }
        }
        private ESide _gravity_side;
        [XmlElement("birth_point")]
        [ProtoMember(5)]
        public PBBirthPattern birth_point
        {
            get { return _birth_point; }
            set { _birth_point = value; }
        }
        private PBBirthPattern _birth_point;
        [XmlAttribute("collection_point")]
        [ProtoMember(6)]
        public bool collection_point
        {
            get { return _collection_point; }
            set { _collection_point = value; }
        }
        private bool _collection_point;
        /// <summary>
        /// Null when absent; teleporter, BeltTranslatePos, birth_point and init_point all behave
        /// this way.
        /// </summary>
        [XmlElement("teleporter")]
        [ProtoMember(7)]
        public PBCellPos teleporter
        {
            get { return _teleporter; }
            set { _teleporter = value; }
        }
        private PBCellPos _teleporter;
        /// <summary>
        /// Unlike birth_point, a list: several drop_point elements may appear in one cell.
        /// </summary>
        [XmlElement("drop_point")]
        [ProtoMember(8)]
        public List<PBBirthPattern> drop_point
        {
            get { return _drop_point; }
            set { _drop_point = value; }
        }
        private List<PBBirthPattern> _drop_point = new List<PBBirthPattern>();
        [XmlElement("init_point")]
        [ProtoMember(9)]
        public PBBirthPattern init_point
        {
            get { return _init_point; }
            set { _init_point = value; }
        }
        private PBBirthPattern _init_point;
        [XmlElement("BeltTranslatePos")]
        [ProtoMember(10)]
        public PBCellPos BeltTranslatePos
        {
            get { return _BeltTranslatePos; }
            set { _BeltTranslatePos = value; }
        }
        private PBCellPos _BeltTranslatePos;
        /// <summary>
        /// Both wall flags read false when their attribute is missing.
        /// </summary>
        [XmlAttribute("right_wall")]
        [ProtoMember(11)]
        public bool right_wall
        {
            get { return _right_wall; }
            set { _right_wall = value; }
        }
        private bool _right_wall;
        [XmlAttribute("bottom_wall")]
        [ProtoMember(12)]
        public bool bottom_wall
        {
            get { return _bottom_wall; }
            set { _bottom_wall = value; }
        }
        private bool _bottom_wall;

        /// <summary>
        /// Nested objects print through their own ToString and null ones print as empty text, so a
        /// cell with no teleporter shows "teleporter:, drop_point" in the output.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBCell]{{pos:{0}, init_chip_id:{1}, cell_layer:{2}, gravity_side:{3}, birth_point:{4}, collection_point:{5}, teleporter:{6}, drop_point:{7}, init_point:{8}, BeltTranslatePos:{9}, right_wall:{10}, bottom_wall:{11}}}", pos, init_chip_id, list2string(cell_layer), gravity_side, birth_point, collection_point, teleporter, list2string(drop_point), init_point, BeltTranslatePos, right_wall, bottom_wall);
        }

        /// <summary>
        /// Formats each item with its ToString and joins them, so two items give "[a, b]" and an
        /// empty list gives "[]"; a null list fails at list.Count.
        /// </summary>
        private string list2string(System.Collections.IList list)
        {
            int n = list.Count;
            string[] a = new string[n];
            for (int i = 0; i < n; i++)
            {
                a[i] = string.Format("{0}", list[i]);
            }
            return "[" + string.Join(", ", a) + "]";
        }
    }
}
