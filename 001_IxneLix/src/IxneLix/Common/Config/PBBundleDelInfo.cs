/*
 * Records one path and its del_size, both kept as strings, for the del_infos list of
 * PBBundleCompareInfo. protobuf-net reads them as fields 1 and 2, XmlSerializer as attributes path
 * and del_size, and ToString prints both on one line.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    [XmlTypeAttribute("PBBundleDelInfo")]
    public class PBBundleDelInfo
    {
        private string _path;

        [ProtoMember(1)]
        [XmlAttributeAttribute("path")]
        public string path
        {
            get { return _path; }
            set { _path = value; }
        }
        private string _del_size;

        [ProtoMember(2)]
        [XmlAttributeAttribute("del_size")]
        public string del_size
        {
            get { return _del_size; }
            set { _del_size = value; }
        }

        public override string ToString()
        {
            return $"[PBBundleDelInfo]{{path:{path}, del_size:{del_size}}}";
        }
    }
}
