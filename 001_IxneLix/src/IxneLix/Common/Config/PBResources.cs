/*
 * Holds two independent lists, PBResource entries and PBPropInit entries, read as repeated XML
 * elements or as protobuf tags 1 and 2. ToString formats each list separately into bracketed text
 * and prints both in one line.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBResources"), ProtoContract]
    public class PBResources
    {
        private List<PBResource> _resources = new List<PBResource>();
        [XmlElement("resources"), ProtoMember(1)]
        public List<PBResource> resources
        {
            get { return _resources; }
            set { _resources = value; }
        }

        private List<PBPropInit> _props = new List<PBPropInit>();
        [XmlElement("props"), ProtoMember(2)]
        public List<PBPropInit> props
        {
            get { return _props; }
            set { _props = value; }
        }

        /// <summary>
        /// Each list is formatted in its own pass, and neither list may be null; with no entries in
        /// either, the output is [PBResources]{resources:[], props:[]}.
        /// </summary>
        public override string ToString()
        {
            int myResourcesLength = resources.Count;
            string[] rItems = new string[myResourcesLength];
            for (int i = 0; i < myResourcesLength; i++)
            {
                rItems[i] = string.Format("{0}", resources[i]);
            }
            int myPropsLength = props.Count;
            string[] pItems = new string[myPropsLength];
            for (int i = 0; i < myPropsLength; i++)
            {
                pItems[i] = string.Format("{0}", props[i]);
            }
            return string.Format("[PBResources]{{resources:{0}, props:{1}}}", "[" + string.Join(", ", rItems) + "]", "[" + string.Join(", ", pItems) + "]");
        }
    }
}
