/*
 * Keeps per-task progress for protobuf-net: a task_id, a task_state, a parent_task_id, an
 * active_count, the ids in done_pre_task, the done_step and total_step counters and the current
 * PBTaskStepRecord. It sits in the global namespace, unlike the Config classes. It shares the
 * task_id and parent_task_id names with PBTaskSheet but holds no reference to one, only integers.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract()]
public class PBTaskRecord
{
    private int _task_id = 0;

    [ProtoMember(1)]
    public int task_id
    {
        get { return _task_id; }
        set { _task_id = value; }
    }
    /// <summary>
    /// Tag 7, though declared second. Tags 1 to 4 and 7 to 10 are in use, leaving 5 and 6 free.
    /// </summary>
    private ETaskXState _task_state = 0;

    [ProtoMember(7)]
    public ETaskXState task_state
    {
        get { return _task_state; }
        set { _task_state = value; }
    }
    private int _parent_task_id = 0;

    [ProtoMember(2)]
    public int parent_task_id
    {
        get { return _parent_task_id; }
        set { _parent_task_id = value; }
    }
    private int _active_count = 0;

    [ProtoMember(3)]
    public int active_count
    {
        get { return _active_count; }
        set { _active_count = value; }
    }
    private List<int> _done_pre_task = new List<int>();

    [ProtoMember(4)]
    public List<int> done_pre_task
    {
        get { return _done_pre_task; }
        set { _done_pre_task = value; }
    }
    /// <summary>
    /// done_step and total_step are independent counters. Nothing here keeps done_step within 0 to
    /// total_step, and nothing ties total_step to a step list.
    /// </summary>
    private int _done_step = 0;

    [ProtoMember(8)]
    public int done_step
    {
        get { return _done_step; }
        set { _done_step = value; }
    }
    private int _total_step = 0;

    [ProtoMember(9)]
    public int total_step
    {
        get { return _total_step; }
        set { _total_step = value; }
    }
    /// <summary>
    /// Null until assigned; ToString then prints it as empty.
    /// </summary>
    private PBTaskStepRecord _current_step = null;

    [ProtoMember(10)]
    public PBTaskStepRecord current_step
    {
        get { return _current_step; }
        set { _current_step = value; }
    }

    public override string ToString()
    {
        return $"[PBTaskRecord]{{task_id:{task_id}, task_state:{task_state}, parent_task_id:{parent_task_id}, active_count:{active_count}, done_pre_task:{list2string(done_pre_task)}, done_step:{done_step}, total_step:{total_step}, current_step:{current_step}}}";
    }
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
