/*
 * Runs display actions strictly one after another. An action that lasts several frames holds the
 * queue, while instant actions run as soon as they are reached. The Push methods wrap callbacks in
 * CallbackAction, CallbackDueAction or EmptyAction and pass them to AddAction, which starts an
 * action at once only when the queue is idle and empty. Initialize must be called so that
 * FrameSchedule drives FixedUpdate, which advances and ends the current action, and Update, which
 * serves actions that run per rendered frame; the two share _action. When DestroyOnExcutedActions
 * is set, the queue destroys itself once everything has run, removing both registrations.
 */
using IxneLix.Common.Game.Display;
using System.Collections.Generic;

namespace IxneLix.Common.Game.Display
{
    //一个队列，一次执行一个action，可中途改变执行顺序
    public class ActionQueue : ILinkedListNode<ActionQueue>
    {
        //等待执行的队列
        protected Queue<Action> _queuedActions;
        //正在执行
        protected Action _action;

        /// <summary>
        /// Handles returned by FrameSchedule in Initialize. Destroy removes them if set; they stay
        /// null if Initialize was never called.
        /// </summary>
        private IFrameActionIndex _fixedUpdateIdx;
        private IFrameActionIndex _udpateIdx;
        
        public ActionQueue()
        {
            DestroyOnExcutedActions = true;
            _queuedActions = new Queue<Action>();
            _action = null;
        }

        /// <summary>
        /// Lets an owner keep this queue in a LinkedList and unlink it in place.
        /// </summary>
        public LinkedListNode<ActionQueue> Node { get; set; }

        /// <summary>
        /// True by default. When it is true, FixedUpdate calls Destroy on the first tick that finds
        /// nothing current and nothing queued, so the queue stops being scheduled and later pushes
        /// are not advanced. Set it to false to keep an idle queue alive.
        /// </summary>
        public bool DestroyOnExcutedActions { get; set; }

        public void Initialize()
        {
            _fixedUpdateIdx = GameSingletonBase<FrameSchedule>.Inst.RegisterAction(eFrameActionPriority.Other, FixedUpdate, -1);
            _udpateIdx = GameSingletonBase<FrameSchedule>.Inst.RegisterDisplayAction(Update);
        }

        public void Destroy()
        {
            Terminate();

            if (_fixedUpdateIdx != null)
            {
                _fixedUpdateIdx.Remove();
            }

            if (_udpateIdx != null)
            {
                _udpateIdx.Remove();
            }
        }

        public void PushAction(Action action)
        {
            this.AddAction(action);
        }

        public void PushAction(System.Action callback)
        {
            Action action = new CallbackAction(callback);
            this.AddAction(action);
        }

        public void PushAction(int dueFrame, System.Action<int, int> callback)
        {
            Action action = new CallbackDueAction(dueFrame, callback);
            this.AddAction(action);
        }

        /// <summary>
        /// Uses the float overload of CallbackDueAction, so RunInUpdate is true. The callback is
        /// then driven from Update with elapsed and due time in seconds instead of frame counts.
        /// </summary>
        public void PushActionRunInUpdate(int dueFrame, System.Action<float, float> callback)
        {
            Action action = new CallbackDueAction(dueFrame, callback);
            this.AddAction(action);
        }

        /// <summary>
        /// The EmptyAction built from delayFrame is queued first, so the given action cannot start
        /// until the empty one has ended.
        /// </summary>
        public void PushDelayAction(int delayFrame, Action action)
        {
            Action emptyAction = new EmptyAction(delayFrame);
            this.AddAction(emptyAction);
            this.AddAction(action);
        }

        public void PushDelayAction(int delayFrame, System.Action callback)
        {
            Action emptyAction = new EmptyAction(delayFrame);
            this.AddAction(emptyAction);
            Action callbackAction = new CallbackAction(callback);
            this.AddAction(callbackAction);
        }

        public void PushDelayAction(int delayFrame, int dueFrame, System.Action<int, int> callback)
        {
            Action emptyAction = new EmptyAction(delayFrame);
            this.AddAction(emptyAction);
            Action callbackAction = new CallbackDueAction(dueFrame, callback);
            this.AddAction(callbackAction);
        }

        public void PushDelayActionRunInUpdate(int delayFrame, int dueFrame, System.Action<float, float> callback)
        {
            Action emptyAction = new EmptyAction(delayFrame);
            this.AddAction(emptyAction);
            Action callbackAction = new CallbackDueAction(dueFrame, callback);
            this.AddAction(callbackAction);
        }

        public void PushEmpty(int dueFrame)
        {
            Action action = new EmptyAction(dueFrame);
            this.AddAction(action);
        }

        /// <summary>
        /// An action pushed into an idle, empty queue starts within this call. If it is not a
        /// DueAction, its Start is all of its work and it is not kept. Anything pushed while the
        /// queue is busy waits, so actions run in the order they were pushed. Example: pushing a
        /// CallbackDueAction and then a CallbackAction starts the first now and holds the second
        /// until the first ends.
        /// </summary>
        protected void AddAction(Action action)
        {
            if (_action == null && _queuedActions.Count == 0)
            {
                action.Start();
                if (action is DueAction) // 如果加进去的action需要直接作为action执行，那就replay之前其实是空的情况
                {
                    _action = action;
                }
            }
            else
            {
                _queuedActions.Enqueue(action);
            }
        }

        /// <summary>
        /// Pending actions are terminated in FIFO order without ever being started, so their
        /// callbacks never run.
        /// </summary>
        public void Terminate()
        {
            if (_action != null)
            {
                _action.Terminate();
                _action = null;
            }

            while (_queuedActions.Count > 0)
            {
                Action action = _queuedActions.Dequeue();
                action.Terminate();
            }
        }

        public void FixedUpdate() //this function is driven by logic driven with a fixed-duration
        //请不要在这个函数中有任何的UnityEngine api的调用，如果必须的，请调整函数调用机制
        {
            if (_action == null)
            {
                // Drains instant actions within one tick. Each is started and dropped until a
                // DueAction is found; that one becomes current and the loop stops.
                while (_queuedActions.Count > 0)
                {
                    Action action = _queuedActions.Dequeue();
                    action.Start();
                    if (action is DueAction)
                    {
                        _action = action;
                        break;
                    }
                }

                if (_action == null && DestroyOnExcutedActions) //本次update之后，这个队列中的action全部执行完毕，释放
                {
                    // Destroy also runs Terminate, which finds nothing left to end here. The code
                    // below then sees a null _action and only clears it again.
                    Destroy();
                }
            }

            // When a due action ends, _action is cleared here, but the next queued action is only
            // dequeued on the following FixedUpdate. This leaves one tick between consecutive due
            // actions.
            DueAction dueAction = _action as DueAction;
            if (dueAction != null)
            {
                // Actions that run in Update are only checked for their end here, so their end
                // still follows the fixed-step clock.
                if (!dueAction.RunInUpdate())
                {
                    dueAction.Update();
                }

                if (dueAction.CheckEndEveryFrame())
                {
                    _action = null;
                }
            }
            else
            {
                _action = null;
            }
        }

        public void Update()
        {
            if (_action != null)
            {
                DueAction dueAction = _action as DueAction;
                // _action is only ever assigned a DueAction, so this cast matches whenever _action
                // is set.
                if (dueAction.RunInUpdate())
                {
                    dueAction.Update();
                }
            }
        }
    }
}
