/*
 * Holds one gift record of eight protobuf fields, numbered 1 to 8 in declaration order. PBEquip
 * nests a PayMode list, but a gift stores a single payment as the flat pair pay_type and
 * pay_value, plus buy_count and gift_type. ToString prints all eight fields on one line.
 */
using ProtoBuf;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
namespace IxneLix.Common.Config
{
    [ProtoContract]
     public partial class PBGift
    {
        public PBGift() {}
        private int _id;
        [ProtoMember(1)]

        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _name;
        [ProtoMember(2)]

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _icon_name;
        [ProtoMember(3)]

        public string icon_name
        {
            get { return _icon_name; }
            set { _icon_name = value; }
        }
        private string _desc;
        [ProtoMember(4)]

        public string desc
        {
            get { return _desc; }
            set { _desc = value; }
        }
        /// <summary>
        /// pay_type and pay_value together form one payment, the same pair a PayModeDetail holds,
        /// but stored inline and without a day_value.
        /// </summary>
        private EPayType _pay_type;
        [ProtoMember(5)]

        public EPayType pay_type
        {
            get { return _pay_type; }
            set { _pay_type = value; }
        }
        private int _pay_value;
        [ProtoMember(6)]

        public int pay_value
        {
            get { return _pay_value; }
            set { _pay_value = value; }
        }
        private int _buy_count;
        [ProtoMember(7)]

        public int buy_count
        {
            get { return _buy_count; }
            set { _buy_count = value; }
        }
        private EGiftType _gift_type;
        [ProtoMember(8)]

        public EGiftType gift_type
        {
            get { return _gift_type; }
            set { _gift_type = value; }
        }
  
        public override string ToString()
        {
            // Doubled braces emit literal braces, and a null name, icon_name or desc prints as an
            // empty slot.
            return string.Format("[PBGift]{{id:{0}, name:{1}, icon_name:{2}, desc:{3}, pay_type:{4}, pay_value:{5}, buy_count:{6}, gift_type:{7}}}", id, name, icon_name, desc, pay_type, pay_value, buy_count, gift_type);
        }
    }

}
