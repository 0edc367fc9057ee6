/*
 * Describes one level that can be written both as protobuf, in fields 1 to 3, and by
 * XmlSerializer, where id, name and mode become attributes of a PBLevel element. PBLevels and
 * PBLevelsA each hold a list of these records.
 */
using ProtoBuf;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType("PBLevel")]
    [ProtoContract]
     public partial class PBLevel
    {
        /// <summary>
        /// XmlSerializer and protobuf-net both need this public parameterless constructor to create
        /// instances while reading.
        /// </summary>
        public PBLevel() {}
        private int _id;
        [ProtoMember(1)]
        [XmlAttribute("id")]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _name;
        [ProtoMember(2)]
        [XmlAttribute("name")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private int _mode;
        [XmlAttribute("mode")]
        [ProtoMember(3, IsRequired = false)]

        public int mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
  
        public override string ToString()
        {
            return string.Format("[PBLevel]{{id:{0}, name:{1}, mode:{2}}}", id, name, mode);
        }
    }

}
