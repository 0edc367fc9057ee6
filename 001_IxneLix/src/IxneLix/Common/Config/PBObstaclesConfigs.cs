/*
 * The obstacles_config table.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Root of obstacles_config. XmlElement puts each row directly under the root as a configs
    /// element.
    /// </summary>
    [XmlType("PBObstaclesConfigs")]
    [ProtoContract()]
    public class PBObstaclesConfigs
    {
        [XmlElement("configs")]
        [ProtoMember(1)]
        public List<PBObstaclesConfig> configs
        {
            get { return _configs; }
            set { _configs = value; }
        }
        /// <summary>
        /// Starts empty, so a file with no configs rows still yields a list.
        /// </summary>
        private List<PBObstaclesConfig> _configs = new List<PBObstaclesConfig>();

        public override string ToString()
        {
            return string.Format("[PBObstaclesConfigs]{{configs:{0}}}", list2string(configs));
        }

        /// <summary>
        /// Formats the rows for ToString, giving "[]" when there are none.
        /// </summary>
        private string list2string(System.Collections.IList list)
        {
            int n = list.Count;
            string[] a = new string[n];
            for (int i = 0; i < n; i++)
            {
                a[i] = string.Format("{0}", list[i]);
            }
            return "[" + string.Join(", ", a) + "]";
        }
    }
}
