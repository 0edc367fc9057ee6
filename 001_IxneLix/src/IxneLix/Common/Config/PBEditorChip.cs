/*
 * One chip of the editor's palette (editor_config): its chip id, icon, tip text, sub-panel, layer in the
 * palette, and whether it is shown, can be a birth-point chip, a target, or copied by the copy brush.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// One palette row. Every property maps to an XML attribute of the same name and to a fixed
    /// protobuf tag from 1 to 10, so renaming an attribute breaks the XML files and renumbering a
    /// tag breaks stored binary data.
    /// </summary>
    [XmlType("PBEditorChip")]
    [ProtoContract()]
    public class PBEditorChip
    {
        /// <summary>
        /// Unsigned, like the chip ids in PBChipShowLayer and PBObstaclesConfig, so ids compare
        /// across those tables without a cast.
        /// </summary>
        [XmlAttribute("chip_id")]
        [ProtoMember(1)]
        public uint chip_id
        {
            get { return _chip_id; }
            set { _chip_id = value; }
        }
        private uint _chip_id;
        [XmlAttribute("icon")]
        [ProtoMember(2)]
        public string icon
        {
            get { return _icon; }
            set { _icon = value; }
        }
        private string _icon;
        [XmlAttribute("tip_info")]
        [ProtoMember(3)]
        public string tip_info
        {
            get { return _tip_info; }
            set { _tip_info = value; }
        }
        private string _tip_info;
        [XmlAttribute("sub_ui")]
        [ProtoMember(4)]
        public string sub_ui
        {
            get { return _sub_ui; }
            set { _sub_ui = value; }
        }
        private string _sub_ui;
        /// <summary>
        /// A plain int with no range check here; a missing attribute leaves it at 0.
        /// </summary>
        [XmlAttribute("show_layer")]
        [ProtoMember(5)]
        public int show_layer
        {
            get { return _show_layer; }
            set { _show_layer = value; }
        }
        private int _show_layer;
        /// <summary>
        /// The attribute is spelled "visable" in the data, and XmlSerializer matches names exactly,
        /// so the spelling must stay. This flag and the ones after it read as false when the
        /// attribute is absent.
        /// </summary>
        [XmlAttribute("visable")]
        [ProtoMember(6)]
        public bool visable
        {
            get { return _visable; }
            set { _visable = value; }
        }
        private bool _visable;
        [XmlAttribute("birthable")]
        [ProtoMember(7)]
        public bool birthable
        {
            get { return _birthable; }
            set { _birthable = value; }
        }
        private bool _birthable;
        [XmlAttribute("targetable")]
        [ProtoMember(8)]
        public bool targetable
        {
            get { return _targetable; }
            set { _targetable = value; }
        }
        private bool _targetable;
        [XmlAttribute("target")]
        [ProtoMember(9)]
        public bool target
        {
            get { return _target; }
            set { _target = value; }
        }
        private bool _target;
        [XmlAttribute("copyable")]
        [ProtoMember(10)]
        public bool copyable
        {
            get { return _copyable; }
            set { _copyable = value; }
        }
        private bool _copyable;

        /// <summary>
        /// Debug text of all ten fields. Null strings, such as a missing icon, print as empty text
        /// because string.Format writes null arguments as empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBEditorChip]{{chip_id:{0}, icon:{1}, tip_info:{2}, sub_ui:{3}, show_layer:{4}, visable:{5}, birthable:{6}, targetable:{7}, target:{8}, copyable:{9}}}", chip_id, icon, tip_info, sub_ui, show_layer, visable, birthable, targetable, target, copyable);
        }
    }
}
