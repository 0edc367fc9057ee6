/*
 * A collection chip starts its idle animation after a random delay, so identical chips do not move
 * in step. After each drop it plays a down animation and then returns to idle. Destruction removes
 * its display object at once.
 */
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayCollection : DisplayChip
    {
        public override void OnStart()
        {
            base.OnStart();

            PlayIdleAnim();
        }

        public override void PlayIdleAnim()
        {
            var q = AccquireActionQueue(false, true);
            // Integer Random.Range excludes the upper bound, so the delay is 0 to 99.
            q.PushDelayAction(Random.Range(0, 100), () => base.PlayIdleAnim());
        }

        public override void OnDropEnd()
        {
            base.OnDropEnd();

            var q = AccquireActionQueue(false, true);
            q.PushAnim("down", false);
            q.PushAction(PlayIdleAnim);
        }

        public override void OnDestroyed(bool immediately, eCellDestroyType destroyType, bool collect)
        {
            GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(this);
        }
    }
}
