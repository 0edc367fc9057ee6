/*
 * The path counters of one path chip type (fox path, red carpet path...): one count per path element.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Stored in PBRecoverData.path_infos, one row per path chip type.
    /// </summary>
    [XmlType("PBPathElementInfo")]
    [ProtoContract()]
    public class PBPathElementInfo
    {
        /// <summary>
        /// EChipType is stored by name in XML and by number in protobuf.
        /// </summary>
        [XmlAttribute("chip_type")]
        [ProtoMember(1)]
        public EChipType chip_type
        {
            get { return _chip_type; }
            set { _chip_type = value; }
        }
        private EChipType _chip_type;
        /// <summary>
        /// Counts in stored order. The list starts empty, and nothing here ties its length to a
        /// number of path elements.
        /// </summary>
        [XmlElement("elements")]
        [ProtoMember(2)]
        public List<int> elements
        {
            get { return _elements; }
            set { _elements = value; }
        }
        private List<int> _elements = new List<int>();

        /// <summary>
        /// Prints the type name and the counts, for example "elements:[2, 0, 1]".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBPathElementInfo]{{chip_type:{0}, elements:{1}}}", chip_type, list2string(elements));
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
