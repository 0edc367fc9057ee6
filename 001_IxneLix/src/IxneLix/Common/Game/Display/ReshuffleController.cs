/*
 * Plays a reshuffle: the logic has already put each chip in its new cell; the views fly from their
 * old cells to the new ones along an arc. They leave in batches of Match3Config.ReshuffleBatchCount,
 * Match3Config.ReshuffleIntervalFrame apart, and all land by the end of animFrame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class ReshuffleController
    {
        private List<ReshuffleChips> _reshuffleChips;

        public ReshuffleController(List<ReshuffleChips> reshuffleChips)
        {
            _reshuffleChips = reshuffleChips;
        }

        /// <summary>setupFrame: the frame the reshuffle started on; animFrame: its length in frames.</summary>
        public void PlayReshuffleAnimation(int setupFrame, int animFrame)
        {
            LevelDisplayController display = GameSingletonBase<LevelDisplayController>.Inst;
            for (int i = 0; i < _reshuffleChips.Count; i++)
            {
                ReshuffleChips move = _reshuffleChips[i];
                int delay = Mathf.Min(i / Match3Config.ReshuffleBatchCount * Match3Config.ReshuffleIntervalFrame, animFrame / 2);
                for (int j = 0; j < move.Chips.Length; j++)
                {
                    DisplayChip view = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(move.Chips[j]);
                    if (view == null)
                    {
                        continue;
                    }
                    DisplayObjectActionQueue queue = view.AccquireActionQueue(true, false);
                    queue.RunMoveImmediately(display.GetPos(move.FromPos));
                    if (delay > 0)
                    {
                        queue.PushEmpty(delay);
                    }
                    queue.PushBeizerMove(animFrame - delay, display.GetPos(move.ToPos));
                }
            }
        }
    }
}
