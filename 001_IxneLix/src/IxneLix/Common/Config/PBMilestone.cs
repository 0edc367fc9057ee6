/*
 * One milestone (milestones): its scene and map, its name, the task groups it starts with and all its
 * task groups, the rewards on the way, and the next milestone (0 = last).
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// A milestone row. Milestones chain through next_milestone, and PBMilestonesMgr.GetNext
    /// follows that link one step.
    /// </summary>
    [XmlType("PBMilestone")]
    [ProtoContract()]
    public class PBMilestone
    {
        [XmlAttribute("id")]
        [ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _id;
        [XmlAttribute("scene_id")]
        [ProtoMember(2)]
        public int scene_id
        {
            get { return _scene_id; }
            set { _scene_id = value; }
        }
        private int _scene_id;
        [XmlAttribute("map")]
        [ProtoMember(3)]
        public int map
        {
            get { return _map; }
            set { _map = value; }
        }
        private int _map;
        /// <summary>
        /// 0 marks the end of the chain, and GetNext returns null for it without a lookup. For
        /// example, a row with id 3 and next_milestone 4 makes GetNext(3) return row 4, or null if
        /// no row 4 is loaded.
        /// </summary>
        [XmlAttribute("next_milestone")]
        [ProtoMember(4)]
        public int next_milestone
        {
            get { return _next_milestone; }
            set { _next_milestone = value; }
        }
        private int _next_milestone;
        [XmlAttribute("quest_name")]
        [ProtoMember(5)]
        public string quest_name
        {
            get { return _quest_name; }
            set { _quest_name = value; }
        }
        private string _quest_name;
        /// <summary>
        /// Ids only, one start_tasks element each; nothing here checks that they also appear in
        /// taskslist.
        /// </summary>
        [XmlElement("start_tasks")]
        [ProtoMember(6)]
        public List<int> start_tasks
        {
            get { return _start_tasks; }
            set { _start_tasks = value; }
        }
        private List<int> _start_tasks = new List<int>();
        /// <summary>
        /// The element name taskslist must match the data as it stands. Each id is a separate
        /// element.
        /// </summary>
        [XmlElement("taskslist")]
        [ProtoMember(7)]
        public List<int> taskslist
        {
            get { return _taskslist; }
            set { _taskslist = value; }
        }
        private List<int> _taskslist = new List<int>();
        /// <summary>
        /// Reward rows in file order. Each carries its own percent, and serialization keeps the
        /// order they are listed in.
        /// </summary>
        [XmlElement("complete_reward")]
        [ProtoMember(8)]
        public List<PBMTReward> complete_reward
        {
            get { return _complete_reward; }
            set { _complete_reward = value; }
        }
        private List<PBMTReward> _complete_reward = new List<PBMTReward>();

        /// <summary>
        /// Prints all eight fields, with the three lists expanded by list2string.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBMilestone]{{id:{0}, scene_id:{1}, map:{2}, next_milestone:{3}, quest_name:{4}, start_tasks:{5}, taskslist:{6}, complete_reward:{7}}}", id, scene_id, map, next_milestone, quest_name, list2string(start_tasks), list2string(taskslist), list2string(complete_reward));
        }

        /// <summary>
        /// Shared by ToString for the int lists and the reward rows alike, since it takes a
        /// non-generic IList and formats each item with its ToString.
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
