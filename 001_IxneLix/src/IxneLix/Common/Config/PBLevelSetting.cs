/*
 * Root record of a level: an id, number, name and background, plus the goal, cameras, seed info,
 * drop table, board, pattern groups, hero and tutorial parts. Both XmlSerializer and protobuf-net
 * read and write it. Nested single records start null and lists start empty, so callers must
 * null-check level_goal, seed_info, chess_board, hero and tutorial before use. ToString prints the
 * whole tree by calling each part's own ToString.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBLevelSetting")]
    [ProtoContract()]
    public class PBLevelSetting
    {
        [XmlAttribute("level_id")]
        [ProtoMember(1)]
        public string level_id
        {
            get { return _level_id; }
            set { _level_id = value; }
        }
        private string _level_id;
        [XmlAttribute("level_num")]
        [ProtoMember(2)]
        public uint level_num
        {
            get { return _level_num; }
            set { _level_num = value; }
        }
        private uint _level_num;
        [XmlAttribute("level_name")]
        [ProtoMember(3)]
        public string level_name
        {
            get { return _level_name; }
            set { _level_name = value; }
        }
        private string _level_name;
        /// <summary>
        /// background takes protobuf field 10 although it is declared fourth; the number, not the
        /// position, sets the protobuf field. hero and tutorial continue at 11 and 12, so a new
        /// member needs a number not yet used here, such as 13.
        /// </summary>
        [XmlAttribute("background")]
        [ProtoMember(10)]
        public string background
        {
            get { return _background; }
            set { _background = value; }
        }
        private string _background;
        [XmlElement("level_goal")]
        [ProtoMember(4)]
        public PBLevelGoal level_goal
        {
            get { return _level_goal; }
            set { _level_goal = value; }
        }
        private PBLevelGoal _level_goal;
        [XmlElement("cameras")]
        [ProtoMember(5)]
        public List<PBCameraInfo> cameras
        {
            get { return _cameras; }
            set { _cameras = value; }
        }
        private List<PBCameraInfo> _cameras = new List<PBCameraInfo>();
        [XmlElement("seed_info")]
        [ProtoMember(6)]
        public PBSeedInfo seed_info
        {
            get { return _seed_info; }
            set { _seed_info = value; }
        }
        private PBSeedInfo _seed_info;
        /// <summary>
        /// 随机掉片表
        /// </summary>
        [XmlElement("drop_table")]
        [ProtoMember(7)]
        public List<PBBirthPattern> drop_table
        {
            get { return _drop_table; }
            set { _drop_table = value; }
        }
        /// <summary>
        /// Uses the same PBBirthPattern type as PBBirthPatternGroup.birth_pattern, but as one flat
        /// list not grouped by chip type.
        /// </summary>
        private List<PBBirthPattern> _drop_table = new List<PBBirthPattern>();
        [XmlElement("chess_board")]
        [ProtoMember(8)]
        public PBChessBoard chess_board
        {
            get { return _chess_board; }
            set { _chess_board = value; }
        }
        private PBChessBoard _chess_board;
        [XmlElement("pattern_group")]
        [ProtoMember(9)]
        public List<PBBirthPatternGroup> pattern_group
        {
            get { return _pattern_group; }
            set { _pattern_group = value; }
        }
        /// <summary>
        /// Each group carries its own birth_type, and nothing here stops two groups from sharing a
        /// type.
        /// </summary>
        private List<PBBirthPatternGroup> _pattern_group = new List<PBBirthPatternGroup>();
        [XmlElement("hero")]
        [ProtoMember(11)]
        public PBLevelHero hero
        {
            get { return _hero; }
            set { _hero = value; }
        }
        private PBLevelHero _hero;
        /// <summary>
        /// 是否新手关卡
        /// </summary>
        [XmlElement("tutorial")]
        [ProtoMember(12)]
        public PBTutorial tutorial
        {
            get { return _tutorial; }
            set { _tutorial = value; }
        }
        private PBTutorial _tutorial;


        public override string ToString()
        {
            // Prints pattern_group before drop_table, unlike the declaration order; a null part
            // prints as empty text, such as "level_goal:," when no goal was set.
            return string.Format("[PBLevelSetting]{{level_id:{0}, level_num:{1}, level_name:{2}, background:{3}, level_goal:{4}, cameras:{5}, seed_info:{6}, chess_board:{7}, pattern_group:{8}, drop_table:{9}, hero:{10}, tutorial:{11}}}", level_id, level_num, level_name, background, level_goal, list2string(cameras), seed_info, chess_board, list2string(pattern_group), list2string(drop_table), hero, tutorial);
        }

        /// <summary>
        /// Calls ToString on each camera, group or pattern, so a deep tree yields one long line.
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
}
