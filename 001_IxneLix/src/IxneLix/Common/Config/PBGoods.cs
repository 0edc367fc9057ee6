/*
 * Defines a three-level tree of protobuf records. PBGoods holds a list of PBGood, each PBGood
 * holds a list of PBPropGroup, and each group holds a list of int props with a count. Serializing
 * a PBGoods writes the whole tree. ToString walks down the tree the same way, because each level's
 * list2string calls ToString on the elements of the next level. Every list is created by its field
 * initializer, but each also has a public setter.
 */
using System.Collections.Generic;
using ProtoBuf;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
namespace IxneLix.Common.Config
{
    [ProtoContract]
     public partial class PBGoods
    {
        public PBGoods() {}
        /// <summary>
        /// ToString needs this list to be non-null: list2string reads list.Count, so a null
        /// assigned through the setter throws there. The same holds for itemGroup and props.
        /// </summary>
        private List<PBGood> _goods = new List<PBGood>();
        [ProtoMember(1)]
        public List<PBGood> goods
        {
            get { return _goods; }
            set { _goods = value; }
        }
  
        public override string ToString()
        {
            return string.Format("[PBGoods]{{goods:{0}}}", list2string(goods));
        }
        /// <summary>
        /// Brackets each element's text, joined by ", ": two goods print as [[PBGood]{...},
        /// [PBGood]{...}], and an empty list prints as [].
        /// </summary>
        private string list2string(System.Collections.IList list)
        {
        	int cnt = list.Count;
        	string[] out_ary = new string[cnt];
        	for(int i=0;i<cnt;++i)
        	{
        		out_ary[i] = string.Format("{0}",list[i]);
        	}
        	return "[" + string.Join(", ",out_ary) + "]"; 
        }
    }

    [ProtoContract]
     public partial class PBGood
    {
        public PBGood() {}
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
        private string _type;
        [ProtoMember(3)]

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }
        private int _price;
        [ProtoMember(4)]

        public int price
        {
            get { return _price; }
            set { _price = value; }
        }
        /// <summary>
        /// Each entry is a PBPropGroup of prop ids and a count; a good may hold any number of
        /// groups, including none.
        /// </summary>
        private List<PBPropGroup> _itemGroup = new List<PBPropGroup>();
        [ProtoMember(5)]
        public List<PBPropGroup> itemGroup
        {
            get { return _itemGroup; }
            set { _itemGroup = value; }
        }
        private string _icon;
        [ProtoMember(6)]

        public string icon
        {
            get { return _icon; }
            set { _icon = value; }
        }
        private string _comment;
        [ProtoMember(7)]

        public string comment
        {
            get { return _comment; }
            set { _comment = value; }
        }
  
        public override string ToString()
        {
            // itemGroup goes through list2string so that each group prints in full; the other
            // fields are formatted directly.
            return string.Format("[PBGood]{{id:{0}, name:{1}, type:{2}, price:{3}, itemGroup:{4}, icon:{5}, comment:{6}}}", id, name, type, price, list2string(itemGroup), icon, comment);
        }
        private string list2string(System.Collections.IList list)
        {
        	int cnt = list.Count;
        	string[] out_ary = new string[cnt];
        	for(int i=0;i<cnt;++i)
        	{
        		out_ary[i] = string.Format("{0}",list[i]);
        	}
        	return "[" + string.Join(", ",out_ary) + "]"; 
        }
    }

    [ProtoContract]
     public partial class PBPropGroup
    {
        public PBPropGroup() {}
        /// <summary>
        /// Serialized as a repeated int field; with props [3, 7] and count 2, ToString prints
        /// [PBPropGroup]{props:[3, 7], count:2}.
        /// </summary>
        private List<int> _props = new List<int>();
        [ProtoMember(1)]
        public List<int> props
        {
            get { return _props; }
            set { _props = value; }
        }
        private int _count;
        [ProtoMember(2)]

        public int count
        {
            get { return _count; }
            set { _count = value; }
        }
  
        public override string ToString()
        {
            return string.Format("[PBPropGroup]{{props:{0}, count:{1}}}", list2string(props), count);
        }
        private string list2string(System.Collections.IList list)
        {
        	int cnt = list.Count;
        	string[] out_ary = new string[cnt];
        	for(int i=0;i<cnt;++i)
        	{
        		out_ary[i] = string.Format("{0}",list[i]);
        	}
        	return "[" + string.Join(", ",out_ary) + "]"; 
        }
    }

}
