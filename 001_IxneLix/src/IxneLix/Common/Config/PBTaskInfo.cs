/*
 * The saved state of one task.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBTaskInfo")]
    [ProtoContract()]
    public class PBTaskInfo
    {
        [XmlAttribute("task_id")]
        [ProtoMember(1)]
        public int task_id
        {
            get { return _task_id; }
            set { _task_id = value; }
        }
        private int _task_id;
        [XmlAttribute("task_state")]
        [ProtoMember(2)]
        public ETaskState task_state
        {
            get { return _task_state; }
            set { _task_state = value; }
        }
        /// <summary>
        /// When the data omits task_state, it holds the enum's zero value.
        /// </summary>
        private ETaskState _task_state;

        public override string ToString()
        {
            // Gives for example [PBTaskInfo]{task_id:31, task_state:...}, with the state printed
            // by its enum name.
            return string.Format("[PBTaskInfo]{{task_id:{0}, task_state:{1}}}", task_id, task_state);
        }
    }
}
