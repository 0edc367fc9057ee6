/*
 * Describes one scene through an id, a name, an initial dialogue number, a list of dialogue
 * numbers, an audio number, a list of item group numbers, a list of character_load strings, a pack
 * number and a comment. Scalars are XML attributes, while each list entry is its own repeated
 * child element; for example, two dialogues elements holding 3 and 5. ToString renders the three
 * lists as bracketed text and prints them beside the scalars in declaration order.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBScene"), ProtoContract]
    public class PBScene
    {
        private int _id = default(int);
        [XmlAttribute("id"), ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name = default(string);
        [XmlAttribute("name"), ProtoMember(2)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private int _init_dialogue = default(int);
        [XmlAttribute("init_dialogue"), ProtoMember(3)]
        public int init_dialogue
        {
            get { return _init_dialogue; }
            set { _init_dialogue = value; }
        }

        /// <summary>
        /// The lists start empty, not null, so a scene without those elements still formats; the
        /// setters accept null, after which ToString fails on Count.
        /// </summary>
        private List<int> _dialogues = new List<int>();
        [XmlElement("dialogues"), ProtoMember(4)]
        public List<int> dialogues
        {
            get { return _dialogues; }
            set { _dialogues = value; }
        }

        private int _audio = default(int);
        [XmlAttribute("audio"), ProtoMember(5)]
        public int audio
        {
            get { return _audio; }
            set { _audio = value; }
        }

        private List<int> _item_groups = new List<int>();
        [XmlElement("item_groups"), ProtoMember(6)]
        public List<int> item_groups
        {
            get { return _item_groups; }
            set { _item_groups = value; }
        }

        private List<string> _character_load = new List<string>();
        [XmlElement("character_load"), ProtoMember(7)]
        public List<string> character_load
        {
            get { return _character_load; }
            set { _character_load = value; }
        }

        /// <summary>
        /// Takes protobuf tag 20, and comment takes 30, after the run 1–7; tags 8 through 19 and 21
        /// through 29 belong to no member here.
        /// </summary>
        private int _pack = default(int);
        [XmlAttribute("pack"), ProtoMember(20)]
        public int pack
        {
            get { return _pack; }
            set { _pack = value; }
        }

        private string _comment = default(string);
        [XmlAttribute("comment"), ProtoMember(30)]
        public string comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        /// <summary>
        /// Each list gets its own pass: dialogues 3 and 5, no item groups and one character_load
        /// entry "hero" give dialogues:[3, 5], item_groups:[], character_load:[hero].
        /// </summary>
        public override string ToString()
        {
            int myDialoguesLength = dialogues.Count;
            string[] dItems = new string[myDialoguesLength];
            for (int i = 0; i < myDialoguesLength; i++)
            {
                dItems[i] = string.Format("{0}", dialogues[i]);
            }
            int myItem_groupsLength = item_groups.Count;
            string[] iItems = new string[myItem_groupsLength];
            for (int i = 0; i < myItem_groupsLength; i++)
            {
                iItems[i] = string.Format("{0}", item_groups[i]);
            }
            int myCharacter_loadLength = character_load.Count;
            string[] cItems = new string[myCharacter_loadLength];
            for (int i = 0; i < myCharacter_loadLength; i++)
            {
                cItems[i] = string.Format("{0}", character_load[i]);
            }
            // Placeholders 3, 5 and 6 receive the joined lists; doubled braces print as literal
            // braces.
            return string.Format("[PBScene]{{id:{0}, name:{1}, init_dialogue:{2}, dialogues:{3}, audio:{4}, item_groups:{5}, character_load:{6}, pack:{7}, comment:{8}}}", id, name, init_dialogue, "[" + string.Join(", ", dItems) + "]", audio, "[" + string.Join(", ", iItems) + "]", "[" + string.Join(", ", cItems) + "]", pack, comment);
        }
    }
}
