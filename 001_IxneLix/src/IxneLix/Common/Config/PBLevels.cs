/*
 * Wraps a list of PBLevel as protobuf field 1 and as XML, and prints each level through PBLevel's
 * ToString.
 */
using System.Collections.Generic;
using ProtoBuf;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType("PBLevels")]
    [ProtoContract]
     public partial class PBLevels
    {
        public PBLevels() {}
        private List<PBLevel> _levels = new List<PBLevel>();
        /// <summary>
        /// With XmlElement on a list, XmlSerializer writes each level as its own &lt;levels&gt;
        /// element directly under PBLevels, with no wrapping array element; reading collects those
        /// elements back into this list.
        /// </summary>
        [ProtoMember(1)]
        [XmlElement("levels")]
        public List<PBLevel> levels
        {
            get { return _levels; }
            set { _levels = value; }
        }
  
        public override string ToString()
        {
            return string.Format("[PBLevels]{{levels:{0}}}", list2string(levels));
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
