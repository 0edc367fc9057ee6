/*
 * Base class for every cell state. A derived state assigns its Enter, Exit and per-frame delegates
 * in its constructor. OnEnter registers each non-null frame delegate with FrameSchedule at the
 * cell begin, tick or end priority, then runs Enter. OnExit removes those registrations, then runs
 * Exit. The three handle fields are the only link between a state and its scheduled callbacks, so
 * OnEnter and OnExit must be called in pairs.
 */
using System;
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// cell状态的基类，注册公共逻辑接口
    /// </summary>
    public class CellStateAction<TParam> : ICellStateAction where TParam : class, ICellStateParam
    {
        /// <summary>
        /// 注册BeginFrame的标识，OnExit的时候移除
        /// </summary>
        private IFrameActionIndex _beginHandle;

        /// <summary>
        /// 注册TickFrame的标识，OnExit的时候移除
        /// </summary>
        private IFrameActionIndex _tickHandle;

        /// <summary>
        /// Handle for the EndFrame registration, handled the same way as the two handles above.
        /// </summary>
        private IFrameActionIndex _endHandle;
        /// <summary>
        /// 额外输入参数
        /// </summary>
        public TParam Param { get; protected set; }

        /// <summary>
        /// cell状态的基类，继承这个类来实现各state
        /// </summary>
        public CellStateAction(ICell ownerCell)
        {
            OwnerCell = ownerCell;
        }

        /// <summary>
        /// 每帧开始做什么
        /// </summary>
        public Action BeginFrame { get; set; }

        /// <summary>
        /// 每帧做什么
        /// </summary>
        public Action TickFrame { get; set; }

        /// <summary>
        /// 每帧做什么
        /// </summary>
        public Action EndFrame { get; set; }

        /// <summary>
        /// 进入状态的时候做什么
        /// </summary>
        public Action Enter { get; set; }

        /// <summary>
        /// 退出状态的时候做什么
        /// </summary>
        public Action Exit { get; set; }

        /// <summary>
        /// 对应的状态的类型
        /// </summary>
        public eCellState State { get; protected set; }

        /// <summary>
        /// 持有的cell对象
        /// </summary>
        public ICell OwnerCell { get; protected set; }

        /// <summary>
        /// 额外输入参数
        /// </summary>
        ICellStateParam ICellStateAction.Param
        {
            get { return Param; }
        }

        /// <summary>
        /// 进入状态
        /// </summary>
        /// <param name="param">额外输入参数</param>
        public void OnEnter(ICellStateParam param)
        {
            // A param of another type, or null, leaves Param null; derived states such as
            // DestroyProtect and InFilling read Param without checking, so the caller must pass
            // the matching param class.
            Param = param as TParam;

            // Only delegates that are non-null at this moment get registered, which is why states
            // assign them in their constructors; a delegate assigned after entry is not scheduled
            // until the next OnEnter.
            if (BeginFrame != null)
            {
                _beginHandle = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.CellBeginFrame, BeginFrame);
            }

            if (TickFrame != null)
            {
                _tickHandle = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.CellTickFrame, TickFrame);
            }

            if (EndFrame != null)
            {
                _endHandle = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.CellEndFrame, EndFrame);
            }

            // Enter runs after the frame callbacks are scheduled, so a state change that Enter
            // requests happens with those callbacks already in place.
            if (Enter != null)
            {
                Enter();
            }
        }

        /// <summary>
        /// 退出状态
        /// </summary>
        public void OnExit()
        {
            if (_beginHandle != null)
            {
                _beginHandle.Remove();
                // Clearing each handle keeps a repeated OnExit from removing the same registration
                // twice.
                _beginHandle = null;
            }

            if (_tickHandle != null)
            {
                _tickHandle.Remove();
                _tickHandle = null;
            }

            if (_endHandle != null)
            {
                _endHandle.Remove();
                _endHandle = null;
            }

            // Exit runs only after all frame callbacks are unscheduled, so no tick of this state
            // can follow its exit logic.
            if (Exit != null)
            {
                Exit();
            }
        }
    }
}
