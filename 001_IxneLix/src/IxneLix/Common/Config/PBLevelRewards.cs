/*
 * Wraps a list of PBLevelReward in a protobuf-net contract so the whole set is serialized as one
 * message, with the list under field 1.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    public class PBLevelRewards
    {
        [ProtoMember(1)]
        public List<PBLevelReward> rewards
        {
            get { return _rewards; }
            set { _rewards = value; }
        }
        /// <summary>
        /// Starts empty, so a new instance prints as [PBLevelRewards]{rewards:[]}.
        /// </summary>
        private List<PBLevelReward> _rewards = new List<PBLevelReward>();

        public override string ToString()
        {
            return string.Format("[PBLevelRewards]{{rewards:{0}}}", list2string(rewards));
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
}
