/*
 * Wraps a list of PBReward objects, with one rewards XML element or protobuf tag 1 record each,
 * and prints them as a bracketed list.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBRewards"), ProtoContract]
    public class PBRewards
    {
        private List<PBReward> _rewards = new List<PBReward>();
        [XmlElement("rewards"), ProtoMember(1)]
        public List<PBReward> rewards
        {
            get { return _rewards; }
            set { _rewards = value; }
        }

        /// <summary>
        /// Each element prints through its own ToString, and a null element prints as empty text;
        /// an empty list gives rewards:[].
        /// </summary>
        public override string ToString()
        {
            int myRewardsLength = rewards.Count;
            string[] rItems = new string[myRewardsLength];
            for (int i = 0; i < myRewardsLength; i++)
            {
                rItems[i] = string.Format("{0}", rewards[i]);
            }
            return string.Format("[PBRewards]{{rewards:{0}}}", "[" + string.Join(", ", rItems) + "]");
        }
    }
}
