/*
 * Holds four totals for a PBBundleCompareInfo: all_size, add_size, change_size and del_size. Each
 * is stored as a string rather than a number, so any summing or comparing must parse them first.
 * protobuf-net maps them to fields 1 to 4 and XmlSerializer to attributes of the same names; the
 * parent's sumary stays null until one is assigned.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlTypeAttribute("PBBundleSumaryInfo")]
    [ProtoContract()]
    public class PBBundleSumaryInfo
    {
        private string _all_size;

        [XmlAttributeAttribute("all_size")]
        [ProtoMember(1)]
        public string all_size
        {
            get { return _all_size; }
            set { _all_size = value; }
        }
        private string _add_size;

        [ProtoMember(2)]
        [XmlAttributeAttribute("add_size")]
        public string add_size
        {
            get { return _add_size; }
            set { _add_size = value; }
        }
        private string _change_size;

        [ProtoMember(3)]
        [XmlAttributeAttribute("change_size")]
        public string change_size
        {
            get { return _change_size; }
            set { _change_size = value; }
        }
        private string _del_size;

        [XmlAttributeAttribute("del_size")]
        [ProtoMember(4)]
        public string del_size
        {
            get { return _del_size; }
            set { _del_size = value; }
        }

        public override string ToString()
        {
            return $"[PBBundleSumaryInfo]{{all_size:{all_size}, add_size:{add_size}, change_size:{change_size}, del_size:{del_size}}}";
        }
    }
}
