/*
 * The Furnitures_preview table.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Root of the preview table. Its previews list holds every PBFurniture_preview row in file
    /// order, each as its own previews element.
    /// </summary>
    [XmlType("PBFurnitures_preview")]
    [ProtoContract()]
    public class PBFurnitures_preview
    {
        [XmlElement("previews")]
        [ProtoMember(1)]
        public List<PBFurniture_preview> previews
        {
            get { return _previews; }
            set { _previews = value; }
        }
        /// <summary>
        /// Starts empty, so an empty table or an absent protobuf field gives Count 0.
        /// </summary>
        private List<PBFurniture_preview> _previews = new List<PBFurniture_preview>();

        public override string ToString()
        {
            return string.Format("[PBFurnitures_preview]{{previews:{0}}}", list2string(previews));
        }

        /// <summary>
        /// Formats the rows for ToString as "[row, row]", or "[]" when empty.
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
