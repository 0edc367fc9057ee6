/*
 * Has the same shape as PBLevels: a list of PBLevel in protobuf field 1, written as repeated
 * <levels> XML elements. It differs only in the XML type name PBLevelsA and in its ToString
 * prefix.
 */
using System.Collections.Generic;
using ProtoBuf;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType("PBLevelsA")]
    [ProtoContract]
     public partial class PBLevelsA
    {
        public PBLevelsA() {}
        private List<PBLevel> _levels = new List<PBLevel>();
        [ProtoMember(1)]
        [XmlElement("levels")]
        public List<PBLevel> levels
        {
            get { return _levels; }
            set { _levels = value; }
        }
  
        public override string ToString()
        {
            return string.Format("[PBLevelsA]{{levels:{0}}}", list2string(levels));
        }
        /// <summary>
        /// Prints one level as [[PBLevel]{id:1, name:a, mode:0}], and an empty list as [].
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

}
