/*
 * Describes one step of a PBTaskSheet: a title and description, a trigger event_code with an
 * event_num, a reward_num and a PBPackedItem reward, and a sub_task_id that names another task by
 * integer. Only protobuf-net maps it, and reward stays null until set, printing as empty in
 * ToString.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    public class PBTaskStep
    {
        private string _step_title;

        [ProtoMember(1)]
        public string step_title
        {
            get { return _step_title; }
            set { _step_title = value; }
        }
        private string _step_desc;

        [ProtoMember(2)]
        public string step_desc
        {
            get { return _step_desc; }
            set { _step_desc = value; }
        }
        private ETriggerEvent _event_code = 0;

        /// <summary>
        /// Tag 9, though declared third. Tags 4 and 8 are not used in this class, and a new field
        /// must not take any number already used here.
        /// </summary>
        [ProtoMember(9)]
        public ETriggerEvent event_code
        {
            get { return _event_code; }
            set { _event_code = value; }
        }
        private int _event_num = 0;

        [ProtoMember(3)]
        public int event_num
        {
            get { return _event_num; }
            set { _event_num = value; }
        }
        private int _reward_num = 0;

        [ProtoMember(5)]
        public int reward_num
        {
            get { return _reward_num; }
            set { _reward_num = value; }
        }
        private PBPackedItem _reward = null;

        [ProtoMember(6)]
        public PBPackedItem reward
        {
            get { return _reward; }
            set { _reward = value; }
        }
        private int _sub_task_id = 0;

        [ProtoMember(7)]
        public int sub_task_id
        {
            get { return _sub_task_id; }
            set { _sub_task_id = value; }
        }

        public override string ToString()
        {
            return $"[PBTaskStep]{{step_title:{step_title}, step_desc:{step_desc}, event_code:{event_code}, event_num:{event_num}, reward_num:{reward_num}, reward:{reward}, sub_task_id:{sub_task_id}}}";
        }
    }
}
