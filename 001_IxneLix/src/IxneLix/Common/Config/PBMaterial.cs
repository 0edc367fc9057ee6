/*
 * One furniture material (furniture_materials), by id.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// A material row carrying only its id, read from the id attribute and protobuf tag 1; a
    /// missing attribute gives 0.
    /// </summary>
    [XmlType("PBMaterial")]
    [ProtoContract()]
    public class PBMaterial
    {
        [XmlAttribute("id")]
        [ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _id;

        public override string ToString()
        {
            return string.Format("[PBMaterial]{{id:{0}}}", id);
        }
    }
}
