/*
 * The chips_property table: the behaviour flags of each chip id.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Root of the chips_property table, read and written by both XmlSerializer and protobuf-net.
    /// Both the XML element name and the ProtoMember tag have to stay as they are for existing data
    /// to load.
    /// </summary>
    [XmlType("PBChipPropertyDefinition")]
    [ProtoContract()]
    public class PBChipPropertyDefinition
    {
        [XmlElement("properties")]
        [ProtoMember(1)]
        public List<PBChipProperties> properties
        {
            get { return _properties; }
            set { _properties = value; }
        }
        private List<PBChipProperties> _properties = new List<PBChipProperties>();

        public override string ToString()
        {
            return string.Format("[PBChipPropertyDefinition]{{properties:{0}}}", list2string(properties));
        }

        /// <summary>
        /// Joins each item's string form with ", " inside brackets: two rows give "[a, b]" and an
        /// empty list gives "[]".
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
