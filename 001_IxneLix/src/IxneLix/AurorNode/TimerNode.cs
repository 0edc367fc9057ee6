/*
 * Waits DelayTime milliseconds and then fires the TimeDone port, with pause and resume support.
 * Exec cancels any running wait and starts a new one on _timerHandle. OnPause saves the remaining
 * time and cancels, and OnResume restarts with that remainder. The expiry callback drops the
 * handle before firing, and Clear cancels everything.
 */
using IxneLix.Common.Config;
using XNode;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("Timer/TimerNode")]     
    public class TimerNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public Connection In;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple, false)]
        public int DelayTime;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public Connection Out;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple, false)]
        public Connection TimeDone;

        private vp_Timer.Handle _timerHandle;
        /// <summary>
        /// Seconds left on the timer when it was paused; OnResume reads this value.
        /// </summary>
        private float _duration;
        
        protected override void Init()
        {
            name = "TimerNode";
            base.Init();
        }

        public override ushort GetNodeType()
        {
            return (ushort) AurorNodeType.Timer;
        }
        
        public override void SetPBData(byte[] data)
        {
            PBAurorNodeTimer pbAurorNodeTimer;
            if (Deserialize<PBAurorNodeTimer>(data, out pbAurorNodeTimer))
            {
                DelayTime = pbAurorNodeTimer.delay;
            }
        }

        public override byte[] GetNodeDataInEditor()
        {
            PBAurorNodeTimer pbAurorNodeTimer = new PBAurorNodeTimer();
            pbAurorNodeTimer.delay = DelayTime;
            return SerializeNodeData(pbAurorNodeTimer);
        }
        
        public override void Exec()
        {
            if (_timerHandle == null)
            {
                _timerHandle = new vp_Timer.Handle();
            }
            else
            {
                _timerHandle.Cancel();
            }
            // Milliseconds to seconds: a DelayTime of 1500 waits 1.5 s.
            StartTimer(DelayTime / 1000f);
        }

        public override void OnPause()
        {
            if (_timerHandle != null)
            {
                _duration = _timerHandle.DurationLeft;
                _timerHandle.Cancel();
            }
        }
        
        public override void OnResume()
        {
            // A timer paused with 2.3 s left restarts for 2.3 s.
            if (_duration > 0)
            {
                StartTimer(_duration);
            }
            else
            {
                // With no saved time, including when no timer ran before the pause, a 0.1 s timer
                // is started, so TimeDone still fires after resume.
                _duration = 0.1f;
                if (_timerHandle == null)
                {
                    _timerHandle = new vp_Timer.Handle();
                }
                StartTimer(_duration);             
            }
        }

        private void StartTimer(float duration)
        {
            // Passing _timerHandle ties this wait to the handle that Exec, OnPause and Clear
            // cancel.
            vp_Timer.In(duration, (dt) =>
            {
                if (_timerHandle != null)
                {
                    _timerHandle.Cancel();
                }
                // Nulling the handle marks the timer as finished, so a later Exec creates a fresh
                // handle instead of cancelling the old one.
                _timerHandle = null;
                Done(GetPort("TimeDone"));
            }, _timerHandle);
        }

        public override void Clear()
        {
            if (_timerHandle != null)
            {
                _timerHandle.Cancel();
                _timerHandle = null;
            }
            base.Clear();
        }
    }
}
