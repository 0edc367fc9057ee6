/*
 * Wraps the list of PBUIInfo entries, with one infos XML element or protobuf tag 1 record each,
 * and prints them as a bracketed list.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace IxneLix.Common.Config
{
    [XmlType(TypeName = "PBUIInfos"), ProtoContract]
    public class PBUIInfos
    {
        private List<PBUIInfo> _infos = new List<PBUIInfo>();
        [XmlElement("infos"), ProtoMember(1)]
        public List<PBUIInfo> infos
        {
            get { return _infos; }
            set { _infos = value; }
        }

        /// <summary>
        /// Entries print in list order through PBUIInfo.ToString; two entries give
        /// infos:[[PBUIInfo]{...}, [PBUIInfo]{...}], and none give infos:[].
        /// </summary>
        public override string ToString()
        {
            int myInfosLength = infos.Count;
            string[] iItems = new string[myInfosLength];
            for (int i = 0; i < myInfosLength; i++)
            {
                iItems[i] = string.Format("{0}", infos[i]);
            }
            return string.Format("[PBUIInfos]{{infos:{0}}}", "[" + string.Join(", ", iItems) + "]");
        }
    }
}
