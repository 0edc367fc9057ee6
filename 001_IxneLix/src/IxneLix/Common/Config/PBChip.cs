/*
 * One chip definition from chips_definition: its id, kind, colour, bonus, skin and grade resources, the
 * chip it counts as when collected or downgraded, and whether collecting it plays an animation.
 * show_layer, destroy_priority and properties come from the chips_show, chips_destroy and chips_property
 * tables; PBChipsManager fills them in when it loads the definitions.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Scalars and enums map to XML attributes, grade_resource and properties to child elements;
    /// protobuf tags 1–17 follow declaration order, so a new field needs a new tag rather than a
    /// reused one.
    /// </summary>
    [XmlType("PBChip")]
    [ProtoContract()]
    public class PBChip
    {
        /// <summary>
        /// uint, so a negative value in the XML cannot be parsed; an absent attribute reads 0.
        /// </summary>
        [XmlAttribute("chip_id")]
        [ProtoMember(1)]
        public uint chip_id
        {
            get { return _chip_id; }
            set { _chip_id = value; }
        }
        private uint _chip_id;
        /// <summary>
        /// Enum attributes are read by member name, so text naming no member of EChipType stops
        /// deserialization; the same holds for color, bonus_type and direction.
        /// </summary>
        [XmlAttribute("chip_type")]
        [ProtoMember(2)]
        public EChipType chip_type
        {
            get { return _chip_type; }
            set { _chip_type = value; }
        }
        private EChipType _chip_type;
        [XmlAttribute("color")]
        [ProtoMember(3)]
        public EColor color
        {
            get { return _color; }
            set { _color = value; }
        }
        private EColor _color;
        [XmlAttribute("bonus_type")]
        [ProtoMember(4)]
        public EBonusType bonus_type
        {
            get { return _bonus_type; }
            set { _bonus_type = value; }
        }
        private EBonusType _bonus_type;
        [XmlAttribute("group_index")]
        [ProtoMember(5)]
        public uint group_index
        {
            get { return _group_index; }
            set { _group_index = value; }
        }
        private uint _group_index;
        /// <summary>
        /// Signed int, unlike the uint ids; reads 0 when absent.
        /// </summary>
        [XmlAttribute("block_grade")]
        [ProtoMember(6)]
        public int block_grade
        {
            get { return _block_grade; }
            set { _block_grade = value; }
        }
        private int _block_grade;
        /// <summary>
        /// Null when the attribute is missing, and XmlSerializer then writes no skin attribute.
        /// </summary>
        [XmlAttribute("skin")]
        [ProtoMember(7)]
        public string skin
        {
            get { return _skin; }
            set { _skin = value; }
        }
        private string _skin;
        /// <summary>
        /// One grade_resource child element per string, kept in document order; an empty list when
        /// none are given.
        /// </summary>
        [XmlElement("grade_resource")]
        [ProtoMember(8)]
        public List<string> grade_resource
        {
            get { return _grade_resource; }
            set { _grade_resource = value; }
        }
        private List<string> _grade_resource = new List<string>();
        [XmlAttribute("direction")]
        [ProtoMember(9)]
        public ESide direction
        {
            get { return _direction; }
            set { _direction = value; }
        }
        private ESide _direction;
        /// <summary>
        /// A string, not a number, so any text is kept as written; null when absent.
        /// </summary>
        [XmlAttribute("destroy_event_id")]
        [ProtoMember(10)]
        public string destroy_event_id
        {
            get { return _destroy_event_id; }
            set { _destroy_event_id = value; }
        }
        private string _destroy_event_id;
        /// <summary>
        /// Property and attribute are both spelt Echipgrid; the XML name comes from the attribute
        /// string, so renaming the property leaves files readable.
        /// </summary>
        [XmlAttribute("Echipgrid")]
        [ProtoMember(11)]
        public PBChipGrid Echipgrid
        {
            get { return _Echipgrid; }
            set { _Echipgrid = value; }
        }
        private PBChipGrid _Echipgrid;
        /// <summary>
        /// Tags 12–14 still serialize, so a chip written out after loading carries the filled-in
        /// values.
        /// </summary>
        [XmlAttribute("show_layer")]
        [ProtoMember(12)]
        public uint show_layer
        {
            get { return _show_layer; }
            set { _show_layer = value; }
        }
        private uint _show_layer;
        [XmlAttribute("destroy_priority")]
        [ProtoMember(13)]
        public uint destroy_priority
        {
            get { return _destroy_priority; }
            set { _destroy_priority = value; }
        }
        private uint _destroy_priority;
        /// <summary>
        /// Null until filled in; code that reads properties before that step gets null.
        /// </summary>
        [XmlElement("properties")]
        [ProtoMember(14)]
        public PBChipProperties properties
        {
            get { return _properties; }
            set { _properties = value; }
        }
        private PBChipProperties _properties;
        /// <summary>
        /// uint ids; 0 when the attribute is missing.
        /// </summary>
        [XmlAttribute("collapsed_chip_id")]
        [ProtoMember(15)]
        public uint collapsed_chip_id
        {
            get { return _collapsed_chip_id; }
            set { _collapsed_chip_id = value; }
        }
        private uint _collapsed_chip_id;
        [XmlAttribute("downgrade_chip_id")]
        [ProtoMember(16)]
        public uint downgrade_chip_id
        {
            get { return _downgrade_chip_id; }
            set { _downgrade_chip_id = value; }
        }
        private uint _downgrade_chip_id;
        /// <summary>
        /// False unless the attribute says true.
        /// </summary>
        [XmlAttribute("collect_anim")]
        [ProtoMember(17)]
        public bool collect_anim
        {
            get { return _collect_anim; }
            set { _collect_anim = value; }
        }
        private bool _collect_anim;

        /// <summary>
        /// Null strings and objects print as empty text and grade_resource as a bracketed list, so
        /// a chip with no skin and no resources shows "skin:, grade_resource:[]".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBChip]{{chip_id:{0}, chip_type:{1}, color:{2}, bonus_type:{3}, group_index:{4}, block_grade:{5}, skin:{6}, grade_resource:{7}, direction:{8}, destroy_event_id:{9}, Echipgrid:{10}, show_layer:{11}, destroy_priority:{12}, properties:{13}, collapsed_chip_id:{14}, downgrade_chip_id:{15}, collect_anim:{16}}}", chip_id, chip_type, color, bonus_type, group_index, block_grade, skin, list2string(grade_resource), direction, destroy_event_id, Echipgrid, show_layer, destroy_priority, properties, collapsed_chip_id, downgrade_chip_id, collect_anim);
        }

        /// <summary>
        /// The same joiner as the other config classes: "[a, b]" for two items, "[]" for none.
        /// </summary>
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
