/*
 * The milestones table.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Root of the milestones table that PBMilestonesMgr reads. Each row is a sibling milestones
    /// element in XML.
    /// </summary>
    [XmlType("PBMilestones")]
    [ProtoContract()]
    public class PBMilestones
    {
        [XmlElement("milestones")]
        [ProtoMember(1)]
        public List<PBMilestone> milestones
        {
            get { return _milestones; }
            set { _milestones = value; }
        }
        /// <summary>
        /// Starts empty, so a table without rows still gives a list.
        /// </summary>
        private List<PBMilestone> _milestones = new List<PBMilestone>();

        public override string ToString()
        {
            return string.Format("[PBMilestones]{{milestones:{0}}}", list2string(milestones));
        }

        /// <summary>
        /// Formats the rows for ToString. Every PBMilestone prints its own lists nested inside this
        /// one.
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
