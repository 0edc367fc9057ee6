/*
 * One task group (a row of the task-group sheet, by id): its tasks in order, name, icon, the groups it
 * needs closed first (pre_groups, 0 = none) and the groups it opens when done.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBTaskGroup")]
    [ProtoContract()]
    public class PBTaskGroup
    {
        [XmlAttribute("id")]
        [ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _id;
        /// <summary>
        /// The repeated task_list elements are read back in document order. That order is the only
        /// order the tasks are kept in.
        /// </summary>
        [XmlElement("task_list")]
        [ProtoMember(2)]
        public List<int> task_list
        {
            get { return _task_list; }
            set { _task_list = value; }
        }
        private List<int> _task_list = new List<int>();
        [XmlAttribute("name")]
        [ProtoMember(3)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// name and task_icon have no initializer, so each is null when its attribute is absent.
        /// </summary>
        private string _name;
        [XmlAttribute("task_icon")]
        [ProtoMember(4)]
        public string task_icon
        {
            get { return _task_icon; }
            set { _task_icon = value; }
        }
        private string _task_icon;
        [XmlElement("pre_groups")]
        [ProtoMember(5)]
        public List<int> pre_groups
        {
            get { return _pre_groups; }
            set { _pre_groups = value; }
        }
        /// <summary>
        /// Starts empty, like active_groups. Code reading either list needs no null check unless
        /// the data or a caller assigns null.
        /// </summary>
        private List<int> _pre_groups = new List<int>();
        [XmlElement("active_groups")]
        [ProtoMember(6)]
        public List<int> active_groups
        {
            get { return _active_groups; }
            set { _active_groups = value; }
        }
        private List<int> _active_groups = new List<int>();

        /// <summary>
        /// Gives for example [PBTaskGroup]{id:2, task_list:[10, 11], name:..., task_icon:...,
        /// pre_groups:[0], active_groups:[3]}. All three lists go through list2string.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBTaskGroup]{{id:{0}, task_list:{1}, name:{2}, task_icon:{3}, pre_groups:{4}, active_groups:{5}}}", id, list2string(task_list), name, task_icon, list2string(pre_groups), list2string(active_groups));
        }

        /// <summary>
        /// Same helper as in the other records: items are joined with ", " inside brackets, and the
        /// list must not be null.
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
