/*
 * One background a level can use, by name (editor_config).
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// A single background entry of editor_config. The name is its only field, read from the name
    /// attribute and protobuf tag 1, and it is null when the attribute is missing.
    /// </summary>
    [XmlType("PBLevelBackground")]
    [ProtoContract()]
    public class PBLevelBackground
    {
        [XmlAttribute("name")]
        [ProtoMember(1)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _name;

        public override string ToString()
        {
            return string.Format("[PBLevelBackground]{{name:{0}}}", name);
        }
    }
}
