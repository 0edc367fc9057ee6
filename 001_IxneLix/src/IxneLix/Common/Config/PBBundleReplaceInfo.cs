/*
 * Describes one path in the replace_infos list of a PBBundleCompareInfo, with left_hash,
 * right_hash and change_size, all kept as strings. The protobuf tags do not follow declaration
 * order, so the tag on each property, not its position, fixes where its value lands on the wire.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute("PBBundleReplaceInfo")]
    [ProtoContract()]
    public class PBBundleReplaceInfo
    {
        private string _path;

        [XmlAttributeAttribute("path")]
        [ProtoMember(1)]
        public string path
        {
            get { return _path; }
            set { _path = value; }
        }
        private string _left_hash;

        [XmlAttributeAttribute("left_hash")]
        [ProtoMember(2)]
        public string left_hash
        {
            get { return _left_hash; }
            set { _left_hash = value; }
        }
        private string _right_hash;

        /// <summary>
        /// Tag 4, although declared before change_size, which is tag 3. Renumbering either one
        /// would make existing protobuf data load into the wrong property.
        /// </summary>
        [ProtoMember(4)]
        [XmlAttributeAttribute("right_hash")]
        public string right_hash
        {
            get { return _right_hash; }
            set { _right_hash = value; }
        }
        private string _change_size;

        [XmlAttributeAttribute("change_size")]
        [ProtoMember(3)]
        public string change_size
        {
            get { return _change_size; }
            set { _change_size = value; }
        }

        public override string ToString()
        {
            return $"[PBBundleReplaceInfo]{{path:{path}, left_hash:{left_hash}, right_hash:{right_hash}, change_size:{change_size}}}";
        }
    }
}
