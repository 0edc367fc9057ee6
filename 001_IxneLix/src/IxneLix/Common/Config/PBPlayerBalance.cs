/*
 * Keeps three integer counters under protobuf tags 1–3 and prints them in one line.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [ProtoContract]
    public class PBPlayerBalance
    {
        /// <summary>
        /// The field initializers give each new instance heart 8, star 888 and gold_coin 8888
        /// instead of zero; a protobuf read that lacks one of these tags leaves that starting value
        /// in place.
        /// </summary>
        private int _heart = 8;
        [ProtoMember(1)]
        public int heart
        {
            get { return _heart; }
            set { _heart = value; }
        }

        private int _star = 888;
        [ProtoMember(2)]
        public int star
        {
            get { return _star; }
            set { _star = value; }
        }

        private int _gold_coin = 8888;
        [ProtoMember(3)]
        public int gold_coin
        {
            get { return _gold_coin; }
            set { _gold_coin = value; }
        }

        public override string ToString()
        {
            return string.Format("[PBPlayerBalance]{{heart:{0}, star:{1}, gold_coin:{2}}}", heart, star, gold_coin);
        }
    }
}
