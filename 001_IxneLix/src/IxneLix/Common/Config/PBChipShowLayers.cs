/*
 * The chips_show table: chip ids in drawing order, top layer first.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Root of chips_show. The order of the layers list carries meaning, and both serializers keep
    /// repeated elements in the order they appear. Sorting or deduplicating the list changes which
    /// chip draws on top.
    /// </summary>
    [XmlType("PBChipShowLayers")]
    [ProtoContract()]
    public class PBChipShowLayers
    {
        [XmlElement("layers")]
        [ProtoMember(1)]
        public List<PBChipShowLayer> layers
        {
            get { return _layers; }
            set { _layers = value; }
        }
        /// <summary>
        /// Starts empty, so a table with no layers elements, or a protobuf message that never wrote
        /// tag 1, still gives a list with Count 0.
        /// </summary>
        private List<PBChipShowLayer> _layers = new List<PBChipShowLayer>();

        public override string ToString()
        {
            return string.Format("[PBChipShowLayers]{{layers:{0}}}", list2string(layers));
        }

        /// <summary>
        /// Formats the rows for ToString, each through PBChipShowLayer.ToString, so one row with id
        /// 5 prints as "[[PBChipShowLayer]{chip_id:5}]".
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
