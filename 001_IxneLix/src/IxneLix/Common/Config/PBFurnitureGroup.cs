/*
 * One furniture group: the furniture ids it places, how a change applies (replace the prefab,
 * replace the material or delete the prefab) and the effects played on switch and on appearing.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// A furniture group row. Each property is an XML attribute or repeated element and a protobuf
    /// tag from 1 to 5.
    /// </summary>
    [XmlType("PBFurnitureGroup")]
    [ProtoContract()]
    public class PBFurnitureGroup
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
        /// XML stores the enum by member name and protobuf stores it by numeric value. Renaming an
        /// EFurnitureMode member breaks the XML data, and changing its number breaks the binary
        /// data.
        /// </summary>
        [XmlAttribute("action_code")]
        [ProtoMember(2)]
        public EFurnitureMode action_code
        {
            get { return _action_code; }
            set { _action_code = value; }
        }
        private EFurnitureMode _action_code;
        /// <summary>
        /// Each id is its own furnitures element in XML. The order is kept as written, and the list
        /// starts empty when none are given.
        /// </summary>
        [XmlElement("furnitures")]
        [ProtoMember(3)]
        public List<int> furnitures
        {
            get { return _furnitures; }
            set { _furnitures = value; }
        }
        private List<int> _furnitures = new List<int>();
        /// <summary>
        /// Null when the attribute is absent, since the field has no initializer; the same holds
        /// for appear_effect.
        /// </summary>
        [XmlAttribute("switch_effect")]
        [ProtoMember(4)]
        public string switch_effect
        {
            get { return _switch_effect; }
            set { _switch_effect = value; }
        }
        private string _switch_effect;
        [XmlAttribute("appear_effect")]
        [ProtoMember(5)]
        public string appear_effect
        {
            get { return _appear_effect; }
            set { _appear_effect = value; }
        }
        private string _appear_effect;

        /// <summary>
        /// The furniture ids are expanded through list2string, so ids 3 and 7 print as
        /// "furnitures:[3, 7]".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBFurnitureGroup]{{id:{0}, action_code:{1}, furnitures:{2}, switch_effect:{3}, appear_effect:{4}}}", id, action_code, list2string(furnitures), switch_effect, appear_effect);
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
