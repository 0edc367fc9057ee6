/*
 * The furniture_materials table.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Root of furniture_materials. Each material is a sibling materials element in XML and a
    /// repeated tag-1 field in protobuf.
    /// </summary>
    [XmlType("PBMaterials")]
    [ProtoContract()]
    public class PBMaterials
    {
        [XmlElement("materials")]
        [ProtoMember(1)]
        public List<PBMaterial> materials
        {
            get { return _materials; }
            set { _materials = value; }
        }
        /// <summary>
        /// Initialized empty, so loading a table without rows still leaves a list to read.
        /// </summary>
        private List<PBMaterial> _materials = new List<PBMaterial>();

        public override string ToString()
        {
            return string.Format("[PBMaterials]{{materials:{0}}}", list2string(materials));
        }

        /// <summary>
        /// Formats the list for ToString as bracketed, comma-separated rows.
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
