/*
 * The behaviour flags of one chip id (a record of chips_property): whether it swaps, moves, falls,
 * matches, takes damage from matches, wind, explosions or the hammer, refills by itself, and so on.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Holds chip_id, chip_type and 18 bool flags, each an XML attribute with protobuf tags 1–20 in
    /// declaration order; every bool flag reads false when its attribute is missing.
    /// </summary>
    [XmlType("PBChipProperties")]
    [ProtoContract()]
    public class PBChipProperties
    {
        /// <summary>
        /// The key that ties this record to a PBChip; uint, 0 when absent.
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
        /// Read by EChipType member name; text naming no member stops XML deserialization.
        /// </summary>
        [XmlAttribute("chip_type")]
        [ProtoMember(2)]
        public EChipType chip_type
        {
            get { return _chip_type; }
            set { _chip_type = value; }
        }
        private EChipType _chip_type;
        /// <summary>
        /// XmlSerializer reads bool attributes as "true"/"false" or "1"/"0"; any other text, such
        /// as "yes", stops the read with an error.
        /// </summary>
        [XmlAttribute("interactive")]
        [ProtoMember(3)]
        public bool interactive
        {
            get { return _interactive; }
            set { _interactive = value; }
        }
        private bool _interactive;
        /// <summary>
        /// Several flags are named block_*; they are independent bools, and no code here makes one
        /// imply another.
        /// </summary>
        [XmlAttribute("block_swap")]
        [ProtoMember(4)]
        public bool block_swap
        {
            get { return _block_swap; }
            set { _block_swap = value; }
        }
        private bool _block_swap;
        [XmlAttribute("auto_filling")]
        [ProtoMember(5)]
        public bool auto_filling
        {
            get { return _auto_filling; }
            set { _auto_filling = value; }
        }
        private bool _auto_filling;
        [XmlAttribute("block_move")]
        [ProtoMember(6)]
        public bool block_move
        {
            get { return _block_move; }
            set { _block_move = value; }
        }
        private bool _block_move;
        [XmlAttribute("falling")]
        [ProtoMember(7)]
        public bool falling
        {
            get { return _falling; }
            set { _falling = value; }
        }
        private bool _falling;
        [XmlAttribute("colored")]
        [ProtoMember(8)]
        public bool colored
        {
            get { return _colored; }
            set { _colored = value; }
        }
        private bool _colored;
        /// <summary>
        /// block_match and match_damage are separate values; a record may set either, both or
        /// neither.
        /// </summary>
        [XmlAttribute("block_match")]
        [ProtoMember(9)]
        public bool block_match
        {
            get { return _block_match; }
            set { _block_match = value; }
        }
        private bool _block_match;
        [XmlAttribute("match_damage")]
        [ProtoMember(10)]
        public bool match_damage
        {
            get { return _match_damage; }
            set { _match_damage = value; }
        }
        private bool _match_damage;
        /// <summary>
        /// wind_damage, explosion_damage and hummer_damage take tags 11 to 13, between match_damage
        /// and reshulffle.
        /// </summary>
        [XmlAttribute("wind_damage")]
        [ProtoMember(11)]
        public bool wind_damage
        {
            get { return _wind_damage; }
            set { _wind_damage = value; }
        }
        private bool _wind_damage;
        [XmlAttribute("explosion_damage")]
        [ProtoMember(12)]
        public bool explosion_damage
        {
            get { return _explosion_damage; }
            set { _explosion_damage = value; }
        }
        private bool _explosion_damage;
        /// <summary>
        /// Spelt hummer_damage in both the property and the XML name; renaming the property alone
        /// leaves files readable because the attribute string sets the name.
        /// </summary>
        [XmlAttribute("hummer_damage")]
        [ProtoMember(13)]
        public bool hummer_damage
        {
            get { return _hummer_damage; }
            set { _hummer_damage = value; }
        }
        private bool _hummer_damage;
        /// <summary>
        /// The same holds for reshulffle: the XML attribute string and tag 14 fix the stored name
        /// and number.
        /// </summary>
        [XmlAttribute("reshulffle")]
        [ProtoMember(14)]
        public bool reshulffle
        {
            get { return _reshulffle; }
            set { _reshulffle = value; }
        }
        private bool _reshulffle;
        /// <summary>
        /// multigrades and minus_grade are separate flags; nothing here ties them to
        /// PBChip.block_grade.
        /// </summary>
        [XmlAttribute("multigrades")]
        [ProtoMember(15)]
        public bool multigrades
        {
            get { return _multigrades; }
            set { _multigrades = value; }
        }
        private bool _multigrades;
        [XmlAttribute("minus_grade")]
        [ProtoMember(16)]
        public bool minus_grade
        {
            get { return _minus_grade; }
            set { _minus_grade = value; }
        }
        private bool _minus_grade;
        /// <summary>
        /// block_damage_u and block_damage_t are kept as named, with tags 17 and 18.
        /// </summary>
        [XmlAttribute("block_damage_u")]
        [ProtoMember(17)]
        public bool block_damage_u
        {
            get { return _block_damage_u; }
            set { _block_damage_u = value; }
        }
        private bool _block_damage_u;
        [XmlAttribute("block_damage_t")]
        [ProtoMember(18)]
        public bool block_damage_t
        {
            get { return _block_damage_t; }
            set { _block_damage_t = value; }
        }
        private bool _block_damage_t;
        /// <summary>
        /// block_rainbow_select, tag 19, reads false when absent, like the other flags.
        /// </summary>
        [XmlAttribute("block_rainbow_select")]
        [ProtoMember(19)]
        public bool block_rainbow_select
        {
            get { return _block_rainbow_select; }
            set { _block_rainbow_select = value; }
        }
        private bool _block_rainbow_select;
        /// <summary>
        /// Last field, tag 20; a new flag would take tag 21 so that data written earlier still
        /// reads.
        /// </summary>
        [XmlAttribute("is_energy")]
        [ProtoMember(20)]
        public bool is_energy
        {
            get { return _is_energy; }
            set { _is_energy = value; }
        }
        private bool _is_energy;

        /// <summary>
        /// Lists every field in tag order; bools print as True or False and chip_type prints as its
        /// enum member name.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBChipProperties]{{chip_id:{0}, chip_type:{1}, interactive:{2}, block_swap:{3}, auto_filling:{4}, block_move:{5}, falling:{6}, colored:{7}, block_match:{8}, match_damage:{9}, wind_damage:{10}, explosion_damage:{11}, hummer_damage:{12}, reshulffle:{13}, multigrades:{14}, minus_grade:{15}, block_damage_u:{16}, block_damage_t:{17}, block_rainbow_select:{18}, is_energy:{19}}}", chip_id, chip_type, interactive, block_swap, auto_filling, block_move, falling, colored, block_match, match_damage, wind_damage, explosion_damage, hummer_damage, reshulffle, multigrades, minus_grade, block_damage_u, block_damage_t, block_rainbow_select, is_energy);
        }
    }
}
