/*
 * Holds one equipment record of thirteen protobuf fields, numbered 1 to 13 in declaration order.
 * The numbers, not the property names, identify each value in serialized data, so renumbering a
 * member makes existing data read into the wrong field. The pay field nests a PayMode, whose list
 * of PayModeDetail entries is serialized inside this record. ToString prints every field and
 * prints pay through PayMode's own ToString.
 */
using ProtoBuf;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
namespace IxneLix.Common.Config
{
    [ProtoContract]
     public partial class PBEquip
    {
        public PBEquip() {}
        private int _id;
        [ProtoMember(1)]

        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private EequipType _equipType;
        [ProtoMember(2)]

        public EequipType equipType
        {
            get { return _equipType; }
            set { _equipType = value; }
        }
        private string _name;
        [ProtoMember(3)]

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _desc;
        [ProtoMember(4)]

        public string desc
        {
            get { return _desc; }
            set { _desc = value; }
        }
        /// <summary>
        /// Starts null, and protobuf-net leaves it null when field 5 is absent, so code reading
        /// pay.pay_deta must check pay first; ToString prints a null pay as an empty slot.
        /// </summary>
        private PayMode _pay = null;
        [ProtoMember(5)]

        public PayMode pay
        {
            get { return _pay; }
            set { _pay = value; }
        }
        private EqualityType _qualityinfor;
        [ProtoMember(6)]

        public EqualityType qualityinfor
        {
            get { return _qualityinfor; }
            set { _qualityinfor = value; }
        }
        private string _icon_name;
        [ProtoMember(7)]

        public string icon_name
        {
            get { return _icon_name; }
            set { _icon_name = value; }
        }
        /// <summary>
        /// new int() is just 0, so discount_num starts at zero like the other int fields; buy_count
        /// below is initialized the same way.
        /// </summary>
        private int _discount_num = new int();
        [ProtoMember(8)]

        public int discount_num
        {
            get { return _discount_num; }
            set { _discount_num = value; }
        }
        private int _original_price;
        [ProtoMember(9)]

        public int original_price
        {
            get { return _original_price; }
            set { _original_price = value; }
        }
        private EbuyType _buyType;
        /// <summary>
        /// IsRequired = false is protobuf-net's default, so fields 10 and 11 are written and read
        /// exactly like the members without it.
        /// </summary>
        [ProtoMember(10, IsRequired = false)]

        public EbuyType buyType
        {
            get { return _buyType; }
            set { _buyType = value; }
        }
        private int _buy_count = new int();
        [ProtoMember(11, IsRequired = false)]

        public int buy_count
        {
            get { return _buy_count; }
            set { _buy_count = value; }
        }
        private EgenderType _gender_type;
        [ProtoMember(12)]

        public EgenderType gender_type
        {
            get { return _gender_type; }
            set { _gender_type = value; }
        }
        private int _equip_id;
        [ProtoMember(13)]

        public int equip_id
        {
            get { return _equip_id; }
            set { _equip_id = value; }
        }
  
        public override string ToString()
        {
            // Doubled braces emit literal { and }, so the output reads like [PBEquip]{id:5, ...};
            // a null string field becomes an empty slot.
            return string.Format("[PBEquip]{{id:{0}, equipType:{1}, name:{2}, desc:{3}, pay:{4}, qualityinfor:{5}, icon_name:{6}, discount_num:{7}, original_price:{8}, buyType:{9}, buy_count:{10}, gender_type:{11}, equip_id:{12}}}", id, equipType, name, desc, pay, qualityinfor, icon_name, discount_num, original_price, buyType, buy_count, gender_type, equip_id);
        }
    }

}
