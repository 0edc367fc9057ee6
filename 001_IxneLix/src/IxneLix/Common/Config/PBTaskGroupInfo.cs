/*
 * The saved state of one task group and of its tasks.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBTaskGroupInfo")]
    [ProtoContract()]
    public class PBTaskGroupInfo
    {
        [XmlAttribute("group_id")]
        [ProtoMember(1)]
        public int group_id
        {
            get { return _group_id; }
            set { _group_id = value; }
        }
        private int _group_id;
        [XmlAttribute("task_state")]
        [ProtoMember(2)]
        public ETaskState task_state
        {
            get { return _task_state; }
            set { _task_state = value; }
        }
        /// <summary>
        /// An enum field. protobuf-net stores it as its integer value and XmlSerializer as the
        /// member name. Renumbering ETaskState therefore breaks binary saves, and renaming a member
        /// breaks XML files.
        /// </summary>
        private ETaskState _task_state;
        [XmlElement("task_list")]
        [ProtoMember(3)]
        public List<PBTaskInfo> task_list
        {
            get { return _task_list; }
            set { _task_list = value; }
        }
        /// <summary>
        /// Starts empty. A group read with no task_list entries has no task states rather than a
        /// null list.
        /// </summary>
        private List<PBTaskInfo> _task_list = new List<PBTaskInfo>();

        public override string ToString()
        {
            // Prints task_state by its enum name and each PBTaskInfo through its own ToString,
            // nested inside the brackets, e.g. task_list:[[PBTaskInfo]{task_id:31,
            // task_state:...}].
            return string.Format("[PBTaskGroupInfo]{{group_id:{0}, task_state:{1}, task_list:{2}}}", group_id, task_state, list2string(task_list));
        }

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
