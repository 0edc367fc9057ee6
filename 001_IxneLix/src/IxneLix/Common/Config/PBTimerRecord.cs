/*
 * Stores one timer as three integers, timer_id, start_time and duration, as protobuf fields 1 to
 * 3, all starting at 0. The class fixes no units for start_time or duration, so readers and
 * writers of these values must use the same ones.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    public class PBTimerRecord
    {
        private int _timer_id = 0;

        [ProtoMember(1)]
        public int timer_id
        {
            get { return _timer_id; }
            set { _timer_id = value; }
        }
        private int _start_time = 0;

        [ProtoMember(2)]
        public int start_time
        {
            get { return _start_time; }
            set { _start_time = value; }
        }
        private int _duration = 0;

        [ProtoMember(3)]
        public int duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        public override string ToString()
        {
            return $"[PBTimerRecord]{{timer_id:{timer_id}, start_time:{start_time}, duration:{duration}}}";
        }
    }
}
