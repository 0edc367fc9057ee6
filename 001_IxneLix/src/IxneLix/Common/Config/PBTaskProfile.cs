/*
 * The player's saved task profile: the milestones reached, MP held back, the scene dialogues already
 * played and the current milestone.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBTaskProfile")]
    [ProtoContract()]
    public class PBTaskProfile
    {
        [XmlElement("base_infos")]
        [ProtoMember(1)]
        public List<PBMilestoneInfo> base_infos
        {
            get { return _base_infos; }
            set { _base_infos = value; }
        }
        /// <summary>
        /// Starts empty, so a fresh profile has no milestone records rather than a null list.
        /// </summary>
        private List<PBMilestoneInfo> _base_infos = new List<PBMilestoneInfo>();
        /// <summary>
        /// A plain int with no bound here. It is 0 when the attribute is absent.
        /// </summary>
        [XmlAttribute("temp_light")]
        [ProtoMember(2)]
        public int temp_light
        {
            get { return _temp_light; }
            set { _temp_light = value; }
        }
        private int _temp_light;
        [XmlElement("scene_dialogues")]
        [ProtoMember(3)]
        public List<int> scene_dialogues
        {
            get { return _scene_dialogues; }
            set { _scene_dialogues = value; }
        }
        /// <summary>
        /// A plain list, so it keeps the order of entries and allows a repeated id. Nothing here
        /// removes duplicates.
        /// </summary>
        private List<int> _scene_dialogues = new List<int>();
        [XmlAttribute("current_milestone_id")]
        [ProtoMember(4)]
        public int current_milestone_id
        {
            get { return _current_milestone_id; }
            set { _current_milestone_id = value; }
        }
        /// <summary>
        /// 0 when the attribute is absent, as in a new profile.
        /// </summary>
        private int _current_milestone_id;

        public override string ToString()
        {
            // Gives for example [PBTaskProfile]{base_infos:[...], temp_light:0,
            // scene_dialogues:[4, 9], current_milestone_id:1}. Each milestone record is printed by
            // its own ToString.
            return string.Format("[PBTaskProfile]{{base_infos:{0}, temp_light:{1}, scene_dialogues:{2}, current_milestone_id:{3}}}", list2string(base_infos), temp_light, list2string(scene_dialogues), current_milestone_id);
        }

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
