/*
 * The chips_destroy table: chip ids in destroy-priority order.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Wraps the ordered list so one XML document or protobuf message, under tag 1, carries the
    /// whole table.
    /// </summary>
    [XmlType("PBChipDestroyPrioritys")]
    [ProtoContract()]
    public class PBChipDestroyPrioritys
    {
        /// <summary>
        /// Entries keep document order, and since position is the priority, moving an entry changes
        /// its priority.
        /// </summary>
        [XmlElement("prioritys")]
        [ProtoMember(1)]
        public List<PBChipDestroyPriority> prioritys
        {
            get { return _prioritys; }
            set { _prioritys = value; }
        }
        /// <summary>
        /// Starts empty, so a document with no prioritys elements gives an empty list.
        /// </summary>
        private List<PBChipDestroyPriority> _prioritys = new List<PBChipDestroyPriority>();

        public override string ToString()
        {
            return string.Format("[PBChipDestroyPrioritys]{{prioritys:{0}}}", list2string(prioritys));
        }

        /// <summary>
        /// Joins entries as "[a, b]", or "[]" when empty.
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
