/*
 * Action types that drive a DisplayObject's MoveController and AnimController, and a per-object
 * queue that runs them. The Run methods terminate whatever is current and start the new action at
 * once; the Push methods hand actions to AddAction, so the ActionQueue base starts them in order.
 * Each action reads Owner in Start, so Owner must be assigned before Start runs; every method here
 * sets it right after construction. The OccupyMove and OccupyAnim flags are read by
 * DisplayObject.AccquireActionQueue to decide which existing queues to destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	/// <summary>
	/// Timed move. Start passes the due frame and destination to the owner's MoveController, and
	/// the FrameDueAction base decides when the action ends, since CheckEndEveryFrame is not
	/// overridden.
	/// </summary>
	public class MoveAction : FrameDueAction
	{
		public DisplayObject Owner;

		private Vector3 _destPos;

		/// <summary>
		/// _dueFrame is a base-class field, and the base uses it to time this action.
		/// </summary>
		public MoveAction(int dueFrame, Vector3 destPos)
		{
			_dueFrame = dueFrame;
			_destPos = destPos;
		}


		public override void Start()
		{
			Owner.MoveController.MoveTo(_dueFrame, _destPos);
		}

		public override void Terminate()
		{
			
		}
	}

    /// <summary>
    /// Snaps the owner to the destination inside Start, with no frame count.
    /// </summary>
    public class MoveActionImmediately : Action
    {
        public DisplayObject Owner;

        private Vector3 _destPos;

        public MoveActionImmediately(Vector3 destPos)
        {
            _destPos = destPos;
        }


        public override void Start()
        {
			Owner.MoveController.ImmediatelyMoveTo(_destPos);
        }

        public override void Terminate()
        {

        }
    }

	/// <summary>
	/// Hooks the owner onto a move that an IMoveProgress already tracks. The action ends when that
	/// progress reports completion, not after a set number of frames.
	/// </summary>
	public class MoveActionInProgress : DueAction
	{
		public DisplayObject Owner;

		private IMoveProgress _moveProgress;
		Vector3 _beginPos;
		private Vector3 _destPos;


		public MoveActionInProgress(IMoveProgress moveProgress, Vector3 beginPos, Vector3 destPos)
		{
			_moveProgress = moveProgress;
			_beginPos = beginPos;
			_destPos = destPos;
		}


		public override void Start()
		{
			Owner.MoveController.MoveTo(_moveProgress, _beginPos, _destPos);	//移动已经启动了不需要再计算偏移
		}

		public override void Terminate()
		{

		}

		/// <summary>
		/// A null progress ends the action on its first check, so it cannot hold up the queue.
		/// </summary>
		public override bool CheckEndEveryFrame()
		{
			return null == _moveProgress || _moveProgress.IsCompleted;
		}
	}

	/// <summary>
	/// Same timing as MoveAction, but the move follows MoveController.BezierMoveTo instead of
	/// MoveTo.
	/// </summary>
	public class BeizerMoveAction : FrameDueAction
	{
		public DisplayObject Owner;

		private Vector3 _destPos;

		public BeizerMoveAction(int dueFrame, Vector3 destPos)
		{
			_dueFrame = dueFrame;
			_destPos = destPos;
		}


		public override void Start()
		{
			Owner.MoveController.BezierMoveTo(_dueFrame, _destPos);
		}

		public override void Terminate()
		{
			
		}
	}

	/// <summary>
	/// Plays a Spine animation and ends in any of three cases: the controller has no animation
	/// name, it now reports a different name, or it reports Finished. For example, after a
	/// non-looping "fire" it ends when "fire" finishes, or as soon as something else switches the
	/// owner to "idle".
	/// </summary>
	public class SpineAnimAction : DueAction
	{
		public DisplayObject Owner;

		private string _animName;	// 动画名
		private bool _loop;		// 循环
		private System.Action<string> _evtHandle;	// 动画事件回调


		public SpineAnimAction(string animName, bool loop, System.Action<string> evtHandle = null)
		{
			_animName = animName;
			_loop = loop;
			_evtHandle = evtHandle;
		}

		// 开始运作
		public override void Start()
		{
			Owner.AnimController.DoAnim(_animName, _loop, _evtHandle);
		}

		// 每一帧检测结束
		public override bool CheckEndEveryFrame()
		{
			// 因为显示一帧后可能动画主体还没切换，所以需要检测动画名并结束
			return string.IsNullOrEmpty(Owner.AnimController.AnimName) || !Owner.AnimController.AnimName.Equals(_animName) || Owner.AnimController.Finished;
		}

		// 结束
		public override void Terminate()
		{
		}
	}

	/// <summary>
	/// Action queue bound to a single DisplayObject. Each action it creates gets that object as
	/// Owner.
	/// </summary>
	public class DisplayObjectActionQueue : ActionQueue
	{
		DisplayObject _owner;

		/// <summary>
		/// Set by AccquireActionQueue before Initialize. A later request that claims movement
		/// destroys queues that have this set.
		/// </summary>
		public bool OccupyMove { get; set; }
		public bool OccupyAnim { get; set; }

		/// <summary>
		/// Sets the base fields directly. AccquireActionQueue calls Initialize afterwards, once the
		/// flags are set.
		/// </summary>
		public DisplayObjectActionQueue(DisplayObject owner)
		{
			_queuedActions = new Queue<Action>();
			_action = null;

			_owner = owner;
		}

		/// <summary>
		/// Interrupts the current action and starts a timed move at once, making it the current
		/// action.
		/// </summary>
		public void RunMove(int dueFrame, Vector3 destPos)
		{
			// 立刻执行，先终止之前的actiono
			Terminate();

			// 创建
			MoveAction e = new MoveAction(dueFrame, destPos);
			if (null != e)
			{
				e.Owner = _owner;
				e.Start();
			}

			// 添加到当前执行action
			_action = e;
		}

		/// <summary>
		/// Interrupts the current action, then attaches to an already running move and keeps it as
		/// current, so it ends only when the progress completes.
		/// </summary>
		public void RunMove(IMoveProgress moveProgress, Vector3 beginPos, Vector3 destPos)
		{
			// 立刻执行，先终止之前的actiono
			Terminate();

			// 创建
			MoveActionInProgress action = new MoveActionInProgress(moveProgress, beginPos, destPos);
			if (null != action)
			{
				action.Owner = _owner;
				action.Start();
			}

			// 添加到当前执行action
			_action = action;
		}

		/// <summary>
		/// Interrupts the current action and snaps the owner to destPos. The new action is never
		/// assigned to _action.
		/// </summary>
		public void RunMoveImmediately(Vector3 destPos)
		{
			// 立刻执行，先终止之前的actiono
			Terminate();

			MoveActionImmediately act = new MoveActionImmediately(destPos);
			act.Owner = _owner;
			act.Start();
		}

		/// <summary>
		/// Interrupts the current action and plays the animation at once. It stays current until
		/// SpineAnimAction's end check passes.
		/// </summary>
		public void RunAnim(string animName, bool loop, Action<string> evtHandle = null)
		{
			// 立刻执行，先终止之前的actiono
			Terminate();

			// 创建
			SpineAnimAction e = new SpineAnimAction(animName, loop, evtHandle);
			if (null != e)
			{
				e.Owner = _owner;
				e.Start();
			}

			// 添加到当前执行action
			_action = e;
		}

		/// <summary>
		/// Queues a timed move behind the actions already pending.
		/// </summary>
		public void PushMove(int dueFrame, Vector3 destPos)
		{
			MoveAction e = new MoveAction(dueFrame, destPos);
			e.Owner = _owner;
			AddAction(e);
		}

		public void PushBeizerMove(int dueFrame, Vector3 destPos)
		{
			BeizerMoveAction e = new BeizerMoveAction(dueFrame, destPos);
			e.Owner = _owner;
			AddAction(e);
		}

		/// <summary>
		/// Queues an EmptyAction built from delayFrame ahead of the move, so the move starts only
		/// after that action has ended.
		/// </summary>
		public void PushMove(int delayFrame, int dueFrame, Vector3 destPos)
		{
			Action act = new EmptyAction(delayFrame);
			AddAction(act);

			MoveAction e = new MoveAction(dueFrame, destPos);
			e.Owner = _owner;
			AddAction(e);
		}

		/// <summary>
		/// Queues an attachment to a running move; it waits its turn like any other queued action.
		/// </summary>
		public void PushMove(IMoveProgress moveProgress, Vector3 beginPos, Vector3 destPos)
		{
			MoveActionInProgress e = new MoveActionInProgress(moveProgress, beginPos, destPos);
			e.Owner = _owner;
			AddAction(e);
		}

		/// <summary>
		/// Queued snap: the jump happens when the queue reaches it, not when this is called.
		/// </summary>
		public void PushMoveImmediately(Vector3 destPos)
		{
			MoveActionImmediately e = new MoveActionImmediately(destPos);
			e.Owner = _owner;
			AddAction(e);
		}

		/// <summary>
		/// Queued animation; the queue moves on once the animation finishes or is replaced.
		/// </summary>
		public void PushAnim(string animName, bool loop, System.Action<string> evtHandle = null)
		{
			SpineAnimAction e = new SpineAnimAction(animName, loop, evtHandle);
			e.Owner = _owner;
			AddAction(e);
		}
	}
}
