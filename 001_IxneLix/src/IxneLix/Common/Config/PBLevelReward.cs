/*
 * Pairs an int id with an int reward for protobuf-net only, as it carries no Xml attributes;
 * ToString prints id 1 with reward 5 as [PBLevelReward]{id:1, reward:5}.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    public class PBLevelReward
    {
        /// <summary>
        /// id
        /// </summary>
        [ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _id;
        /// <summary>
        /// 宝箱奖励
        /// </summary>
        [ProtoMember(2)]
        public int reward
        {
            get { return _reward; }
            set { _reward = value; }
        }
        private int _reward;

        public override string ToString()
        {
            return string.Format("[PBLevelReward]{{id:{0}, reward:{1}}}", id, reward);
        }
    }
}
