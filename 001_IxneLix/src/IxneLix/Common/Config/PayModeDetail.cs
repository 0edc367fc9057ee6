/*
 * Describes one payment option as three protobuf fields, which PayMode collects into a list, and
 * prints them as [PayModeDetail]{pay_type:..., pay_value:..., day_value:...}.
 */
using ProtoBuf;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
namespace IxneLix.Common.Config
{
    [ProtoContract]
     public partial class PayModeDetail
    {
        public PayModeDetail() {}
        private EPayType _pay_type;
        [ProtoMember(1)]

        public EPayType pay_type
        {
            get { return _pay_type; }
            set { _pay_type = value; }
        }
        private int _pay_value;
        [ProtoMember(2)]

        public int pay_value
        {
            get { return _pay_value; }
            set { _pay_value = value; }
        }
        private int _day_value;
        /// <summary>
        /// Not required, which is protobuf-net's default; day_value reads back as 0 when the field
        /// is absent.
        /// </summary>
        [ProtoMember(3, IsRequired = false)]

        public int day_value
        {
            get { return _day_value; }
            set { _day_value = value; }
        }
  
        public override string ToString()
        {
            return string.Format("[PayModeDetail]{{pay_type:{0}, pay_value:{1}, day_value:{2}}}", pay_type, pay_value, day_value);
        }
    }

}
