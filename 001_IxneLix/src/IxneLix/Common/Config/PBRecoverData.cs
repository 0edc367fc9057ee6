/*
 * The saved state of an interrupted level, written after each move so the level can resume: the level
 * setting, the random seed and how often it was used, the frame, the cells with their chip layers, goal
 * progress, steps, the camera, the replay key and log, and the counters the settlement needs.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Saved level state with 20 fields on protobuf tags 1 to 20. A new field needs an unused tag,
    /// and changing an existing tag or its type makes earlier saves unreadable or misread.
    /// </summary>
    [XmlType("PBRecoverData")]
    [ProtoContract()]
    public class PBRecoverData
    {
        /// <summary>
        /// A nested object with no initializer, so it is null when the saved data lacks it.
        /// </summary>
        [XmlElement("level_setting")]
        [ProtoMember(1)]
        public PBLevelSetting level_setting
        {
            get { return _level_setting; }
            set { _level_setting = value; }
        }
        private PBLevelSetting _level_setting;
        /// <summary>
        /// seed and use_times are both uint and default to 0 when absent. A record without them
        /// therefore cannot be told apart from seed 0 used 0 times.
        /// </summary>
        [XmlAttribute("seed")]
        [ProtoMember(2)]
        public uint seed
        {
            get { return _seed; }
            set { _seed = value; }
        }
        private uint _seed;
        [XmlAttribute("use_times")]
        [ProtoMember(3)]
        public uint use_times
        {
            get { return _use_times; }
            set { _use_times = value; }
        }
        private uint _use_times;
        /// <summary>
        /// frame and score are signed ints, unlike the step and counter fields below, which are
        /// uint.
        /// </summary>
        [XmlAttribute("frame")]
        [ProtoMember(4)]
        public int frame
        {
            get { return _frame; }
            set { _frame = value; }
        }
        private int _frame;
        [XmlAttribute("score")]
        [ProtoMember(5)]
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }
        private int _score;
        /// <summary>
        /// Repeated rows for goal progress. Like every list here it starts empty, so a save with no
        /// rows reads back as an empty list rather than null.
        /// </summary>
        [XmlElement("progress")]
        [ProtoMember(6)]
        public List<PBRecoverProgress> progress
        {
            get { return _progress; }
            set { _progress = value; }
        }
        private List<PBRecoverProgress> _progress = new List<PBRecoverProgress>();
        /// <summary>
        /// One PBCell per saved cell, kept in stored order.
        /// </summary>
        [XmlElement("cells")]
        [ProtoMember(7)]
        public List<PBCell> cells
        {
            get { return _cells; }
            set { _cells = value; }
        }
        private List<PBCell> _cells = new List<PBCell>();
        /// <summary>
        /// Replay log entries kept with the save, in stored order.
        /// </summary>
        [XmlElement("logs")]
        [ProtoMember(8)]
        public List<PBReplayLogInfo> logs
        {
            get { return _logs; }
            set { _logs = value; }
        }
        private List<PBReplayLogInfo> _logs = new List<PBReplayLogInfo>();
        /// <summary>
        /// Unsigned, so it cannot hold a negative count. left_steps and use_steps are stored
        /// independently, and nothing here keeps their sum fixed.
        /// </summary>
        [XmlAttribute("left_steps")]
        [ProtoMember(9)]
        public uint left_steps
        {
            get { return _left_steps; }
            set { _left_steps = value; }
        }
        private uint _left_steps;
        [XmlAttribute("use_steps")]
        [ProtoMember(10)]
        public uint use_steps
        {
            get { return _use_steps; }
            set { _use_steps = value; }
        }
        private uint _use_steps;
        [XmlElement("left_collections")]
        [ProtoMember(11)]
        public List<PBCollection> left_collections
        {
            get { return _left_collections; }
            set { _left_collections = value; }
        }
        private List<PBCollection> _left_collections = new List<PBCollection>();
        /// <summary>
        /// An int index, read as 0 when absent.
        /// </summary>
        [XmlAttribute("camera_index")]
        [ProtoMember(12)]
        public int camera_index
        {
            get { return _camera_index; }
            set { _camera_index = value; }
        }
        private int _camera_index;
        [XmlAttribute("enter_time")]
        [ProtoMember(13)]
        public uint enter_time
        {
            get { return _enter_time; }
            set { _enter_time = value; }
        }
        private uint _enter_time;
        [XmlAttribute("destroy_chip_count")]
        [ProtoMember(14)]
        public uint destroy_chip_count
        {
            get { return _destroy_chip_count; }
            set { _destroy_chip_count = value; }
        }
        private uint _destroy_chip_count;
        /// <summary>
        /// A string with no initializer, so it is null when absent.
        /// </summary>
        [XmlAttribute("replay_key")]
        [ProtoMember(15)]
        public string replay_key
        {
            get { return _replay_key; }
            set { _replay_key = value; }
        }
        private string _replay_key;
        /// <summary>
        /// False when absent, as for any bool here.
        /// </summary>
        [XmlAttribute("has_operation")]
        [ProtoMember(16)]
        public bool has_operation
        {
            get { return _has_operation; }
            set { _has_operation = value; }
        }
        private bool _has_operation;
        /// <summary>
        /// Rows of PBRecoverLoopBirthData, one list entry each.
        /// </summary>
        [XmlElement("loop_birth")]
        [ProtoMember(17)]
        public List<PBRecoverLoopBirthData> loop_birth
        {
            get { return _loop_birth; }
            set { _loop_birth = value; }
        }
        private List<PBRecoverLoopBirthData> _loop_birth = new List<PBRecoverLoopBirthData>();
        /// <summary>
        /// record_progress and extra_moves_times are uint counters that default to 0.
        /// </summary>
        [XmlAttribute("record_progress")]
        [ProtoMember(18)]
        public uint record_progress
        {
            get { return _record_progress; }
            set { _record_progress = value; }
        }
        private uint _record_progress;
        [XmlAttribute("extra_moves_times")]
        [ProtoMember(19)]
        public uint extra_moves_times
        {
            get { return _extra_moves_times; }
            set { _extra_moves_times = value; }
        }
        private uint _extra_moves_times;
        /// <summary>
        /// One PBPathElementInfo per path chip type; empty when no path counters were saved.
        /// </summary>
        [XmlElement("path_infos")]
        [ProtoMember(20)]
        public List<PBPathElementInfo> path_infos
        {
            get { return _path_infos; }
            set { _path_infos = value; }
        }
        private List<PBPathElementInfo> _path_infos = new List<PBPathElementInfo>();

        /// <summary>
        /// Debug text of all 20 fields. Lists go through list2string, level_setting goes through
        /// its own ToString, and a null level_setting prints as empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PBRecoverData]{{level_setting:{0}, seed:{1}, use_times:{2}, frame:{3}, score:{4}, progress:{5}, cells:{6}, logs:{7}, left_steps:{8}, use_steps:{9}, left_collections:{10}, camera_index:{11}, enter_time:{12}, destroy_chip_count:{13}, replay_key:{14}, has_operation:{15}, loop_birth:{16}, record_progress:{17}, extra_moves_times:{18}, path_infos:{19}}}", level_setting, seed, use_times, frame, score, list2string(progress), list2string(cells), list2string(logs), left_steps, use_steps, list2string(left_collections), camera_index, enter_time, destroy_chip_count, replay_key, has_operation, list2string(loop_birth), record_progress, extra_moves_times, list2string(path_infos));
        }

        /// <summary>
        /// Takes a non-generic IList, so the same helper formats all six list fields; each item
        /// prints through its ToString.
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
