/*
 * Defines records for a tile-matching game's configuration that XmlSerializer can read through
 * their Xml attributes and protobuf-net can read through their numbered ProtoMember tags.
 * Container classes hold lists of record classes, and records nest further: a hero holds a skill,
 * and a skill holds three chips. One read therefore fills the whole tree. Every class overrides
 * ToString, and each list-holding class has its own copy of list2string, so printing the top
 * object walks down the tree and each item prints itself in turn.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Root of a plain level list; each PBLevel in levels is printed through its own ToString.
    /// </summary>
    [XmlType("PBLevelsB"), ProtoContract]
    public class PBLevelsB
    {
        /// <summary>
        /// Starts as an empty list rather than null, so a fresh object prints as "[]" and
        /// list2string can read Count; if a setter assigns null, ToString throws when list2string
        /// reads Count.
        /// </summary>
        private List<PBLevel> _levels = new List<PBLevel>();
        /// <summary>
        /// With XmlElement on a list, XmlSerializer writes each item as its own repeated levels
        /// element with no wrapping element. ProtoMember(1) is the binary field tag, so changing it
        /// would leave earlier binary data unreadable as this field.
        /// </summary>
        [XmlElement("levels"), ProtoMember(1)]
        public List<PBLevel> levels { get { return _levels; } set { _levels = value; } }

        public override string ToString()
        {
            // Doubled braces are escapes in string.Format, so the output reads like
            // [PBLevelsB]{levels:[...]}.
            return string.Format("[PBLevelsB]{{levels:{0}}}", list2string(levels));
        }

        /// <summary>
        /// Turns any IList into a bracketed, comma-separated string by formatting each item with
        /// string.Format, which calls the item's own ToString and renders a null item as empty
        /// text. For example, a list holding chip ids 3 and 7 gives "[3, 7]", and an empty list
        /// gives "[]". Because it reads list.Count first, the list itself must not be null.
        /// </summary>
        string list2string(System.Collections.IList list)
        {
            int count = list.Count;
            string[] arr = new string[count];
            for (int i = 0; i < count; i++)
            {
                arr[i] = string.Format("{0}", list[i]);
            }

            return "[" + string.Join(", ", arr) + "]";
        }

    }

    /// <summary>
    /// Same shape as PBLevelsB, but it holds PBHero items under the XML element name heroes.
    /// </summary>
    [XmlType("PBLevelHero"), ProtoContract]
    public class PBLevelHero
    {
        private List<PBHero> _heroes = new List<PBHero>();
        [XmlElement("heroes"), ProtoMember(1)]
        public List<PBHero> heroes { get { return _heroes; } set { _heroes = value; } }

        public override string ToString()
        {
            return string.Format("[PBLevelHero]{{heroes:{0}}}", list2string(heroes));
        }

        string list2string(System.Collections.IList list)
        {
            int count = list.Count;
            string[] arr = new string[count];
            for (int i = 0; i < count; i++)
            {
                arr[i] = string.Format("{0}", list[i]);
            }

            return "[" + string.Join(", ", arr) + "]";
        }

    }

    /// <summary>
    /// One hero record holds a numeric id, an icon string, a nested skill and two flags. Scalar
    /// values map to XML attributes, while skill is a child element because it is a complex type.
    /// </summary>
    [XmlType("PBHero"), ProtoContract]
    public class PBHero
    {

        private int _hero_id;
        [XmlAttribute("hero_id"), ProtoMember(1)]
        public int hero_id { get { return _hero_id; } set { _hero_id = value; } }

        private string _hero_icon;
        [XmlAttribute("hero_icon"), ProtoMember(2)]
        public string hero_icon { get { return _hero_icon; } set { _hero_icon = value; } }

        /// <summary>
        /// Has no initializer, so skill stays null unless the source data contains it; ToString
        /// then prints it as empty text.
        /// </summary>
        private PBHeroSkill _skill;
        [XmlElement("skill"), ProtoMember(3)]
        public PBHeroSkill skill { get { return _skill; } set { _skill = value; } }

        /// <summary>
        /// best and available stay false when the source data omits them.
        /// </summary>
        private bool _best;
        [XmlAttribute("best"), ProtoMember(4)]
        public bool best { get { return _best; } set { _best = value; } }

        private bool _available;
        [XmlAttribute("available"), ProtoMember(5)]
        public bool available { get { return _available; } set { _available = value; } }

        public override string ToString()
        {
            return string.Format("[PBHero]{{hero_id:{0}, hero_icon:{1}, skill:{2}, best:{3}, available:{4}}}", hero_id, hero_icon, skill, best, available);
        }

    }

    /// <summary>
    /// Groups three chip entries, each written as an XML child element; an entry that is absent
    /// stays null and prints as empty text.
    /// </summary>
    [XmlType("PBHeroSkill"), ProtoContract]
    public class PBHeroSkill
    {

        private PBItemChip _init_item;
        [XmlElement("init_item"), ProtoMember(1)]
        public PBItemChip init_item { get { return _init_item; } set { _init_item = value; } }

        private PBItemChip _create_item;
        [XmlElement("create_item"), ProtoMember(2)]
        public PBItemChip create_item { get { return _create_item; } set { _create_item = value; } }

        private PBItemChip _destroy_item;
        [XmlElement("destroy_item"), ProtoMember(3)]
        public PBItemChip destroy_item { get { return _destroy_item; } set { _destroy_item = value; } }

        public override string ToString()
        {
            return string.Format("[PBHeroSkill]{{init_item:{0}, create_item:{1}, destroy_item:{2}}}", init_item, create_item, destroy_item);
        }

    }

    /// <summary>
    /// Its fields are attributes, so inside a skill an entry looks like &lt;init_item chip_id="3"
    /// number="2"/&gt;.
    /// </summary>
    [XmlType("PBItemChip"), ProtoContract]
    public class PBItemChip
    {

        private uint _chip_id;
        [XmlAttribute("chip_id"), ProtoMember(1)]
        public uint chip_id { get { return _chip_id; } set { _chip_id = value; } }

        private int _number;
        [XmlAttribute("number"), ProtoMember(2)]
        public int number { get { return _number; } set { _number = value; } }

        public override string ToString()
        {
            return string.Format("[PBItemChip]{{chip_id:{0}, number:{1}}}", chip_id, number);
        }

    }

    /// <summary>
    /// The tags don't follow declaration order: heroes is 7, level_max_heroes is 9 and the chip
    /// lists are 1 to 3. Protobuf-net matches fields by tag number, so the order of declarations
    /// doesn't matter, but each number must stay fixed.
    /// </summary>
    [XmlType("PBHeroPowerConfig"), ProtoContract]
    public class PBHeroPowerConfig
    {

        private List<PBHero> _heroes = new List<PBHero>();
        [XmlElement("heroes"), ProtoMember(7)]
        public List<PBHero> heroes { get { return _heroes; } set { _heroes = value; } }

        private int _level_max_heroes;
        [XmlAttribute("level_max_heroes"), ProtoMember(9)]
        public int level_max_heroes { get { return _level_max_heroes; } set { _level_max_heroes = value; } }

        /// <summary>
        /// Each of the three uint lists serializes to XML as repeated elements, one per id, such as
        /// &lt;init_chip_id&gt;5&lt;/init_chip_id&gt;.
        /// </summary>
        private List<uint> _init_chip_id = new List<uint>();
        [XmlElement("init_chip_id"), ProtoMember(1)]
        public List<uint> init_chip_id { get { return _init_chip_id; } set { _init_chip_id = value; } }

        private List<uint> _final_chip_id = new List<uint>();
        [XmlElement("final_chip_id"), ProtoMember(2)]
        public List<uint> final_chip_id { get { return _final_chip_id; } set { _final_chip_id = value; } }

        private List<uint> _destroy_chip_id = new List<uint>();
        [XmlElement("destroy_chip_id"), ProtoMember(3)]
        public List<uint> destroy_chip_id { get { return _destroy_chip_id; } set { _destroy_chip_id = value; } }

        public override string ToString()
        {
            // Prints level_max_heroes directly and all four lists through list2string, so each
            // hero shows its full nested text, including its skill and chips.
            return string.Format("[PBHeroPowerConfig]{{heroes:{0}, level_max_heroes:{1}, init_chip_id:{2}, final_chip_id:{3}, destroy_chip_id:{4}}}", list2string(heroes), level_max_heroes, list2string(init_chip_id), list2string(final_chip_id), list2string(destroy_chip_id));
        }

        string list2string(System.Collections.IList list)
        {
            int count = list.Count;
            string[] arr = new string[count];
            for (int i = 0; i < count; i++)
            {
                arr[i] = string.Format("{0}", list[i]);
            }

            return "[" + string.Join(", ", arr) + "]";
        }

    }

    /// <summary>
    /// Same list wrapper pattern as PBLevelsB, but it holds PBLevelDetail entries.
    /// </summary>
    [XmlType("PBLevelList"), ProtoContract]
    public class PBLevelList
    {
        private List<PBLevelDetail> _levels = new List<PBLevelDetail>();
        [XmlElement("levels"), ProtoMember(1)]
        public List<PBLevelDetail> levels { get { return _levels; } set { _levels = value; } }

        public override string ToString()
        {
            return string.Format("[PBLevelList]{{levels:{0}}}", list2string(levels));
        }

        string list2string(System.Collections.IList list)
        {
            int count = list.Count;
            string[] arr = new string[count];
            for (int i = 0; i < count; i++)
            {
                arr[i] = string.Format("{0}", list[i]);
            }

            return "[" + string.Join(", ", arr) + "]";
        }

    }

    /// <summary>
    /// One entry of a level list, pairing a numeric list_id with a LevelId string; both are XML
    /// attributes.
    /// </summary>
    [XmlType("PBLevelDetail"), ProtoContract]
    public class PBLevelDetail
    {

        private uint _list_id;
        [XmlAttribute("list_id"), ProtoMember(1)]
        public uint list_id { get { return _list_id; } set { _list_id = value; } }

        private string _LevelId;
        [XmlAttribute("LevelId"), ProtoMember(2)]
        public string LevelId { get { return _LevelId; } set { _LevelId = value; } }

        public override string ToString()
        {
            return string.Format("[PBLevelDetail]{{list_id:{0}, LevelId:{1}}}", list_id, LevelId);
        }

    }

    /// <summary>
    /// Holds the folders, each printed with its own nested level descriptions.
    /// </summary>
    [XmlType("PBM3FolderList"), ProtoContract]
    public class PBM3FolderList
    {
        private List<PBM3Folder> _folders = new List<PBM3Folder>();
        [XmlElement("folders"), ProtoMember(1)]
        public List<PBM3Folder> folders { get { return _folders; } set { _folders = value; } }

        public override string ToString()
        {
            return string.Format("[PBM3FolderList]{{folders:{0}}}", list2string(folders));
        }

        string list2string(System.Collections.IList list)
        {
            int count = list.Count;
            string[] arr = new string[count];
            for (int i = 0; i < count; i++)
            {
                arr[i] = string.Format("{0}", list[i]);
            }

            return "[" + string.Join(", ", arr) + "]";
        }

    }

    /// <summary>
    /// A named folder with a dir string, a list of level descriptions and a folder type. Each
    /// PBLevelDescription prints through its own ToString.
    /// </summary>
    [XmlType("PBM3Folder"), ProtoContract]
    public class PBM3Folder
    {

        private string _name;
        [XmlAttribute("name"), ProtoMember(1)]
        public string name { get { return _name; } set { _name = value; } }

        private string _dir;
        [XmlAttribute("dir"), ProtoMember(2)]
        public string dir { get { return _dir; } set { _dir = value; } }

        private List<PBLevelDescription> _level_desc_list = new List<PBLevelDescription>();
        [XmlElement("level_desc_list"), ProtoMember(3)]
        public List<PBLevelDescription> level_desc_list { get { return _level_desc_list; } set { _level_desc_list = value; } }

        /// <summary>
        /// Stored under tag 4; in XML the attribute holds the name of the enum member.
        /// </summary>
        private EFolderType _folder_type;
        [XmlAttribute("folder_type"), ProtoMember(4)]
        public EFolderType folder_type { get { return _folder_type; } set { _folder_type = value; } }

        public override string ToString()
        {
            return string.Format("[PBM3Folder]{{name:{0}, dir:{1}, level_desc_list:{2}, folder_type:{3}}}", name, dir, list2string(level_desc_list), folder_type);
        }

        string list2string(System.Collections.IList list)
        {
            int count = list.Count;
            string[] arr = new string[count];
            for (int i = 0; i < count; i++)
            {
                arr[i] = string.Format("{0}", list[i]);
            }

            return "[" + string.Join(", ", arr) + "]";
        }

    }

    /// <summary>
    /// Same shape as PBItemChip but with the attribute cnt instead of number and a different type
    /// name. Because of that, neither reads the other's XML, yet their binary forms share tags 1
    /// and 2.
    /// </summary>
    [XmlType("PBChipCnt"), ProtoContract]
    public class PBChipCnt
    {

        private uint _chip_id;
        [XmlAttribute("chip_id"), ProtoMember(1)]
        public uint chip_id { get { return _chip_id; } set { _chip_id = value; } }

        private int _cnt;
        [XmlAttribute("cnt"), ProtoMember(2)]
        public int cnt { get { return _cnt; } set { _cnt = value; } }

        public override string ToString()
        {
            return string.Format("[PBChipCnt]{{chip_id:{0}, cnt:{1}}}", chip_id, cnt);
        }

    }

} // end of namespace IxneLix.Common.Config
