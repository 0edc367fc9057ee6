/*
 * Groups the result of comparing a left_path with a right_path: a list of PBBundleAddInfo entries,
 * a list of PBBundleReplaceInfo entries, a list of PBBundleDelInfo entries and one
 * PBBundleSumaryInfo. protobuf-net maps all of these by field number and XmlSerializer by name.
 * The three lists start empty, so a new object can be filled with Add at once, while sumary stays
 * null until assigned. ToString flattens the whole tree into one line by calling each entry's own
 * ToString through list2string.
 */
using System.Collections.Generic;
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{

    [XmlTypeAttribute("PBBundleCompareInfo")]
    [ProtoContract()]
    public class PBBundleCompareInfo
    {
        private string _left_path;

        [XmlAttributeAttribute("left_path")]
        [ProtoMember(1)]
        public string left_path
        {
            get { return _left_path; }
            set { _left_path = value; }
        }
        private string _right_path;

        [ProtoMember(2)]
        [XmlAttributeAttribute("right_path")]
        public string right_path
        {
            get { return _right_path; }
            set { _right_path = value; }
        }
        private List<PBBundleAddInfo> _add_infos = new List<PBBundleAddInfo>();

        /// <summary>
        /// XmlElement sits on the list itself, so each entry is written as a repeated add_infos
        /// element directly under the parent with no wrapping element; replace_infos and del_infos
        /// work the same way.
        /// </summary>
        [ProtoMember(3)]
        [XmlElementAttribute("add_infos")]
        public List<PBBundleAddInfo> add_infos
        {
            get { return _add_infos; }
            set { _add_infos = value; }
        }
        private List<PBBundleReplaceInfo> _replace_infos = new List<PBBundleReplaceInfo>();

        [XmlElementAttribute("replace_infos")]
        [ProtoMember(4)]
        public List<PBBundleReplaceInfo> replace_infos
        {
            get { return _replace_infos; }
            set { _replace_infos = value; }
        }
        private List<PBBundleDelInfo> _del_infos = new List<PBBundleDelInfo>();

        [XmlElementAttribute("del_infos")]
        [ProtoMember(5)]
        public List<PBBundleDelInfo> del_infos
        {
            get { return _del_infos; }
            set { _del_infos = value; }
        }
        private PBBundleSumaryInfo _sumary = null;

        [ProtoMember(6)]
        [XmlElementAttribute("sumary")]
        public PBBundleSumaryInfo sumary
        {
            get { return _sumary; }
            set { _sumary = value; }
        }

        public override string ToString()
        {
            return $"[PBBundleCompareInfo]{{left_path:{left_path}, right_path:{right_path}, add_infos:{list2string(add_infos)}, replace_infos:{list2string(replace_infos)}, del_infos:{list2string(del_infos)}, sumary:{sumary}}}";
        }
        /// <summary>
        /// Formats any IList as [a, b] from each item's ToString: an empty list gives [] and a null
        /// item prints as nothing. A null list throws, because Count is read first.
        /// </summary>
        string list2string(System.Collections.IList list)
        {
            int size = list.Count;
            string[] array = new string[size];
            for (int i = 0; i < size; ++i)
            {
                array[i] = $"{list[i]}";
            }
            return "[" + string.Join(", ", array) + "]";
        }

    }
}
