/*
 * View for ChipDuck. Initialize subscribes to the duck's move, damage and hit events, and
 * OnDestroyed unsubscribes from them. The view turns the duck's skin to face the next path step
 * and plays the path animation under it. The swap animation slides the duck to the next cell while
 * the swapped chips slide back to where it stood. While the duck holds move energy, its idle
 * animation is "xuli".
 */
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game.Display
{
    public class DisplayDuck : DisplayBlock
    {
        public ESide Side { get; private set; }

        /// <summary>
        /// When set, PlayIdleAnim does nothing and leaves the current animation running.
        /// </summary>
        public bool IgnoreIdleAnimaiton { get; set; }

        public override void OnStart()
        {
            base.OnStart();

            if (ChipOwner != null)
            {
                UpdateSide();
                if (ChipOwner.Cell != null)
                {
                    UpdatePath(ChipOwner.Cell);
                }
            }
        }

        public override void Initialize(ICellChip chip)
        {
            base.Initialize(chip);

            var duckChip = chip as ChipDuck;
            duckChip.OnDuckMove += OnMove;
            duckChip.OnDuckDamage += OnDamage;
            duckChip.OnDuckHit += OnHit;
        }

        public override void OnDestroyed(bool immediately, eCellDestroyType destroyType, bool collect)
        {
            base.OnDestroyed(immediately, destroyType, collect);

            if (ChipOwner != null)
            {
                var duckChip = ChipOwner as ChipDuck;
                duckChip.OnDuckMove -= OnMove;
                duckChip.OnDuckDamage -= OnDamage;
                duckChip.OnDuckHit -= OnHit;
            }
        }

        public override void PlayIdleAnim()
        {
            if (IgnoreIdleAnimaiton)
            {
                return;
            }

            if (ChipOwner != null && (ChipOwner as ChipDuck).MoveEnergy > 0)
            {
                AnimController.DoAnim("xuli", true);
            }
            else
            {
                base.PlayIdleAnim();
            }
        }

        private void UpdateSide()
        {
            if (ChipOwner != null)
            {
                var duckChip = ChipOwner as ChipDuck;
                if (duckChip.DuckPath == null)
                {
                    return;
                }

                // Facing comes from the display of the duck's current path chip. A side other than
                // the four listed keeps the current skin.
                var pathBase = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(duckChip.DuckPath) as DisplayDuckPath;
                if (pathBase != null)
                {
                    Side = pathBase.GetNextSide();
                    switch (Side)
                    {
                    case ESide.Side_Left:
                        SetSkin("duck_left");
                        break;

                    case ESide.Side_Right:
                        SetSkin("duck_right");
                        break;

                    case ESide.Side_Top:
                        SetSkin("duck_up");
                        break;

                    case ESide.Side_Bottom:
                        SetSkin("duck_down");
                        break;
                    }
                }
            }
        }

        private void UpdatePath(ICell cell)
        {
            var chip = cell.GetChipByType(EChipType.CT_DuckPath);
            if (chip != null)
            {
                var path = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
                if (path != null)
                {
                    path.AnimController.DoAnim("path_idle", false);
                }
            }
        }

        private void OnMove(ICell fromCell, ICell nextCell, List<ICellChip> nextChips, int animFrame)
        {
            // The duck and the swapped chips move over the same animFrame frames, which ChipDuck
            // passes as DuckMoveFrame, the same delay as its logical swap.
            MoveController.MoveTo(animFrame, GameSingletonBase<LevelDisplayController>.Inst.GetPos(nextCell));

            var fromPos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(fromCell);
            for (int i = 0; i < nextChips.Count; i++)
            {
                var chipDisplay = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(nextChips[i]);
                chipDisplay.MoveController.MoveTo(animFrame, fromPos);
            }

            // The duck is drawn on layer 1000 during the move and set back to 0 after animFrame
            // frames.
            SetLayer(1000);

            var queue = AccquireActionQueue(false, true);
            queue.RunAnim("move");
            queue.PushAction(PlayIdleAnim);

            GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                SetLayer(0);
            }, animFrame);

            var queue2 = AccquireActionQueue(false, false);
            // DuckPath already points at the next cell's path chip when the event fires, so
            // halfway through the move (for example, after 10 of 20 frames) the skin turns toward
            // the step after it.
            queue2.PushEmpty(animFrame / 2);
            queue2.PushAction(() =>
            {
                UpdateSide();
            });

            // Plays the idle animation of the path chip on the cell the duck is moving onto.
            UpdatePath(nextCell);
        }

        private void OnDamage()
        {
            var queue = AccquireActionQueue(false, true);
            // Each damage plays a short "click" reaction and then returns to idle, which becomes
            // "xuli" once energy is stored.
            queue.RunAnim("click");
            queue.PushAction(PlayIdleAnim);
        }

        private void OnHit()
        {
            var queue = AccquireActionQueue(false, true);
            queue.RunAnim("move");
            queue.PushAction(PlayIdleAnim);
        }
    }
}
