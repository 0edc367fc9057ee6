/*
 * One task (a row of the task sheet, by id): its kind, MP cost, share of the milestone, scene, the
 * furniture groups it adds, replaces and deletes, its dialogues and the dialogues it adds and removes at
 * start and end, the cast animation, the camera focus offset and the characters placed before it.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Both XmlSerializer and protobuf-net read this class. Each property carries an XML name and a
    /// protobuf field number. In binary data the number, not the name, identifies the field, so
    /// every number must stay unique and unchanged.
    /// </summary>
    [XmlType("PBTask")]
    [ProtoContract()]
    public class PBTask
    {
        [XmlAttribute("id")]
        [ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Each property only wraps its private field and checks nothing, so any value the data
        /// holds passes through unchanged, including zero and negatives.
        /// </summary>
        private int _id;
        [XmlAttribute("task_type")]
        [ProtoMember(2)]
        public int task_type
        {
            get { return _task_type; }
            set { _task_type = value; }
        }
        private int _task_type;
        [XmlAttribute("cost_count")]
        [ProtoMember(3)]
        public int cost_count
        {
            get { return _cost_count; }
            set { _cost_count = value; }
        }
        private int _cost_count;
        /// <summary>
        /// milestone_percent is a plain int. Nothing here bounds it to 0–100 or checks what the
        /// tasks of a milestone add up to.
        /// </summary>
        [XmlAttribute("milestone_percent")]
        [ProtoMember(4)]
        public int milestone_percent
        {
            get { return _milestone_percent; }
            set { _milestone_percent = value; }
        }
        private int _milestone_percent;
        [XmlAttribute("scene")]
        [ProtoMember(5)]
        public int scene
        {
            get { return _scene; }
            set { _scene = value; }
        }
        private int _scene;
        /// <summary>
        /// With XmlElement on a list, each item is written as its own repeated add_groups element
        /// with no wrapper. Reading collects the repeated elements back into the list in document
        /// order.
        /// </summary>
        [XmlElement("add_groups")]
        [ProtoMember(6)]
        public List<int> add_groups
        {
            get { return _add_groups; }
            set { _add_groups = value; }
        }
        /// <summary>
        /// Starts as an empty list. A task built in code, or read without any add_groups entries,
        /// therefore has an empty list rather than null. The other list fields below start the same
        /// way.
        /// </summary>
        private List<int> _add_groups = new List<int>();
        [XmlElement("replace_groups")]
        [ProtoMember(7)]
        public List<int> replace_groups
        {
            get { return _replace_groups; }
            set { _replace_groups = value; }
        }
        private List<int> _replace_groups = new List<int>();
        /// <summary>
        /// Unlike add_groups and replace_groups, this is a single int attribute, so a task names at
        /// most one group to delete. It is 0 when the attribute is absent.
        /// </summary>
        [XmlAttribute("delete_group")]
        [ProtoMember(8)]
        public int delete_group
        {
            get { return _delete_group; }
            set { _delete_group = value; }
        }
        private int _delete_group;
        [XmlElement("dialogue_id")]
        [ProtoMember(9)]
        public List<int> dialogue_id
        {
            get { return _dialogue_id; }
            set { _dialogue_id = value; }
        }
        private List<int> _dialogue_id = new List<int>();
        /// <summary>
        /// A single int, unlike the dialogue_id list. It is 0 when absent.
        /// </summary>
        [XmlAttribute("dialogue_pre_id")]
        [ProtoMember(10)]
        public int dialogue_pre_id
        {
            get { return _dialogue_pre_id; }
            set { _dialogue_pre_id = value; }
        }
        private int _dialogue_pre_id;
        [XmlAttribute("cast_ani")]
        [ProtoMember(11)]
        public string cast_ani
        {
            get { return _cast_ani; }
            set { _cast_ani = value; }
        }
        /// <summary>
        /// Has no initializer, so it stays null when the data has no cast_ani. ToString then prints
        /// nothing after "cast_ani:".
        /// </summary>
        private string _cast_ani;
        [XmlElement("start_add_dialogues")]
        [ProtoMember(12)]
        public List<int> start_add_dialogues
        {
            get { return _start_add_dialogues; }
            set { _start_add_dialogues = value; }
        }
        private List<int> _start_add_dialogues = new List<int>();
        [XmlElement("start_remove_dialogues")]
        [ProtoMember(13)]
        public List<int> start_remove_dialogues
        {
            get { return _start_remove_dialogues; }
            set { _start_remove_dialogues = value; }
        }
        private List<int> _start_remove_dialogues = new List<int>();
        [XmlElement("end_add_dialogues")]
        [ProtoMember(14)]
        public List<int> end_add_dialogues
        {
            get { return _end_add_dialogues; }
            set { _end_add_dialogues = value; }
        }
        private List<int> _end_add_dialogues = new List<int>();
        [XmlElement("end_remove_dialogues")]
        [ProtoMember(15)]
        public List<int> end_remove_dialogues
        {
            get { return _end_remove_dialogues; }
            set { _end_remove_dialogues = value; }
        }
        private List<int> _end_remove_dialogues = new List<int>();
        [XmlElement("camera_focus_offset")]
        [ProtoMember(16)]
        public PBVector3 camera_focus_offset
        {
            get { return _camera_focus_offset; }
            set { _camera_focus_offset = value; }
        }
        /// <summary>
        /// Not initialized, so it is null unless the data supplies an offset. Callers must check
        /// for null before reading it.
        /// </summary>
        private PBVector3 _camera_focus_offset;
        [XmlElement("pre_char_id")]
        [ProtoMember(17)]
        public List<int> pre_char_id
        {
            get { return _pre_char_id; }
            set { _pre_char_id = value; }
        }
        private List<int> _pre_char_id = new List<int>();
        [XmlElement("pre_char_pos")]
        [ProtoMember(18)]
        public List<PBVector3> pre_char_pos
        {
            get { return _pre_char_pos; }
            set { _pre_char_pos = value; }
        }
        private List<PBVector3> _pre_char_pos = new List<PBVector3>();
        [XmlElement("pre_char_rotation")]
        [ProtoMember(19)]
        public List<PBVector3> pre_char_rotation
        {
            get { return _pre_char_rotation; }
            set { _pre_char_rotation = value; }
        }
        private List<PBVector3> _pre_char_rotation = new List<PBVector3>();

        /// <summary>
        /// The doubled braces are string.Format's escapes for literal braces. The result reads like
        /// [PBTask]{id:7, task_type:1, ..., add_groups:[3, 4], ...}. Each list is formatted by
        /// list2string and the vector by its own ToString.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBTask]{{id:{0}, task_type:{1}, cost_count:{2}, milestone_percent:{3}, scene:{4}, add_groups:{5}, replace_groups:{6}, delete_group:{7}, dialogue_id:{8}, dialogue_pre_id:{9}, cast_ani:{10}, start_add_dialogues:{11}, start_remove_dialogues:{12}, end_add_dialogues:{13}, end_remove_dialogues:{14}, camera_focus_offset:{15}, pre_char_id:{16}, pre_char_pos:{17}, pre_char_rotation:{18}}}", id, task_type, cost_count, milestone_percent, scene, list2string(add_groups), list2string(replace_groups), delete_group, list2string(dialogue_id), dialogue_pre_id, cast_ani, list2string(start_add_dialogues), list2string(start_remove_dialogues), list2string(end_add_dialogues), list2string(end_remove_dialogues), camera_focus_offset, list2string(pre_char_id), list2string(pre_char_pos), list2string(pre_char_rotation));
        }

        /// <summary>
        /// Takes the non-generic IList so one helper serves List&lt;int&gt; and
        /// List&lt;PBVector3&gt; alike. Formatting each item through "{0}" turns a null item into
        /// an empty string. For example, [3, 4] becomes "[3, 4]" and an empty list becomes "[]".
        /// The list itself must not be null, since Count is read first.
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
