/*
 * Pairs an integer last_timer_id with a single PBTimerRecord in timers, as protobuf fields 1 and
 * 2. timers is null until assigned and otherwise prints through its own ToString.
 */
using ProtoBuf;

namespace IxneLix.Common.Config
{
    [ProtoContract()]
    public class PBTimerPool
    {
        private int _last_timer_id = 0;

        [ProtoMember(1)]
        public int last_timer_id
        {
            get { return _last_timer_id; }
            set { _last_timer_id = value; }
        }
        private PBTimerRecord _timers = null;

        [ProtoMember(2)]
        public PBTimerRecord timers
        {
            get { return _timers; }
            set { _timers = value; }
        }

        public override string ToString()
        {
            return $"[PBTimerPool]{{last_timer_id:{last_timer_id}, timers:{timers}}}";
        }
    }
}
