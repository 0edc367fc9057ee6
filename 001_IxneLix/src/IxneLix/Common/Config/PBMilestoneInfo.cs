/*
 * The saved state of one milestone: its task groups, the light (MP) spent on it and the next reward.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Saved progress for one milestone, which refers to the milestone by milestone_id rather than
    /// holding a PBMilestone. Because this is stored state, tags 1 to 4 must stay fixed for saved
    /// data to read back.
    /// </summary>
    [XmlType("PBMilestoneInfo")]
    [ProtoContract()]
    public class PBMilestoneInfo
    {
        [XmlAttribute("milestone_id")]
        [ProtoMember(1)]
        public int milestone_id
        {
            get { return _milestone_id; }
            set { _milestone_id = value; }
        }
        private int _milestone_id;
        /// <summary>
        /// One PBTaskGroupInfo per task group, in stored order. It starts empty, so a milestone
        /// with no saved groups reads as an empty list.
        /// </summary>
        [XmlElement("group_list")]
        [ProtoMember(2)]
        public List<PBTaskGroupInfo> group_list
        {
            get { return _group_list; }
            set { _group_list = value; }
        }
        private List<PBTaskGroupInfo> _group_list = new List<PBTaskGroupInfo>();
        /// <summary>
        /// An int with no bounds check here; a missing attribute gives 0.
        /// </summary>
        [XmlAttribute("current_light")]
        [ProtoMember(3)]
        public int current_light
        {
            get { return _current_light; }
            set { _current_light = value; }
        }
        private int _current_light;
        /// <summary>
        /// Read as 0 when absent. Nothing in this class checks it against the milestone's reward
        /// count.
        /// </summary>
        [XmlAttribute("reward_index")]
        [ProtoMember(4)]
        public int reward_index
        {
            get { return _reward_index; }
            set { _reward_index = value; }
        }
        private int _reward_index;

        /// <summary>
        /// Includes group_list, expanded row by row through list2string.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBMilestoneInfo]{{milestone_id:{0}, group_list:{1}, current_light:{2}, reward_index:{3}}}", milestone_id, list2string(group_list), current_light, reward_index);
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
