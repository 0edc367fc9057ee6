/*
 * Actions expose start and terminate, and due actions also update and report each frame whether
 * they have ended. Frame-due actions count calls to the end check and end once the count reaches
 * the due frame, which starts at zero.
 */
using System;

namespace IxneLix.Common.Game.Display
{
    public abstract class Action
    {
        public abstract void Start();

        public abstract void Terminate();
    }

    public abstract class DueAction : Action
    {
        public virtual bool RunInUpdate()
        {
            return true;
        }

        public virtual void Update()
        {

        }

        public abstract bool CheckEndEveryFrame();
    }

    public abstract class FrameDueAction : DueAction
    {
        protected int _pastFrame;
        protected int _dueFrame;

        public FrameDueAction()
        {
            _pastFrame = 0;
            _dueFrame = 0;
        }

        public override bool CheckEndEveryFrame()
        {
            _pastFrame++;
            return (_pastFrame >= _dueFrame);
        }
    }
}
