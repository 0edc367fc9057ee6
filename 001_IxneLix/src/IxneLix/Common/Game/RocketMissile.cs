/*
 * Holds a missile's side and move frame, set only at construction, and relays three movement
 * events that other code fires through the matching Raise methods.
 */
using IxneLix.Common.Config;
using System;

namespace IxneLix.Common.Game
{
    public class RocketMissile
    {
        public RocketMissile(ESide side, int moveFrame)
        {
            this.Side = side;
            this.MoveFrame = moveFrame;
        }

        public ESide Side { get; private set; }

        public int MoveFrame { get; private set; }

        public event Action OnMoveToNext;

        public void RaiseMoveToNext()
        {
            // Without subscribers the event is null, so this check makes raising a no-op instead
            // of a NullReferenceException.
            if (OnMoveToNext != null)
            {
                OnMoveToNext();
            }
        }

        public event Action<Position> OnMoveToBlockEnd;

        /// <summary>
        /// Hands the given position unchanged to every subscriber.
        /// </summary>
        public void RaiseMoveToBlockEnd(Position pos)
        {
            if (OnMoveToBlockEnd != null)
            {
                OnMoveToBlockEnd(pos);
            }
        }

        public event Action OnMoveToEnd;
  
        public void RaiseMoveToEnd()
        {
            if(OnMoveToEnd != null)
            {
                OnMoveToEnd();
            }
        }
    }
}
