/*
 * One reward of a milestone: the reward id and the progress percent that earns it.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// A milestone reward row, used in PBMilestone.complete_reward.
    /// </summary>
    [XmlType("PBMTReward")]
    [ProtoContract()]
    public class PBMTReward
    {
        [XmlAttribute("reward_id")]
        [ProtoMember(1)]
        public int reward_id
        {
            get { return _reward_id; }
            set { _reward_id = value; }
        }
        private int _reward_id;
        /// <summary>
        /// A plain int read from the percent attribute. Nothing here limits it to 0–100 or orders
        /// rewards by it, and a missing attribute gives 0.
        /// </summary>
        [XmlAttribute("percent")]
        [ProtoMember(2)]
        public int percent
        {
            get { return _percent; }
            set { _percent = value; }
        }
        private int _percent;

        public override string ToString()
        {
            return string.Format("[PBMTReward]{{reward_id:{0}, percent:{1}}}", reward_id, percent);
        }
    }
}
