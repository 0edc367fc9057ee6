/*
 * One entry of obstacles_config: an obstacle action (id, kind, whether it also runs after a swap) and
 * the chip ids it applies to.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// An obstacle action row of obstacles_config. Its fields map to XML attributes or repeated
    /// elements and to protobuf tags 1 to 4.
    /// </summary>
    [XmlType("PBObstaclesConfig")]
    [ProtoContract()]
    public class PBObstaclesConfig
    {
        [XmlAttribute("id")]
        [ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _id;
        /// <summary>
        /// XML stores the member name and protobuf the numeric value, so both the names and the
        /// numbers of EObstaclesType are part of the data format.
        /// </summary>
        [XmlAttribute("type")]
        [ProtoMember(2)]
        public EObstaclesType type
        {
            get { return _type; }
            set { _type = value; }
        }
        private EObstaclesType _type;
        /// <summary>
        /// False when the attribute is absent.
        /// </summary>
        [XmlAttribute("swap_execute")]
        [ProtoMember(3)]
        public bool swap_execute
        {
            get { return _swap_execute; }
            set { _swap_execute = value; }
        }
        private bool _swap_execute;
        /// <summary>
        /// Uses uint like the other chip id fields. Each id is its own chip_ids element, and
        /// duplicates are kept as written.
        /// </summary>
        [XmlElement("chip_ids")]
        [ProtoMember(4)]
        public List<uint> chip_ids
        {
            get { return _chip_ids; }
            set { _chip_ids = value; }
        }
        private List<uint> _chip_ids = new List<uint>();

        /// <summary>
        /// Prints the chip ids expanded, for example "chip_ids:[1, 2]".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBObstaclesConfig]{{id:{0}, type:{1}, swap_execute:{2}, chip_ids:{3}}}", id, type, swap_execute, list2string(chip_ids));
        }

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
