/*
 * Holds progress on one step as a step_state, an event_code, an event_count and an integer
 * wating_timer_id. They are protobuf fields 1, 3, 4 and 5, leaving tag 2 unused. All start at zero
 * values, and ToString prints them on one line.
 */
using ProtoBuf;

[ProtoContract()]
public class PBTaskStepRecord
{
    private ETaskStepState _step_state = 0;

    [ProtoMember(1)]
    public ETaskStepState step_state
    {
        get { return _step_state; }
        set { _step_state = value; }
    }
    private ETriggerEvent _event_code = 0;

    [ProtoMember(3)]
    public ETriggerEvent event_code
    {
        get { return _event_code; }
        set { _event_code = value; }
    }
    private int _event_count = 0;

    [ProtoMember(4)]
    public int event_count
    {
        get { return _event_count; }
        set { _event_count = value; }
    }
    private int _wating_timer_id = 0;

    [ProtoMember(5)]
    public int wating_timer_id
    {
        get { return _wating_timer_id; }
        set { _wating_timer_id = value; }
    }

    public override string ToString()
    {
        return $"[PBTaskStepRecord]{{step_state:{step_state}, event_code:{event_code}, event_count:{event_count}, wating_timer_id:{wating_timer_id}}}";
    }
}
