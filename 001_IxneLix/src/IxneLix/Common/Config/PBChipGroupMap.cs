/*
 * The chips_group table: one row of '0'/'1' characters per chip group; a '1' at column j of row i
 * marks groups i and j as sharing a cell layer.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBChipGroupMap")]
    [ProtoContract()]
    public class PBChipGroupMap
    {
        [XmlElement("map")]
        [ProtoMember(1)]
        public List<string> map
        {
            get { return _map; }
            set { _map = value; }
        }
        private List<string> _map = new List<string>();

        public override string ToString()
        {
            return string.Format("[PBChipGroupMap]{{map:{0}}}", list2string(map));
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
