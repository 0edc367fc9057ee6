/*
 * Hair ball display. A move slides it to the target cell over animFrame frames, posts the move
 * sound, and queues a down animation followed by idle.
 */
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayHairBall : DisplayBlock
    {
        public override void OnStart()
        {
            base.OnStart();
        }

        public void OnMoveTo(ICell fromCell, ICell toCell, int animFrame)
        {
            MoveController.MoveTo(animFrame, GameSingletonBase<LevelDisplayController>.Inst.GetPos(toCell));

            WwiseInterface.PostEvent(AK.EVENTS.SE_ELEMENT_RABBIT_MOVE);

            var q = AccquireActionQueue(false, true);
            q.PushAnim("down", false);
            q.PushAction(() => PlayIdleAnim());
        }
    }
}
