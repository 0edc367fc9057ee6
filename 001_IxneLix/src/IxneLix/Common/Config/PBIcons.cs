/*
 * Wraps the list of PBIcon entries, with one icons XML element or protobuf tag 1 record per icon,
 * and prints them through each PBIcon's ToString.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBIcons"), ProtoContract]
    public class PBIcons
    {
        private List<PBIcon> _icons = new List<PBIcon>();
        [XmlElement("icons"), ProtoMember(1)]
        public List<PBIcon> icons
        {
            get { return _icons; }
            set { _icons = value; }
        }

        /// <summary>
        /// Two icons give [PBIcons]{icons:[[PBIcon]{...}, [PBIcon]{...}]}; an empty list gives
        /// icons:[].
        /// </summary>
        public override string ToString()
        {
            int myIconsLength = icons.Count;
            string[] iItems = new string[myIconsLength];
            for (int i = 0; i < myIconsLength; i++)
            {
                iItems[i] = string.Format("{0}", icons[i]);
            }
            return string.Format("[PBIcons]{{icons:{0}}}", "[" + string.Join(", ", iItems) + "]");
        }
    }
}
