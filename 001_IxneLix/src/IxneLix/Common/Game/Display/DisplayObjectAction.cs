/*
 * Concrete actions for ActionQueue. CallbackAction does all its work in Start and has no duration.
 * CallbackDueAction and EmptyAction build on FrameDueAction with a due frame count: EmptyAction
 * only takes up time, while CallbackDueAction reports its progress to a callback on each update.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using System;

namespace IxneLix.Common.Game.Display
{
    public class CallbackAction : Action
    {
        private System.Action _callback;
        public CallbackAction(System.Action callback)
        {
            _callback = callback;
        }

        public override void Start()
        {
            if (_callback != null)
                _callback();
        }

        public override void Terminate()
        {
        }
    }

    /// <summary>
    /// The constructor chosen sets the mode. With the int overload, the callback runs from the
    /// fixed step and gets frames passed and due frames. With the float overload, it runs per
    /// rendered frame and gets times in seconds.
    /// </summary>
    public class CallbackDueAction : FrameDueAction
    {
        private Action<int, int> _callbackInFixedUpdate;

        private Action<float, float> _callbackInUpdate;

        private float _dueTime;
        private int _beginFrame;
        
        public CallbackDueAction(int dueFrame, System.Action<int, int> callback)
        {
            _dueFrame = dueFrame;

            _callbackInFixedUpdate = callback;
            _callbackInUpdate = null;

            _dueTime = 0;
        }

        public CallbackDueAction(int dueFrame, Action<float, float> callback)
        {
            _dueFrame = dueFrame;

            _callbackInFixedUpdate = null;
            _callbackInUpdate = callback;

            // Due time in seconds. For example, dueFrame 10 with fixedDeltaTime 0.02 gives 0.2.
            _dueTime = _dueFrame * UnityEngine.Time.fixedDeltaTime;
        }

        public override void Start()
        {
            // Recorded when the action actually starts, which can be several frames after it was
            // pushed.
            _beginFrame = GameSingletonBase<FrameSchedule>.Inst.FrameCount;
        }

        public override bool RunInUpdate()
        {
            return _callbackInUpdate != null;
        }

        public override void Update()
        {
            if (_callbackInFixedUpdate != null)
            {
                _callbackInFixedUpdate(_pastFrame, _dueFrame);
            }
            else if (_callbackInUpdate != null)
            {
                // Adds how far real time is past the last fixed step to the whole fixed steps
                // since the start. For example, 3 frames since start, fixedDeltaTime 0.02 and
                // Time.time 0.01 past fixedTime give 0.07.
                int deltaFrame = GameSingletonBase<FrameSchedule>.Inst.FrameCount - _beginFrame;
                float time = deltaFrame * UnityEngine.Time.fixedDeltaTime + UnityEngine.Time.time - UnityEngine.Time.fixedTime; //查看文档里面介绍的FixedUpdate的机制
                _callbackInUpdate(time, _dueTime);
            }
        }

        public override void Terminate()
        {
        }
    }

    public class EmptyAction : FrameDueAction
    {
        public EmptyAction(int dueFrame)
        {
            _dueFrame = dueFrame;
        }

        public override void Start()
        {
        }

        public override void Terminate()
        {
        }
    }
}
