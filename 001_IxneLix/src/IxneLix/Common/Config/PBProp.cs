/*
 * Describes one prop entry: an integer id and type, a name, an icon and a description string, a
 * price, and a list of PBResourceItem entries. Scalars map to XML attributes, while each resource
 * becomes a repeated resources child element. Protobuf tags run 1–7 in member order. ToString
 * joins the resource entries into a bracketed list and prints it with the scalars.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBProp"), ProtoContract]
    public class PBProp
    {
        private int _id = default(int);
        [XmlAttribute("id"), ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name = default(string);
        [XmlAttribute("name"), ProtoMember(2)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private int _type = default(int);
        [XmlAttribute("type"), ProtoMember(3)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _icon = default(string);
        [XmlAttribute("icon"), ProtoMember(4)]
        public string icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        private int _price = default(int);
        [XmlAttribute("price"), ProtoMember(5)]
        public int price
        {
            get { return _price; }
            set { _price = value; }
        }

        private string _description = default(string);
        [XmlAttribute("description"), ProtoMember(6)]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Begins as an empty list, so a prop read without resources elements still has Count 0;
        /// ToString needs this list to be non-null.
        /// </summary>
        private List<PBResourceItem> _resources = new List<PBResourceItem>();
        [XmlElement("resources"), ProtoMember(7)]
        public List<PBResourceItem> resources
        {
            get { return _resources; }
            set { _resources = value; }
        }

        /// <summary>
        /// Each resource is formatted by PBResourceItem.ToString, so one entry with num 2 prints as
        /// resources:[[PBResourceItem]{type:…, num:2}]; null string members print as empty text.
        /// </summary>
        public override string ToString()
        {
            int myResourcesLength = resources.Count;
            string[] rItems = new string[myResourcesLength];
            for (int i = 0; i < myResourcesLength; i++)
            {
                rItems[i] = string.Format("{0}", resources[i]);
            }
            return string.Format("[PBProp]{{id:{0}, name:{1}, type:{2}, icon:{3}, price:{4}, description:{5}, resources:{6}}}", id, name, type, icon, price, description, "[" + string.Join(", ", rItems) + "]");
        }
    }
}
