/*
 * Wraps a list of PBFurnitureGroup objects, read from XML as repeated groups elements and from
 * protobuf as repeated tag 1, and prints them as a bracketed list.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBFurnitureGroups"), ProtoContract]
    public class PBFurnitureGroups
    {
        private List<PBFurnitureGroup> _groups = new List<PBFurnitureGroup>();
        [XmlElement("groups"), ProtoMember(1)]
        public List<PBFurnitureGroup> groups
        {
            get { return _groups; }
            set { _groups = value; }
        }

        /// <summary>
        /// Relies on each element's own ToString; a null element prints as empty text, and zero
        /// groups print as groups:[].
        /// </summary>
        public override string ToString()
        {
            int myGroupsLength = groups.Count;
            string[] gItems = new string[myGroupsLength];
            for (int i = 0; i < myGroupsLength; i++)
            {
                gItems[i] = string.Format("{0}", groups[i]);
            }
            return string.Format("[PBFurnitureGroups]{{groups:{0}}}", "[" + string.Join(", ", gItems) + "]");
        }
    }
}
