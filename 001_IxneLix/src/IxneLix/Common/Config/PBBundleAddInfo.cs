/*
 * Holds one path and its add_size, both kept as strings, for the add_infos list of
 * PBBundleCompareInfo. protobuf-net reads them as fields 1 and 2, XmlSerializer as attributes path
 * and add_size, and ToString prints both on one line.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    [XmlTypeAttribute("PBBundleAddInfo")]
    public class PBBundleAddInfo
    {
        private string _path;

        [ProtoMember(1)]
        [XmlAttributeAttribute("path")]
        public string path
        {
            get { return _path; }
            set { _path = value; }
        }
        private string _add_size;

        [ProtoMember(2)]
        [XmlAttributeAttribute("add_size")]
        public string add_size
        {
            get { return _add_size; }
            set { _add_size = value; }
        }

        public override string ToString()
        {
            return $"[PBBundleAddInfo]{{path:{path}, add_size:{add_size}}}";
        }
    }
}
