/*
 * Defines one task for protobuf-net: its id, type, title and description, links to other tasks and
 * an ordered list of PBTaskStep entries. Tasks point to each other only through integer ids in
 * parent_task_id, open_task_id and next_task_id, so finding a linked task needs the full set of
 * sheets, such as the lists in PBTaskSheetLib. Unlike the bundle and tutorial classes it has no
 * XML attributes, so only protobuf-net maps it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace IxneLix.Common.Config
{

    [ProtoContract()]
    public class PBTaskSheet
    {
        private int _task_id = 0;

        [ProtoMember(1)]
        public int task_id
        {
            get { return _task_id; }
            set { _task_id = value; }
        }
        private ETaskType _task_type = 0;

        [ProtoMember(2)]
        public ETaskType task_type
        {
            get { return _task_type; }
            set { _task_type = value; }
        }
        private string _task_title;

        [ProtoMember(3)]
        public string task_title
        {
            get { return _task_title; }
            set { _task_title = value; }
        }
        private string _task_desc;

        [ProtoMember(4)]
        public string task_desc
        {
            get { return _task_desc; }
            set { _task_desc = value; }
        }
        /// <summary>
        /// Starts at 1, while every other integer here starts at 0, so a sheet built in code
        /// without setting it carries 1.
        /// </summary>
        private int _active_num = 1;

        [ProtoMember(5)]
        public int active_num
        {
            get { return _active_num; }
            set { _active_num = value; }
        }
        /// <summary>
        /// Field 7; tag 6 is used by no property of this class. Tags do not follow declaration
        /// order: open_task_id (12) is declared before event_code (9), and next_task_id (8) comes
        /// near the end.
        /// </summary>
        private int _parent_task_id = 0;

        [ProtoMember(7)]
        public int parent_task_id
        {
            get { return _parent_task_id; }
            set { _parent_task_id = value; }
        }
        private List<int> _open_task_id = new List<int>();

        [ProtoMember(12)]
        public List<int> open_task_id
        {
            get { return _open_task_id; }
            set { _open_task_id = value; }
        }
        private ETriggerEvent _event_code = 0;

        [ProtoMember(9)]
        public ETriggerEvent event_code
        {
            get { return _event_code; }
            set { _event_code = value; }
        }
        private EItemType _reward_type = 0;

        [ProtoMember(10)]
        public EItemType reward_type
        {
            get { return _reward_type; }
            set { _reward_type = value; }
        }
        /// <summary>
        /// Starts empty and keeps steps in list order; each PBTaskStep carries its own trigger,
        /// reward and optional sub_task_id.
        /// </summary>
        private List<PBTaskStep> _sub_steps = new List<PBTaskStep>();

        [ProtoMember(11)]
        public List<PBTaskStep> sub_steps
        {
            get { return _sub_steps; }
            set { _sub_steps = value; }
        }
        private List<int> _next_task_id = new List<int>();

        [ProtoMember(8)]
        public List<int> next_task_id
        {
            get { return _next_task_id; }
            set { _next_task_id = value; }
        }
        private string _task_icon;

        [ProtoMember(13)]
        public string task_icon
        {
            get { return _task_icon; }
            set { _task_icon = value; }
        }

        public override string ToString()
        {
            return $"[PBTaskSheet]{{task_id:{task_id}, task_type:{task_type}, task_title:{task_title}, task_desc:{task_desc}, active_num:{active_num}, parent_task_id:{parent_task_id}, open_task_id:{list2string(open_task_id)}, event_code:{event_code}, reward_type:{reward_type}, sub_steps:{list2string(sub_steps)}, next_task_id:{list2string(next_task_id)}, task_icon:{task_icon}}}";
        }
        /// <summary>
        /// Joins each element's ToString with a comma and a space inside brackets, so ids 3 and 7
        /// print as [3, 7] and sub_steps print their full PBTaskStep text.
        /// </summary>
        string list2string(System.Collections.IList list)
        {
            int size = list.Count;
            string[] array = new string[size];
            for (int i = 0; i < size; ++i)
            {
                array[i] = $"{list[i]}";
            }
            return "[" + string.Join(", ", array) + "]";
        }
    }
}
