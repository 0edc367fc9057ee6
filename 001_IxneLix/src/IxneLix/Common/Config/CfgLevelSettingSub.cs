/*
 * Holds the nested parts of a level's settings: pattern groups, goals, collection targets, camera
 * bounds and seed data. PBLevelSetting reaches them through its level_goal, cameras, seed_info and
 * pattern_group members. Every type is a plain data contract that XmlSerializer reads and writes
 * through the Xml attributes and protobuf-net through the Proto attributes. Each member is a
 * property over a private field with no logic, and each list field starts as an empty list. The
 * ToString overrides only build debug text, printing nested records through their own ToString.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Groups birth patterns under one EChipType; PBLevelSetting keeps a list of these groups in
    /// pattern_group.
    /// </summary>
    [XmlType("PBBirthPatternGroup")]
    [ProtoContract()]
    public class PBBirthPatternGroup
    {
        /// <summary>
        /// Scalar members map to XML attributes and lists to repeated XML elements; the ProtoMember
        /// number, not the declaration order, identifies the field in protobuf data, so renumbering
        /// breaks data saved earlier.
        /// </summary>
        [XmlAttribute("birth_type")]
        [ProtoMember(1)]
        public EChipType birth_type
        {
            get { return _birth_type; }
            set { _birth_type = value; }
        }
        private EChipType _birth_type;
        /// <summary>
        /// XmlElement on a list writes each item as its own birth_pattern element, with no wrapping
        /// element around them.
        /// </summary>
        [XmlElement("birth_pattern")]
        [ProtoMember(2)]
        public List<PBBirthPattern> birth_pattern
        {
            get { return _birth_pattern; }
            set { _birth_pattern = value; }
        }
        /// <summary>
        /// Starts empty so a new object prints and serializes without null checks, though the
        /// setter still accepts null.
        /// </summary>
        private List<PBBirthPattern> _birth_pattern = new List<PBBirthPattern>();

        /// <summary>
        /// Doubled braces are literal braces, so a group with two patterns prints as
        /// [PBBirthPatternGroup]{birth_type:X, birth_pattern:[p1, p2]}, where X is the enum name
        /// and p1 and p2 come from each pattern's ToString.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBBirthPatternGroup]{{birth_type:{0}, birth_pattern:{1}}}", birth_type, list2string(birth_pattern));
        }

        /// <summary>
        /// Formats each item through its own ToString, with a null item becoming empty text, then
        /// joins them with a comma and a space. An empty list gives "[]", and a list holding 100
        /// and 200 gives "[100, 200]". Reading Count needs a non-null list.
        /// </summary>
        private string list2string(System.Collections.IList list)
        {
            int n = list.Count;
            string[] a = new string[n];
            for (int i = 0; i < n; i++) {
                a[i] = string.Format("{0}", list[i]);
            }
            return "[" + string.Join(", ", a) + "]";
        }
    }
    /// <summary>
    /// Goal part of a level, reached through PBLevelSetting.level_goal; both limits are unsigned,
    /// so they cannot hold negative values.
    /// </summary>
    [XmlType("PBLevelGoal")]
    [ProtoContract()]
    public class PBLevelGoal
    {
        [XmlAttribute("limit_seconds")]
        [ProtoMember(1)]
        public uint limit_seconds
        {
            get { return _limit_seconds; }
            set { _limit_seconds = value; }
        }
        private uint _limit_seconds;
        [XmlAttribute("limit_steps")]
        [ProtoMember(2)]
        public uint limit_steps
        {
            get { return _limit_steps; }
            set { _limit_steps = value; }
        }
        private uint _limit_steps;
        /// <summary>
        /// Each PBCollection entry carries a chip id, a number and a weight.
        /// </summary>
        [XmlElement("collections")]
        [ProtoMember(3)]
        public List<PBCollection> collections
        {
            get { return _collections; }
            set { _collections = value; }
        }
        private List<PBCollection> _collections = new List<PBCollection>();
        [XmlElement("star_scores")]
        [ProtoMember(4)]
        public List<uint> star_scores
        {
            get { return _star_scores; }
            set { _star_scores = value; }
        }
        private List<uint> _star_scores = new List<uint>();

        public override string ToString()
        {
            // For example, limit_seconds 60, limit_steps 0, no collections and star_scores 100 and
            // 200 print as [PBLevelGoal]{limit_seconds:60, limit_steps:0, collections:[],
            // star_scores:[100, 200]}.
            return string.Format("[PBLevelGoal]{{limit_seconds:{0}, limit_steps:{1}, collections:{2}, star_scores:{3}}}", limit_seconds, limit_steps, list2string(collections), list2string(star_scores));
        }

        private string list2string(System.Collections.IList list)
        {
            int n = list.Count;
            string[] a = new string[n];
            for (int i = 0; i < n; i++) {
                a[i] = string.Format("{0}", list[i]);
            }
            return "[" + string.Join(", ", a) + "]";
        }
    }
    /// <summary>
    /// Leaf record with three unsigned values and no lists, so its ToString needs no list helper.
    /// </summary>
    [XmlType("PBCollection")]
    [ProtoContract()]
    public class PBCollection
    {
        [XmlAttribute("chip_id")]
        [ProtoMember(1)]
        public uint chip_id
        {
            get { return _chip_id; }
            set { _chip_id = value; }
        }
        private uint _chip_id;
        [XmlAttribute("number")]
        [ProtoMember(2)]
        public uint number
        {
            get { return _number; }
            set { _number = value; }
        }
        private uint _number;
        [XmlAttribute("weight")]
        [ProtoMember(3)]
        public uint weight
        {
            get { return _weight; }
            set { _weight = value; }
        }
        private uint _weight;

        public override string ToString()
        {
            return string.Format("[PBCollection]{{chip_id:{0}, number:{1}, weight:{2}}}", chip_id, number, weight);
        }
    }
    /// <summary>
    /// Holds two PBCellPos bounds that start null; if one is absent from the input it stays null,
    /// and ToString then prints nothing after its colon.
    /// </summary>
    [XmlType("PBCameraInfo")]
    [ProtoContract()]
    public class PBCameraInfo
    {
        /// <summary>
        /// 摄像机竖屏的位置范围
        /// </summary>
        [XmlElement("pos_min")]
        [ProtoMember(1)]
        public PBCellPos pos_min
        {
            get { return _pos_min; }
            set { _pos_min = value; }
        }
        private PBCellPos _pos_min;
        /// <summary>
        /// 摄像机竖屏的位置范围
        /// </summary>
        [XmlElement("pos_max")]
        [ProtoMember(2)]
        public PBCellPos pos_max
        {
            get { return _pos_max; }
            set { _pos_max = value; }
        }
        private PBCellPos _pos_max;

        public override string ToString()
        {
            return string.Format("[PBCameraInfo]{{pos_min:{0}, pos_max:{1}}}", pos_min, pos_max);
        }
    }
    /// <summary>
    /// fixed_seed, seed_num and used_seed_list are stored as given; nothing here ties seed_num to
    /// the length of either list.
    /// </summary>
    [XmlType("PBSeedInfo")]
    [ProtoContract()]
    public class PBSeedInfo
    {
        [XmlAttribute("fixed_seed")]
        [ProtoMember(1)]
        public uint fixed_seed
        {
            get { return _fixed_seed; }
            set { _fixed_seed = value; }
        }
        private uint _fixed_seed;
        [XmlElement("alternative_seed")]
        [ProtoMember(2)]
        public List<PBSeed> alternative_seed
        {
            get { return _alternative_seed; }
            set { _alternative_seed = value; }
        }
        private List<PBSeed> _alternative_seed = new List<PBSeed>();
        [XmlAttribute("seed_num")]
        [ProtoMember(3)]
        public uint seed_num
        {
            get { return _seed_num; }
            set { _seed_num = value; }
        }
        private uint _seed_num;
        /// <summary>
        /// 随机的关卡使用次数
        /// </summary>
        [XmlElement("used_seed_list")]
        [ProtoMember(4)]
        public List<uint> used_seed_list
        {
            get { return _used_seed_list; }
            set { _used_seed_list = value; }
        }
        private List<uint> _used_seed_list = new List<uint>();

        public override string ToString()
        {
            return string.Format("[PBSeedInfo]{{fixed_seed:{0}, alternative_seed:{1}, seed_num:{2}, used_seed_list:{3}}}", fixed_seed, list2string(alternative_seed), seed_num, list2string(used_seed_list));
        }

        private string list2string(System.Collections.IList list)
        {
            int n = list.Count;
            string[] a = new string[n];
            for (int i = 0; i < n; i++) {
                a[i] = string.Format("{0}", list[i]);
            }
            return "[" + string.Join(", ", a) + "]";
        }
    }
    /// <summary>
    /// Pairs a numeric seed with a name; a null seed_name is left out of XML output and prints as
    /// empty text.
    /// </summary>
    [XmlType("PBSeed")]
    [ProtoContract()]
    public class PBSeed
    {
        [XmlAttribute("seed")]
        [ProtoMember(1)]
        public uint seed
        {
            get { return _seed; }
            set { _seed = value; }
        }
        private uint _seed;
        [XmlAttribute("seed_name")]
        [ProtoMember(2)]
        public string seed_name
        {
            get { return _seed_name; }
            set { _seed_name = value; }
        }
        private string _seed_name;

        public override string ToString()
        {
            return string.Format("[PBSeed]{{seed:{0}, seed_name:{1}}}", seed, seed_name);
        }
    }
}
