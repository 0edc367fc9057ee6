/*
 * Base MonoBehaviour for board display objects. It lazily creates a MoveController bound to its
 * transform and an AnimController on its GameObject, and keeps a list of action queues. Unity's
 * Start registers MoveController.Tick with FrameSchedule and then calls the subclass's OnStart.
 * OnDestroy kills tweens, destroys the queues, unregisters the tick, destroys any controllers that
 * were created and resets sorting orders. SetLayer always offsets renderers from the sorting
 * orders captured on its first call, not from their current values.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public abstract class DisplayObject : MonoBehaviour
    {
        /// <summary>
        /// Called from Start after the move tick is registered, so subclasses can already use
        /// MoveController here.
        /// </summary>
        public abstract void OnStart();

        private MoveController _moveController;
        private AnimController _animController;
        private LinkedList<DisplayObjectActionQueue> _actionQueues = new LinkedList<DisplayObjectActionQueue>();
        /// <summary>
        /// Handle returned by RegisterDisplayAction. OnDestroy passes it to RemoveAction.
        /// </summary>
        private IFrameActionIndex _moveControllerIdx;

        public MoveController MoveController
        {
            get
            {
                if (_moveController == null)
                {
                    _moveController = new MoveController();
                    _moveController.Transform = transform;
                    _moveController.Paused = true;
                }

                return _moveController;
            }
        }

        public AnimController AnimController
        {
            get
            {
                if (_animController == null)
                    _animController = new AnimController(gameObject);

                return _animController;
            }
        }

        /// <summary>
        /// Creates a queue bound to this object. Before adding it, it destroys and unlinks existing
        /// queues that hold the same move or anim claim. The flags are set before Initialize, and
        /// the queue is appended last.
        /// </summary>
        public DisplayObjectActionQueue AccquireActionQueue(bool occupyMove, bool occupyAnim)
        {
            DisplayObjectActionQueue queue = new DisplayObjectActionQueue(this);

            if (occupyMove)
            {
                LinkedListNode<DisplayObjectActionQueue> node = _actionQueues.First;
                while (node != null)
                {
                    if (node.Value.OccupyMove)
                    {
                        node.Value.Destroy();
                        _actionQueues.Remove(node);
                    }

                    node = node.Next;
                }
            }

            if (occupyAnim)
            {
                LinkedListNode<DisplayObjectActionQueue> node = _actionQueues.First;
                while (node != null)
                {
                    if (node.Value.OccupyAnim)
                    {
                        node.Value.Destroy();
                        _actionQueues.Remove(node);
                    }

                    node = node.Next;
                }
            }

            queue.OccupyMove = occupyMove;
            queue.OccupyAnim = occupyAnim;
            queue.Initialize();

            _actionQueues.AddLast(queue);
            return queue;
        }

        /// <summary>
        /// Destroys every queue, then empties the list.
        /// </summary>
        public void ClearActionQueue()
        {
            LinkedListNode<DisplayObjectActionQueue> node = _actionQueues.First;
            while (node != null)
            {
                node.Value.Destroy();
                node = node.Next;
            }
            _actionQueues.Clear();
        }

        /// <summary>
        /// Becomes true once Unity has called Start.
        /// </summary>
        public bool IsStart { get; private set; }
        private void Start()
        {
            IsStart = true;

            // Reading MoveController here creates the controller if needed, so the registered Tick
            // has an instance to run on.
            _moveControllerIdx = GameSingletonBase<FrameSchedule>.Inst.RegisterDisplayAction(MoveController.Tick);
            OnStart();
        }

        protected virtual void OnDestroy()
        {
            // DOTween's DOKill(false) stops tweens on this transform without jumping them to their
            // end values.
            transform.DOKill(false);

            ClearActionQueue();
            // FrameSchedule's instance may be null during teardown, so unregistering is skipped in
            // that case.
            if (GameSingletonBase<FrameSchedule>.Inst != null)
            {
                GameSingletonBase<FrameSchedule>.Inst.RemoveAction(_moveControllerIdx);
            }

            // Tests the backing fields, because reading the properties would create new
            // controllers just to destroy them.
            if (_moveController != null)
            {
                _moveController.Destroy();
            }
            if(_animController != null)
            {
                _animController.Destroy();
            }
            // Puts every captured renderer back to its original sorting order.
            SetLayer(0);
        }

        /// <summary>
        /// Original sortingOrder per renderer, captured on the first SetLayer call. For example, a
        /// renderer at 5 goes to 10005 after SetLayer(10000) and back to 5 after SetLayer(0).
        /// </summary>
        protected Dictionary<Renderer, int> initialLayers;
        public virtual void SetLayer(int layer)
        {
            // Renderers added after the first capture are not tracked.
            if(initialLayers == null)
            {
                Renderer[] renderers = GetComponentsInChildren<Renderer>();
                if(renderers != null && renderers.Length > 0)
                {
                    initialLayers = new Dictionary<Renderer, int>();
                    for (int i = 0; i < renderers.Length; i++)
                        initialLayers.Add(renderers[i], renderers[i].sortingOrder);
                }
            }
            // With no renderers there is nothing to change, and the capture is tried again on the
            // next call.
            if (initialLayers == null)
                return;
            foreach (KeyValuePair<Renderer, int> kvp in initialLayers)
            {
                // Skips renderers that Unity has destroyed.
                if(kvp.Key != null)
                    kvp.Key.sortingOrder = kvp.Value + layer;
            }
        }
    }
}
